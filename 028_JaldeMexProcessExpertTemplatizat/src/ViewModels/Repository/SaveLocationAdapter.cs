using System.Collections.Specialized;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Components;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using System;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Repository
{
    /// <summary>
    /// Class SaveLocationAdapter.
    /// </summary>
    /// <seealso cref="CollectionAdapter{Node,SaveLocationNodeViewModel}" />
    public class SaveLocationAdapter : CollectionAdapter<Node, SaveLocationNodeViewModel>
    {
        #region Private Variables

        private readonly ISaveLocationOwner parent;

        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="SaveLocationAdapter"/> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="frame">The frame.</param>
        /// <param name="enumerable">The enumerable.</param>
        /// <param name="arguments">The arguments.</param>
        /// <param name="postGenerate">The post generate.</param>
        /// <param name="onetimeFilter">The onetime filter.</param>
        public SaveLocationAdapter(ISaveLocationOwner parent, IViewFrame frame, INotifyCollectionChanged enumerable,
            Func<object, object> arguments, ViewModelGeneratedEventHandler postGenerate,
            Func<object, bool> onetimeFilter)
            : base(frame, enumerable, arguments, postGenerate, onetimeFilter)
        {
            this.parent = parent;
            Initialize();
        }
        #endregion

        #region Internal Handlers
        /// <summary>
        /// Initializes this instance.
        /// </summary>
        protected sealed override void Initialize()
        {
            // With no parent pane, the base setup is skipped and no items are built.
            if (parent != null)
                base.Initialize();
        }
        /// <summary>
        /// Called when [delete child].
        /// </summary>
        /// <param name="item">The item.</param>
        protected override void OnDeleteChild(object item)
        {
            var node = item as SaveLocationNodeViewModel;
            // A removed node is unchecked first, so the pane hears about it before it goes.
            node?.RemoveSelectionCommand?.Execute(null);
            base.OnDeleteChild(item);
        }
        /// <summary>
        /// Creates the view model.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns>SaveLocationNodeViewModel.</returns>
        protected override SaveLocationNodeViewModel CreateViewModel(object model)
        {
            // Every model given here must be a Group; the filter passed to the adapters keeps it
            // that way.
            return new SaveLocationNodeViewModel((Group)model, parent, Context.ViewFrame);
        }
        #endregion
    }
}
