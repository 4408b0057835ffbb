using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts.Flags;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Templatization.Browser;
using JaldeMex.ProcessExpert.Templatization.Dialogs.EditSlot;
using JaldeMex.ProcessExpert.Templatization.Dialogs.FunctionLayout;
using JaldeMex.ProcessExpert.Templatization.Dialogs.Generic;
using JaldeMex.ProcessExpert.Templatization.Dialogs.Rename;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Components;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Helpers;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Comparers;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts;
using JaldeMex.ProcessExpert.Utilities;
using System;
using System.Collections.Specialized;
using System.Linq;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    /// <summary>
    /// The graph function.
    /// </summary>
    /// <seealso cref="JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.GraphBlockViewModel" />
    /// <seealso cref="JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts.IFunctionViewModel" />
    /// <seealso cref="JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts.IDeletableViewModel" />
    public class GraphFunctionViewModel : GraphBlockViewModel, IFunctionViewModel, IDeletableViewModel
    {
        #region Properties
        /// <summary>
        /// Gets the function model.
        /// </summary>
        /// <value>The function model.</value>
        public Function Model
        {
            get
            {
                // Narrows the base model to Function; the cast holds because the constructor only
                // accepts a Function.
                return (Function)base.Model;
            }
        }

        /// <summary>
        /// Gets the element type name.
        /// </summary>
        /// <value>
        /// The type name.
        /// </value>
        public string TypeName
        {
            get { return GraphicDesign.Name; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is extensible.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is extensible; otherwise, <c>false</c>.
        /// </value>
        public bool IsExtensible
        {
            get
            {
                return Model.IsExtensible;
            }
        }

        /// <summary>
        /// Gets the extensions.
        /// </summary>
        /// <value>The extensions.</value>
        public int Extensions
        {
            get
            {
                // Counts only compartments whose Identifier is exactly "Extension", so other
                // compartments never add to the total; with no such compartment the result is
                // zero.
                return CollectionAdapter.Collection.OfType<GraphCompartmentViewModel>()
                    .Count(c => c.Identifier == "Extension");
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="GraphFunctionViewModel"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="frame">The frame.</param>
        public GraphFunctionViewModel(Function model, IViewFrame frame)
            : base(model, frame)
        {
            // Functions can be renamed from the editor, unlike blocks that leave AllowRename at
            // its default.
            AllowRename = true;
        }
        #endregion

        #region Base overrides
        /// <summary>
        /// Initializes the collection members.
        /// </summary>
        protected override void InitializeMembers()
        {
            // The adapter is built over the block's Members and calls CollectionGenerated after
            // each generation, which is what numbers the extension slots.
            this.CollectionAdapter = new GraphCollectionBlockAdapter(this.Frame, (INotifyCollectionChanged)((Block)this.Model).Members, GetViewModelArguments, CollectionViewModelGenerated, null, this.CollectionGenerated);
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Collections the generated.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        private void CollectionGenerated(object sender, CollectionGeneratedEventArgs e)
        {
            // Extension numbers are 1-based: three extension compartments get 1, 2 and 3 in the
            // order the enumerable yields them.
            int i = 1;

            // Numbering is recomputed from scratch on every generation, so removing a slot
            // renumbers the remaining ones without gaps.
            foreach (GraphCompartmentViewModel compartment in e.Enumerable.OfType<GraphCompartmentViewModel>().Where(c => c.Identifier == "Extension"))
            {
                compartment.Extension = i;
                // Children display text depends on Identifier together with Extension, so they are
                // told to refresh once the number changes.
                compartment.RaiseChildrenPropertyChanged("Identifier");
                i++;
            }
        }

        #endregion
    }
}
