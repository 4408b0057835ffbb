using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.Utilities.Filtering;
using System.Collections.Generic;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    /// <summary>
    /// Composite editor  contextual template browser.
    /// </summary>
    public class BrowserCompositeEditorViewModel : BrowserViewModel, IContextualHelpProvider
    {
        /// <summary>
        /// True only when built by the dialog constructor, that is, when the browser is used for
        /// the replace dialog.
        /// </summary>
        private bool isReplace;
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="BrowserCompositeEditorViewModel" /> class.
        /// </summary>
        /// <param name="viewFrame">The view frame.</param>
        public BrowserCompositeEditorViewModel(IViewFrame viewFrame) : base(viewFrame) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="BrowserCompositeEditorViewModel" /> class.
        /// </summary>
        /// <param name="hostDialog">The Host Dialog.</param>
        /// <param name="viewFrame">The view frame.</param>
        /// <param name="model">The model.</param>
        public BrowserCompositeEditorViewModel(ViewModelBase hostDialog, IViewFrame viewFrame, object model) : base(hostDialog, viewFrame, model)
        {
            // Marks this instance as hosted by a dialog, so help always points to the replace
            // dialog topic.
            isReplace = true;
        }

        #endregion

        /// <summary>
        /// Generates a list of filters
        /// </summary>
        /// <returns>A list of filters.</returns>
        protected override List<FilterItem> GenerateFilters()
        {
            var filters = new List<FilterItem>();

            // The three type filters are added first and start selected, so the list opens showing
            // all template kinds. The base filters follow after them.
            FilterItem interfaceFilter = new FilterItem(info => ((BrowserItemViewModel)info).IsInterface) { Name = Strings.Interfaces, FilterOperation = FilterOperation.AND, IsSelected = true };
            filters.Add(interfaceFilter);

            FilterItem facetFilter = new FilterItem(info => ((BrowserItemViewModel)info).IsFacet) { Name = TextResources.Facets, FilterOperation = FilterOperation.AND, IsSelected = true };
            filters.Add(facetFilter);

            FilterItem compositeFilter = new FilterItem(info => ((BrowserItemViewModel)info).IsComposite) { Name = TextResources.Composites, FilterOperation = FilterOperation.AND, IsSelected = true };
            filters.Add(compositeFilter);

            filters.AddRange(base.GenerateFilters());

            return filters;
        }

        /// <get>Contextual help context</get>
        public override HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // The replace dialog gets one help topic no matter which control was clicked.
            if (isReplace)
            {
                return new HelpContext("GT.ReplaceDialog");
            }
            var element = item.OriginalSource as System.Windows.FrameworkElement;
            if (element != null)
            {
                // Clicks in the search box, including its inner text view or a named border, map
                // to the search help topic. The inner view is matched by type name because it is
                // not a public type.
                if (element.GetType().Name == "TextBoxView" || element is System.Windows.Controls.TextBox || (element is System.Windows.Controls.Border && (!string.IsNullOrEmpty(element.Name))))
                {
                    return new HelpContext("GT.CE.TemplateBrowserPaneSearch");
                }

            }

            return new HelpContext("GT.CE.TemplateBrowserPane");
        }

        /// <get>Specify whether this provider can handle incoming help item</get>
        public override bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // This provider only answers when no specific help item was supplied.
            return (item.HelpItem == null);
        }

    }

}
