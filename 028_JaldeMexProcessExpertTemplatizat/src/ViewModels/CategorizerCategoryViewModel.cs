/*
 * Represents a category in a categorizer tree. It extends the shared item view model with an
 * observable list of child items. On cleanup it disposes each child, then lets the base class
 * release its own resources. Both constructors create the children collection empty, and it is
 * never replaced, so bindings to Children keep pointing at the same list.
 */
using System.Collections.ObjectModel;
using JaldeMex.ProcessExpert.CommonDragDropServices;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public class CategorizerCategoryViewModel : CategorizerItemViewModel
    {
        #region [Properties]

        public ObservableCollection<CategorizerChildViewModel> Children
        {
            get
            {
                return children;
            }
        }

        #endregion

        #region [Fields]

        /// <summary>
        /// Readonly, so the collection reached through Children is always this one instance;
        /// callers add and remove items on it rather than swapping it.
        /// </summary>
        private readonly ObservableCollection<CategorizerChildViewModel> children;

        #endregion

        #region [Constructors]
        /// <summary> 
        /// Default Constructor. 
        /// </summary> 
        /// <param name="design">The <paramref name="GraphicDesign" /> of the category.</param> 
        /// <param name="viewFrame">The containment frame for the current Version instance.</param> 
        public CategorizerCategoryViewModel(GraphicDesign design, IViewFrame viewFrame)
            : base(design, viewFrame)
        {
            children = new ObservableCollection<CategorizerChildViewModel>();
        }

        public CategorizerCategoryViewModel(object model, IViewFrame viewFrame)
            : base(model, viewFrame)
        {
            children = new ObservableCollection<CategorizerChildViewModel>();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Children are disposed before the base cleanup runs. They are only disposed, not removed,
        /// so the collection still holds them afterwards.
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            foreach (var child in Children)
            {
                child.Dispose();
            }

            base.CleanUpmanagedResources();
        }

        #endregion
    }
}
