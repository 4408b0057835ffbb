using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.ViewModels;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.InstantiationWorkArea.Helper;
using JaldeMex.ProcessExpert.InstantiationWorkArea.TemplateBrowser;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.TopologyWorkArea.Resources;
using JaldeMex.ProcessExpert.Utilities;
using JaldeMex.ProcessExpert.Utilities.Filtering;

namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer.Browser
{
    /// <summary>
    /// Browser View for the Modbus Templates
    /// </summary>
    public class ModbusTemplateBrowser : BrowserViewModel
    {
        private readonly IList<Template> templates;
        /// <summary>
        /// Backing field for HostDialog; the equality check in the setter stops repeat change
        /// notifications.
        /// </summary>
        private FeedbackRequestHandlerDialog sm;

        /// <summary>
        /// Gets or sets the HostDialog.
        /// </summary>
        /// <value>The HostDialog.</value>
        [RaisePropertyChanged]
        public FeedbackRequestHandlerDialog HostDialog
        {
            get
            {
                return this.sm;
            }

            set
            {
                if (this.sm == value)
                {
                    return;
                }

                this.sm = value;

                this.RaiseViewModelPropertyChanged("HostDialog");
            }
        }

        /// <summary>
        /// Gets or sets the search background string.
        /// </summary>
        /// <value>The search background string.</value>
        public string SearchBackgroundString { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ModbusTemplateBrowser" /> class.
        /// </summary>
        /// <param name="viewModel">The view model.</param>
        public ModbusTemplateBrowser(ExplorerNodeViewModel viewModel)
            : base(viewModel.Frame)
        {
            this.ParentViewModel = viewModel;

            // Opens the first leaf of the tree when the browser loads.
            this.ExpandFirstLeaf = true;

            // While loading, the title shows the template selection text for the node with the
            // loading suffix in brackets; LoadComplete replaces it with the plain title.
            this.Title = string.Format(CultureInfo.CurrentCulture, "{0}({1})", string.Format(CultureInfo.InvariantCulture, TextResources.TemplateSelectionTitle, this.ParentViewModel.Identifier), TextResources.ActionLoadingWithEllipsis);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ModbusTemplateBrowser" /> class.
        /// </summary>
        /// <param name="hostDialog">The host dialog.</param>
        /// <param name="viewModel">The view model.</param>
        /// <param name="templates">The templates.</param>
        /// <param name="hardwareFamily">The hardware family.</param>
        public ModbusTemplateBrowser(FeedbackRequestHandlerDialog hostDialog, ExplorerNodeViewModel viewModel, IList<Template> templates, string hardwareFamily)
            : this(viewModel)
        {
            // Set before the templates are stored; the same dialog passes itself here, so the
            // browser can reach its host.
            this.HostDialog = hostDialog;
            // Only the templates in this list pass FilterItems, whatever else the browser loads.
            this.templates = templates;

            // Only this exact family string selects the Modbus search history and hint; any other
            // value, null included, falls back to the EtherNet/IP ones.
            if (hardwareFamily == "Modbus TCP Device")
            {
                this.BrowserSearchHistoryContext = "ModbusTopology";
                this.SearchBackgroundString = TopologyTextResources.SearchModbusTemplates;
            }
            else
            {
                this.BrowserSearchHistoryContext = "EIPTopology";
                this.SearchBackgroundString = TopologyTextResources.SearchEthernetIpTemplates;
            }
        }

        /// <summary>
        /// Executes when the view finished loading data
        /// </summary>
        /// <param name="sender">The sender object</param>
        /// <param name="e">The event arguments</param>
        override protected void LoadComplete(object sender, System.EventArgs e)
        {
            base.LoadComplete(sender, e);
            this.Title = string.Format(CultureInfo.InvariantCulture, TextResources.TemplateSelectionTitle, this.ParentViewModel.Identifier);
        }

        /// <summary>
        /// Generates the list of filters
        /// </summary>
        protected override List<FilterItem> GenerateFilters()
        {
            // The base filters are kept, and this one is added after them.
            var result = base.GenerateFilters();

            // Always selected and not shown, so the user cannot switch off the restriction to the
            // given templates.
            var filterItem = new FilterItem(item => this.FilterItems(item)) { IsSelected = true, HasVisualRepresentation = false };

            result.Add(filterItem);

            return result;
        }

        /// <summary>
        /// Keeps only templates in the given list. An item that is not a template passes only when
        /// it is a Group, so the tree structure stays visible while other items are hidden.
        /// </summary>
        private bool FilterItems(object item)
        {
            if (CommonHelper.GetTemplateFromItem(item) is Template template)
            {
                // Contains uses the template type's own equality.
                return this.templates.Contains(template);
            }

            return item is Group;
        }

        /// <summary>
        /// Gets or sets the parent view model.
        /// </summary>
        /// <value>The view model.</value>
        public ExplorerNodeViewModel ParentViewModel { get; set; }

        /// <summary>
        /// Updates the instances.
        /// </summary>
        /// <param name="eventArgs">The <see cref="NotifyCollectionChangedEventArgs"/> instance containing the event data.</param>
        [SuppressMessage("PSXPESRules.PSXPESStyleRules", "SE5000:MustDefaultWithSwitch", Justification = "Reviewed. Suppression is OK here.")]
        protected override void UpdateInstances(NotifyCollectionChangedEventArgs eventArgs)
        {
            // Once loading is done, collection changes are ignored, so the shown list stays as it
            // was first loaded.
            if (this.Loaded)
            {
                return;
            }

            base.UpdateInstances(eventArgs);
        }
    }
}
