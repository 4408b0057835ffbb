namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    using Helper = JaldeMex.ProcessExpert.TemplatizationWorkArea.Helper;
    using System.Collections.Generic;
    using System.Windows;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.Messaging;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
    using JaldeMex.ProcessExpert.Templatization;
    using JaldeMex.ProcessExpert.Utilities;
    using JaldeMex.ProcessExpert.Utilities.View.Interfaces;
    using JaldeMex.ProcessExpert.UtilLib.Context;
    using JaldeMex.ProcessExpert.UtilLib.Interfaces.External;
    using Telerik.Windows.Controls;

    /// <summary>
    /// Taxonomy Explorer View Model
    /// </summary>
    public class TaxonomyExplorerViewModel : NavigationViewModel<TaxonomyExplorerItemViewModel>, IContextualHelpProvider
    {
        /// <summary>
        /// The item map
        /// </summary>
        private readonly Dictionary<BaseTemplate, TaxonomyExplorerOwnerViewModel> map = new();

        /// <summary>
        /// Initializes a new instance of the <see cref="TaxonomyExplorerViewModel" /> class.
        /// </summary>
        /// <param name="sender">The <see cref="BaseTemplate" /> initiator</param>
        /// <param name="viewFrame">The view frame instance</param>
        public TaxonomyExplorerViewModel(BaseTemplate sender, IViewFrame viewFrame)
            : base(sender, viewFrame) => ToolName = Strings.TaxonomyExplorer;

        /// <summary>
        /// Initializes the navigation
        /// </summary>
        /// <param name="sender">The associated entity object</param>
        protected override void InitializeNavigation(BaseTemplate sender)
        {
            // One owner view model is built per template passed in, each with its own adapter
            // collection.
            var viewModel = new TaxonomyExplorerOwnerViewModel(sender, this.Context.ViewFrame);

            // Dictionary.Add throws if the same template is initialized twice, so each owner must
            // be initialized only once.
            map.Add(sender, viewModel);

            // update the navigation dictionary
            Helper.UpdateValue(this.Navigation, sender, viewModel.Adapter.Collection);

            // Navigation commands are refreshed after the navigation dictionary holds the new
            // owner, so they can see it.
            UpdateNavigationCommands();

            // only load default template for the current owner
            if (this.Current.Equals(sender))
            {
                // Only the current owner clears the busy flag and becomes the shown collection;
                // other owners are registered but stay hidden until navigated to.
                this.IsToolBusy = false;
                this.Collection = viewModel.Adapter.Collection;
            }
        }

        /// <summary>
        /// Gets the help context
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="invokeContext">The invoke context.</param>
        /// <returns>OUT - Help Context</returns>
        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Need to use the Source object here because this is not a framework element and cannot contain data context
            // for such elements, DataContext on the framework element ancestors.
            if (item.Source is FrameworkElement source)
            {
                // The composite editor is checked first; the facet editor is checked only when
                // this test fails.
                if (source.DataContext is CompositeEditorViewModel)
                {
                    // Help for the dependency tree pane inside the composite editor.
                    return new HelpContext("GT.CE.DependencyTreePane");
                }

                if (source.DataContext is FacetEditorViewModel)
                {
                    // Help for the dependency tree pane inside the facet editor.
                    return new HelpContext("GT.FE.DependencyTreePane");
                }
            }

            // Used when the source is not a framework element or its data context is neither
            // editor.
            return new HelpContext("GT.DependencyTreePane");
        }

        /// <summary>
        /// Determines whether this htis <see cref="IContextualHelpProvider" /> instance can handle the specified item
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="invokeContext">Type of the invoke.</param>
        /// <returns>
        ///   <c>true</c> if the specified item can handle; otherwise, <c>false</c>.
        /// </returns>
        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext) => item.HelpItem == null &&
                                                                                                      !(item.Source is FrameworkElement source && source.DataContext is IViewFrame);
    }
}
