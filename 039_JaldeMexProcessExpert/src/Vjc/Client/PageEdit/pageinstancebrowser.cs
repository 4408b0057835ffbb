using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;

using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.CommonDragDropServices;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.InstantiationWorkArea.InstanceBrowser;
using JaldeMex.ProcessExpert.ProjectWorkArea.Resources;
using JaldeMex.ProcessExpert.Utilities.Filtering;
using JaldeMex.ProcessExpert.Vjc.Client.Resources;
using ApplicationInstances = JaldeMex.ProcessExpert.Application;
using CommonResourcesNamespace = JaldeMex.ProcessExpert.CommonResources;

namespace JaldeMex.ProcessExpert.Vjc.Client.PageEdit
{
    /// <summary>
    /// PageInstanceBrowser is a BrowserViewModel; in this case specializes into a reference browser.
    /// </summary>
    public class PageInstanceBrowser : BrowserViewModel,IContextualHelpProvider
    {
        private const string PageEditorSearchHistoryContext = "PageEditor";
        private FilterItem assignedFilter;
        private string pageEditorTitle = string.Format(CultureInfo.InvariantCulture, "{0}({1})",ProjectTextResources.Instances,
            CommonResourcesNamespace.Resources.TextResources.ActionLoadingWithEllipsis);

        public string PageEditorTitle
        {
            get { return pageEditorTitle; }
            set
            {
                pageEditorTitle = value;
                RaiseViewModelPropertyChanged(() => PageEditorTitle);
            }
        }

        /// <summary>
        /// Will be fired when loadComplete of browser fires.
        /// </summary>
        internal event EventHandler InstancesLoaded;
        internal event EventHandler DragStarted;

        /// <summary>
        /// Initializes a new instance of the <see cref="PageInstanceBrowser"/> class.
        /// </summary>
        /// <param name="frame">The view frame.</param>
        public PageInstanceBrowser(IViewFrame frame)
            : base(frame, (Dictionary<int, PhysicalModelLevel>)null, 0)
        {
            BrowserSearchHistoryContext = PageEditorSearchHistoryContext;
            FilterAndSortOnViewModelColumns.Add("FullPath");
            //The items in the tree have to be sorted alphabetically
            UsePlantStructureSorting = false;
        }
        /// <summary>
        /// Returns List of all the filter object to be applied.
        /// </summary>
        protected override List<FilterItem> GenerateFilters()
        {
            List<FilterItem> filterList = base.GenerateFilters();
            // Hidden, always-on filter that drops invalid instances and folders with no valid
            // instance.
            var filter = new FilterItem(item => ImplicitFilterItem(item)) 
            { 
                HasVisualRepresentation = false,
                IsSelected = true
            };

            filterList.Add(filter);

            // Visible filter, on by default and combined with And, so only instances with at least
            // one usage remain.
            assignedFilter = new FilterItem(item => AssignedFilterItem(item))
            {
                Name = VjcTextResources.AssignedFilter,
                ToolTip = VjcTextResources.AssignedFilterTooltip,
                IsSelected = true,
                FilterOperation = FilterOperation.And,
                HasVisualRepresentation = true
            };

            filterList.Add(assignedFilter);

            return filterList;
        }

        protected override IList<string> InitLiveShapingProperties()
        {
            var liveShapingProperties = base.InitLiveShapingProperties();
            // These properties feed the filters, so changes to them must re-run filtering live
            // without a reload.
            var newFilterBasedProperties = new List<string>{"IsAssigned","IsValid","HasValidInstance"};
            liveShapingProperties.AddRange(newFilterBasedProperties);
            return liveShapingProperties;
        }

        /// <summary>
        /// Implicit filter indicator, decides whether to display an item on the tree or not, based on
        /// valid instantiation.
        /// </summary>
        /// <param name="item"></param>
        private static bool ImplicitFilterItem(object item)
        {
            var instance = item as Instance;            
            if (instance != null)
            {
                return instance.IsValid;
            }
            var folder = item as Folder;
            // Items that are neither instances nor folders are always kept.
            return folder == null || folder.HasValidInstance;
        }

        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Needs public setter as required by xaml")]
        private bool AssignedFilterItem(object item)
        {
            if (item is ApplicationInstances.ApplicationInstance)
            {
                var applicationInstance = (ApplicationInstances.ApplicationInstance)item;
                // An instance counts as assigned only when its usage count is above zero.
                return applicationInstance.UsageCount.Value > 0;
            }

            var folder = item as Folder;
            // Non-folder items that are not application instances pass this filter unchanged.
            return folder == null || HasAssignedInstancesToShow(folder);
        }

        private static bool HasAssignedInstancesToShow(Folder folder)
        {
            // Recurses through all subfolders, so a folder stays visible when any descendant
            // instance is assigned. Every instance in a folder is cast to ApplicationInstance, so
            // another instance type here throws.
            return folder.Instances.Any(instance => ((ApplicationInstances.ApplicationInstance)instance).UsageCount.Value > 0)
                || folder.Folders.Any(HasAssignedInstancesToShow);
        }


        /// <summary>
        /// override for LoadComplete resetting the filter to default values.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void LoadComplete(object sender, EventArgs e)
        {
            base.LoadComplete(sender, e);
            // Replaces the initial "Instances(Loading...)" title once the tree has loaded.
            PageEditorTitle = ProjectTextResources.Instances;
            if (InstancesLoaded != null)
            {
                // Raised after the base has finished loading, so subscribers see the loaded tree.
                InstancesLoaded(sender, e);
            }
        }

        /// <summary>
        /// ContextualHelp Provider for PageInstanceBrowser selecting object, if an object is selected it will extract
        /// the handle and set it as the selected object in the help browser.
        /// </summary>
        /// <param name="item">The item to check context for.</param>
        /// <param name="invokeContext">The context of invocation.</param>
        /// <returns>bool representing if the provider can participate inthe contextual help.</returns>
        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Accepts every request; the help topic returned is the same regardless of item.
            return true;
        }

        public override DragStatus CanDrag(DragDropInformation dragDropInformation)
        {
            if (DragStarted != null)
            {
                // Raised on every drag check, before the base decides whether the drag is allowed,
                // and with null event args.
                DragStarted(this, null);
            }

            return base.CanDrag(dragDropInformation);
        }

        #region IContextualHelpProvider Members

        /// <summary>
        /// Calculate help context from the specified item and method of invocation.
        /// As we are only providing help for the page instance browser's help topic filename will be a const string
        /// in case of modification of this help file new help context logic would be implemented.
        /// </summary>
        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return new HelpContext("PE.EditPageVMEditor", false, "");
        }

        #endregion
    }
}
