using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Threading;
using JaldeMex.ProcessExpert.Application;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Browser;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.DragDrop;
using JaldeMex.ProcessExpert.CommonDragDropServices;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Instantiation.Notifications;
using JaldeMex.ProcessExpert.InstantiationWorkArea.InstanceBrowser;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Project.Notifications;
using JaldeMex.ProcessExpert.Project.Queries;
using JaldeMex.ProcessExpert.ProjectWorkArea.Interfaces;
using JaldeMex.ProcessExpert.ProjectWorkArea.Resources;
using JaldeMex.ProcessExpert.Utilities.Filtering;
using JaldeMex.ProcessExpert.Utilities.MVVM;
using TextResources = JaldeMex.ProcessExpert.CommonResources.Resources.TextResources;

namespace JaldeMex.ProcessExpert.ProjectWorkArea.AssignmentEditor
{
    /// <summary>
    /// This class displays instances available for assignment.
    /// </summary>
    public class InstancePaneViewModel : BrowserViewModel, IContextualHelpProvider
    {
        /// <summary>
        /// The candidate map update lock.
        /// </summary>
        private readonly object candidateMapUpdateLock;

        /// <summary>
        /// The instance candidate status map.
        /// </summary>
        private readonly Dictionary<long, bool> instanceCandidateStatusMap;

        /// <summary>
        /// The project information.
        /// </summary>
        private readonly IProjectInformation projectInformation;

        /// <summary>
        /// The selected instance.
        /// </summary>
        private ILazyItemViewModel selectedInstance;

        /// <summary>
        /// Indicates whether instance facets are loaded.
        /// </summary>
        private bool loadFacets;

        /// <summary>
        /// Value for the candidate column header tool tip.
        /// </summary>
        private string candidateHeaderToolTip;

        /// <summary>
        /// Gets or sets the browser items control mode.
        /// </summary>
        public BrowserItemsControlMode BrowserItemsControlMode { get; set; }

        /// <summary>
        /// Gets or sets the instance facet pane.
        /// </summary>
        public InstanceFacetPaneViewModel InstanceFacetPane { get; set; }

        /// <summary>
        /// Gets toggle command for instance facets.
        /// </summary>
        public RelayCommand ToggleShowFacetsCommand { get; private set; }

        /// <summary>
        /// Gets or sets whether the instance facets are loaded.
        /// </summary>
        [RaisePropertyChanged]
        public bool LoadFacets
        {
            get
            {
                return this.loadFacets;
            }

            set
            {
                if (this.loadFacets != value)
                {
                    this.loadFacets = value;
                    this.RaiseViewModelPropertyChanged("LoadFacets");
                }
            }
        }

        /// <summary>
        /// Gets or sets candidate header tool tip.
        /// </summary>
        [RaisePropertyChanged]
        public string CandidateHeaderToolTip
        {
            get
            {
                return this.candidateHeaderToolTip;
            }

            set
            {
                if (this.candidateHeaderToolTip != value)
                {
                    this.candidateHeaderToolTip = value;
                    this.RaiseViewModelPropertyChanged("CandidateHeaderToolTip");
                }
            }
        }

        /// <summary>
        /// Gets or sets the selected Instances.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "This collection is binded with xaml.")]
        public ObservableCollection<object> SelectedInstances { get; set; }

        /// <summary>
        /// The visible grid row items.
        /// </summary>
        public IEnumerable<object> VisibleGridRowItems { get; set; }

        /// <summary>
        /// The visible tree row items.
        /// </summary>
        public IEnumerable<object> VisibleTreeRowItems { get; set; }

        /// <summary>
        /// Gets or sets the selected instance.
        /// </summary>
        public ILazyItemViewModel SelectedInstance
        {
            get
            {
                return this.selectedInstance;
            }

            set
            {
                if (this.selectedInstance != value)
                {
                    this.selectedInstance = value;
                    this.RaiseViewModelPropertyChanged(() => this.SelectedInstance);

                    // The facets pane follows the selection only while facets are shown.
                    if (this.LoadFacets)
                    {
                        SetFacetsPaneContent();
                    }
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InstancePaneViewModel"/> class.
        /// </summary>
        /// <param name="frame">The view frame.</param>
        /// <param name="projectInformation">Information about the project.</param>
        public InstancePaneViewModel(IViewFrame frame, IProjectInformation projectInformation)
            : base(frame)
        {
            this.candidateMapUpdateLock = new object();
            this.instanceCandidateStatusMap = new Dictionary<long, bool>();

            this.BrowserItemsControlMode = BrowserItemsControlMode.Tree;
            this.InstanceFacetPane = new InstanceFacetPaneViewModel(projectInformation, frame);

            this.projectInformation = projectInformation;
            this.ToggleShowFacetsCommand = new RelayCommand(this.ToggleShowInstanceFacets);
            this.Title = string.Format(CultureInfo.InvariantCulture, "{0}({1})", ProjectTextResources.Instances, TextResources.ActionLoadingWithEllipsis);
            // The subscription is removed again in CleanUpmanagedResources.
            ClientContext.Instance.Host.CommunicationObject.NotificationPublisher.Subscribe<InstanceNotifications>(this);
            this.CandidateHeaderToolTip = ProjectTextResources.LoadingCandidateColumn;

            // These columns are filtered and sorted on view model properties instead of model
            // properties.
            this.FilterAndSortOnViewModelColumns.Add("CandidateState");
            this.FilterAndSortOnViewModelColumns.Add("IsAssigned");
            this.FilterAndSortOnViewModelColumns.Add("FullPath");

            this.VisibleGridRowItems = new List<object>();
            this.VisibleTreeRowItems = new List<object>();
        }

        /// <summary>
        /// When the instance data is loaded - just set title of the pane.
        /// </summary>
        /// <param name="sender">the sender of the event.</param>
        /// <param name="e">The arguments passed in.</param>
        protected override void LoadComplete(object sender, EventArgs e)
        {
            base.LoadComplete(sender, e);
            this.Title = ProjectTextResources.Instances;

            // Rows created before candidate data existed are told to read CandidateState and
            // Candidate again; rows without a model are skipped.
            lock (this.LockedUpdate)
            {
                // Raise the property changed events because the CandidateState/Candidate column may not be loaded yet when item loaded.
                foreach (var instance in this.AllInstances.Where(instance => instance.Model != null))
                {
                    ((ViewModelBase)instance).RaiseViewModelPropertyChanged("CandidateState");
                    ((ViewModelBase)instance).RaiseViewModelPropertyChanged("Candidate");
                }
            }
        }

        /// <summary>
        /// Checks if the given instance is a candidate for the current project.
        /// </summary>
        /// <param name="instanceKey">
        /// The instance key to check.
        /// </param>
        /// <returns>
        /// True if the instance is a candidate, False if the instance is not a candidate, null if the candidate status is unknown.
        /// </returns>
        public bool? IsCandidate(long instanceKey)
        {
            // A known key returns its cached status at once; an unknown key starts an asynchronous
            // query and returns null, so callers treat null as "not known yet" and get the real
            // value only after CalculateCandidateInformation fills the map and raises
            // CandidateState and Candidate on the row.
            lock (this.candidateMapUpdateLock)
            {
                if (!this.instanceCandidateStatusMap.ContainsKey(instanceKey))
                {
                    // This runs while candidateMapUpdateLock is held; the query result arrives
                    // later through ProceedWith, and that continuation takes the same lock again
                    // in CalculateCandidateInformation, so the map is not written here.
                    this.RefreshInstanceCandidateStatus(new List<long> { instanceKey });
                }
                else
                {
                    return this.instanceCandidateStatusMap[instanceKey];
                }

                // Reached only on the cache miss branch, meaning the status is still being looked
                // up.
                return null;
            }
        }

        /// <summary>
        /// Calls prior to rendering.
        /// </summary>
        /// <returns>Additional initialization notes for live shaping configuration.</returns>
        protected override IList<string> InitLiveShapingProperties()
        {
            var result = base.InitLiveShapingProperties();
            // These properties can change after a row is displayed, so live shaping re-applies
            // filtering and sorting when they change.
            var itemProperties = new List<string> { "Candidate", "IsAssigned", "IsValid", "HasValidInstance" };
            result.AddRange(itemProperties);
            return result;
        }

        /// <summary>
        /// Called when core handlers need instance specific filters.
        /// </summary>
        /// <returns>List of filter items.</returns>
        protected override List<FilterItem> GenerateFilters()
        {
            var filters = base.GenerateFilters();

            // This filter starts selected, so invalid instances, and folders with no valid
            // instance, are hidden by default. Items of any other type always pass.
            var filterOutInvalid = new FilterItem(item => FilterItems(item))
            {
                IsSelected = true,
            };

            filters.Add(filterOutInvalid);
            return filters;
        }

        /// <summary>
        /// Gets the drag data.
        /// </summary>
        /// <param name="dragDropInformation">
        /// The drag drop information.
        /// </param>
        /// <returns>
        /// The <see cref="IDataObject"/>.
        /// </returns>
        public override IDataObject GetData(DragDropInformation dragDropInformation)
        {
            DraggedItemsContext draggedItems = null;
            if (dragDropInformation.DragSource is ILazyItemViewModel)
            {
                // Dragging an instance row carries the whole current selection, not only the row
                // under the pointer.
                draggedItems = new DraggedItemsContext(this.SelectedInstances) { UiContext = "AssignmentEditor" };
            }
            else if (dragDropInformation.DragSource is InstanceFacetViewModel)
            {
                draggedItems = new DraggedItemsContext(this.InstanceFacetPane.GetSelectedFacets()) { UiContext = "AssignmentEditor" };
            }

            // A drag source that is neither a row nor a facet gives no data.
            return draggedItems == null ? null : new DataObject(typeof(DraggedItemsContext), draggedItems);
        }

        /// <summary>
        /// Indicates whether dragging is valid.
        /// </summary>
        /// <param name="dragDropInformation">The drag drop information.</param>
        /// <returns>The drop status.</returns>
        public override DragStatus CanDrag(DragDropInformation dragDropInformation)
        {
            var draggedItems = dragDropInformation.Data.GetData(typeof(DraggedItemsContext)) as DraggedItemsContext;

            var informamationMessage = string.Empty;
            var result = new DragStatus { DragDropValid = true, Effects = DragDropEffects.Move, ShowInformation = false };

            // Only drags that this pane started, marked with the "AssignmentEditor" context and
            // holding at least one item, get an information tooltip. The tooltip lists one
            // identifier per line, with the trailing newline trimmed.
            if (draggedItems != null && draggedItems.UiContext == "AssignmentEditor" && draggedItems.Items.Count > 0)
            {
                // If any dragged item is an instance row, every item is listed with the lazy item
                // identifier; otherwise only facet items are listed.
                informamationMessage = draggedItems.Items.Any(item => item is ILazyItemViewModel)
                    ? draggedItems.Items.Aggregate(informamationMessage, (current, item) => current + (CommonHelper.InstanceBrowserLazyItemIdentifier(item) + "\n"))
                    : draggedItems.Items.OfType<InstanceFacetViewModel>().Aggregate(informamationMessage, (current, item) => current + (item.InstanceIdentifier + "\n"));

                result.ShowInformation = true;
                result.Information = informamationMessage.TrimEnd();
            }

            return result;
        }

        /// <summary>
        /// Selects the instance specified in the AssignmentEditor
        /// </summary>
        /// <param name="instance">The Instance to be selected.</param>
        public void SelectInstance(Instance instance)
        {
            ILazyItemViewModel selectedInstanceViewModel;

            if (this.BrowserItemsControlMode == BrowserItemsControlMode.Grid)
            {
                // In grid mode the flat filtered list is searched; tree mode walks down the
                // instance's folder path instead.
                selectedInstanceViewModel = this.FilteredItems.FirstOrDefault(i => i.Model == instance);
            }
            else
            {
                var fullFolderPath = FullPathCalculator.GetFullPath(instance);
                selectedInstanceViewModel = this.GetInstanceFromTreeView(fullFolderPath, this.TreeRoot, instance);
            }

            if (selectedInstanceViewModel != null)
            {
                // Any multiple selection is cleared before the single instance is scrolled into
                // view and selected.
                if (this.SelectedInstances != null)
                {
                    this.SelectedInstances.Clear();
                }

                this.BringToView = selectedInstanceViewModel;
                this.SelectedInstance = selectedInstanceViewModel;
            }
        }

        /// <summary>
        /// Gets the child instance.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="parent">The parent.</param>
        /// <param name="instance">The instance.</param>
        /// <returns>Gets the instance corresponding the the path.</returns>
        public ILazyItemViewModel GetInstanceFromTreeView(string path, ILazyParentViewModel parent, Instance instance)
        {
            ILazyItemViewModel child = null;
            if (parent != null)
            {
                // The folder is expanded first so that its children are loaded before
                // FilteredChildren is searched.
                if (!parent.IsExpanded)
                {
                    parent.IsExpanded = true;
                }

                // The path is split on backslashes. Element 0 is this level and element 1 names
                // the next folder; that leading segment and its separator are cut off before
                // recursing. Example: "A\B\C" looks for folder "B" and recurses with "B\C".
                var pathlist = path.Split(char.Parse("\\"));
                if (pathlist.Count() > 1)
                {
                    var nextLevel = parent.FilteredChildren.OfType<ILazyParentViewModel>().FirstOrDefault(i => ((Folder)i.Model).Identifier == pathlist[1]);
                    // If no folder matches, nextLevel is null and the recursion returns null.
                    child = this.GetInstanceFromTreeView(path.Remove(0, pathlist[0].Length + 1), nextLevel, instance);
                }
                else
                {
                    child = parent.FilteredChildren.FirstOrDefault(i => i.Model == instance);
                }
            }

            return child;
        }

        /// <summary>
        /// Notify on notification.
        /// </summary>
        /// <param name="message">The received notification message.</param>
        public override void Notify(NotificationItemBase message)
        {
            var assignedInstanceMessage = message as ProjectAssignedInstanceNotifications;

            // Only assignment changes for this frame's system and this pane's project refresh
            // candidate status; assignment messages for any other project fall through to the else
            // branch.
            if (assignedInstanceMessage != null && assignedInstanceMessage.System == this.Frame.System && assignedInstanceMessage.ProjectKey == this.projectInformation.Project.Key)
            {
                var assignedInstanceKeys = assignedInstanceMessage.Instances.Select(instanceNotification => instanceNotification.InstanceKey).ToList();
                // ToList never returns null, so this check always passes.
                if (assignedInstanceKeys != null)
                {
                    this.RefreshInstanceCandidateStatus(this.FilterVisibleInstanceKeys(assignedInstanceKeys));
                }
            }
            else
            {
                var instanceMessage = message as InstanceNotifications;
                // Plain instance changes on the same system also refresh candidate status; any
                // other message goes to the base handler.
                if (instanceMessage != null && instanceMessage.System == this.Frame.System)
                {
                    var instanceKeys = instanceMessage.Instances.Select(instanceNotification => instanceNotification.InstanceKey).ToList();
                    if (instanceKeys != null)
                    {
                        this.RefreshInstanceCandidateStatus(this.FilterVisibleInstanceKeys(instanceKeys));
                    }
                }
                else
                {
                    base.Notify(message);
                }
            }
        }

        /// <summary>
        /// Gets the help context.
        /// </summary>
        /// <param name="item">The item to return a help context for.</param>
        /// <param name="invokeContext">The capture context.</param>
        /// <returns>The help context.</returns>
        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return new HelpContext("PE.InstancesPane");
        }

        /// <summary>
        /// Can handle the contextual help.
        /// </summary>
        /// <param name="item">The item to return a help context for.</param>
        /// <param name="invokeContext">The capture context.</param>
        /// <returns>The capture context.</returns>
        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // This pane handles help only when no more specific help item was captured.
            return item.HelpItem == null;
        }

        /// <summary>
        /// Filter the instances/folders (with valid instances) in tree.
        /// </summary>
        /// <param name="item">The item view model based upon which an item will be considered for filtering.</param>
        /// <returns>A value indicating whether the specified item is to be filtered.</returns>
        private static bool FilterItems(object item)
        {
            var instance = item as Instance;
            if (instance != null)
            {
                return instance.IsValid;
            }

            var folder = item as Folder;
            if (folder != null)
            {
                return folder.HasValidInstance;
            }

            return true;
        }

        /// <summary>
        /// Toggle instance facets visiblity.
        /// </summary>
        private void ToggleShowInstanceFacets()
        {
            // The flag is flipped before the pane is updated, so SetFacetsPaneContent sees the new
            // state.
            this.LoadFacets = !this.LoadFacets;
            this.SetFacetsPaneContent();
        }

        /// <summary>
        /// Set instance facets pane content.
        /// </summary>
        private void SetFacetsPaneContent()
        {
            // Hiding the facets, or having no selection, clears the pane.
            if (!this.LoadFacets || this.selectedInstance == null)
            {
                this.InstanceFacetPane.ClearFacets();
            }
            else
            {
                this.InstanceFacetPane.LoadInstanceFacets(this.selectedInstance, this.projectInformation);
            }
        }

        /// <summary>
        /// Filters out the list of visible instance keys for the current browsting mode.
        /// </summary>
        /// <param name="instanceKeys">
        /// The list of instance keys to be filtered.
        /// </param>
        /// <returns>
        /// The instance keys for the current displaying mode.
        /// </returns>
        private List<long> FilterVisibleInstanceKeys(ICollection<long> instanceKeys)
        {
            // If the mode is neither Grid nor Tree, visibleRows stays null and the Select below
            // throws.
            IEnumerable<object> visibleRows = null;
            switch (this.BrowserItemsControlMode)
            {
                case BrowserItemsControlMode.Grid:
                    visibleRows = this.VisibleGridRowItems;
                    break;
                case BrowserItemsControlMode.Tree:
                    visibleRows = this.VisibleTreeRowItems;
                    break;
            }

            // The search is limited to rows currently shown in the active mode, so a notification
            // for 500 keys where only 20 are on screen queries about those 20. A null row gives a
            // null model through the ?. operator and is dropped by the Where.
            var visibleInstanceKeys =
                visibleRows.Select(visibleGridRow => ((ILazyItemViewModel)visibleGridRow)?.Model as ApplicationInstance)
                    .Where(applicationInstance => applicationInstance != null && instanceKeys.Contains(applicationInstance.Key))
                    .Select(applicationInstance => applicationInstance.Key)
                    .ToList();

            lock (this.candidateMapUpdateLock)
            {
                // Every key already cached is added as well, so keys seen before are queried again
                // even when off screen. Example: visible matches {3, 7} plus cached keys {7, 9}
                // give {3, 7, 9} after the final Distinct.
                visibleInstanceKeys.AddRange(this.instanceCandidateStatusMap.Keys.Distinct());
            }

            return visibleInstanceKeys.Distinct().ToList();
        }

        /// <summary>
        /// Override the method that keeps the filtered data list up to date.
        /// </summary>
        /// <param name="eventArgs">The type of event.</param>
        protected override void UpdateInstances(NotifyCollectionChangedEventArgs eventArgs)
        {
            // Candidate work and folder reloads happen only after loading has finished; during the
            // first load the base method alone handles changes.
            if (this.Loaded)
            {
                lock (this.candidateMapUpdateLock)
                {
                    switch (eventArgs.Action)
                    {
                        case NotifyCollectionChangedAction.Add:
                            // An added folder is walked down to its instances, so each added
                            // instance gets a candidate status.
                            var addedInstances = this.FindAddedInstances(eventArgs);
                            // Unlike RefreshInstanceCandidateStatus, this query runs while the
                            // lock is held and writes the map directly. Every added key must be
                            // present in the result, or the dictionary indexer throws.
                            this.CalculateCandidateForAddedInstances(addedInstances);

                            if (addedInstances != null && addedInstances.Any())
                            {
                                // Parent folders are reloaded so the validity filter and the
                                // folder's HasValidInstance are applied again for the new
                                // children.
                                var parents = addedInstances.Select(item => item.Parent).Distinct();
                                foreach (var parentFolder in parents.Distinct())
                                {
                                    this.ReloadParentFolder(parentFolder);
                                }
                            }

                            break;
                        case NotifyCollectionChangedAction.Remove:
                            var parentFolders = eventArgs.OldItems.OfType<ILazyItemViewModel>().Select(s => s.Parent).Distinct().ToList();
                            if (parentFolders != null && parentFolders.Any())
                            {
                                foreach (var parentFolder in parentFolders)
                                {
                                    // A folder with no children left is not reloaded.
                                    if (parentFolder.AllChildren.Any())
                                    {
                                        this.ReloadParentFolder(parentFolder);
                                    }
                                }
                            }

                            break;
                        default:
                            break;
                    }
                }
            }

            // The base update always runs, including before loading finishes and for actions other
            // than Add and Remove.
            base.UpdateInstances(eventArgs);
        }

        /// <summary>
        /// When a item model is changed.
        /// </summary>
        /// <param name="sender">The instance that has changed.</param>
        /// <param name="propertyChangedEventArgs">The arguments passed in.</param>
        protected override void OnItemModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs propertyChangedEventArgs)
        {
            base.OnItemModelPropertyChanged(sender, propertyChangedEventArgs);

            if (propertyChangedEventArgs.PropertyName == "IsValid")
            {
                var viewModel = this.AllInstances.FirstOrDefault(item => item.Model == sender);
                if (viewModel != null)
                {
                    // The folder reload is queued at Loaded priority instead of running inline, so
                    // it runs after the property change has been fully handled and the layout has
                    // finished.
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(
                      DispatcherPriority.Loaded,
                      new Action(() => { this.ReloadParentFolder(viewModel.Parent); }));
                }
            }
        }

        /// <summary>
        /// Reload the instances in parent folder.
        /// </summary>
        /// <param name="parent">The parent folder view model.</param>
        private void ReloadParentFolder(ILazyParentViewModel parent)
        {
            // After children are forced to load, RefreshOnExpand makes the folder reload again the
            // next time it is expanded.
            parent.ForceLoadChildren();
            parent.RefreshOnExpand = true;

            // If the filter leaves a folder empty, its parent is reloaded too, climbing up until a
            // folder still has visible children or the root is reached.
            if (!parent.FilteredChildren.Any() && parent.Parent != null)
            {
                this.ReloadParentFolder(parent.Parent);
            }
        }

        /// <summary>
        /// Find added instances.
        /// </summary>
        /// <param name="eventArgs">The event args for added event.</param>
        /// <returns>The added instance view models.</returns>
        private IList<ILazyItemViewModel> FindAddedInstances(NotifyCollectionChangedEventArgs eventArgs)
        {
            IList<ILazyItemViewModel> addedInstances = new List<ILazyItemViewModel>();
            foreach (var item in eventArgs.NewItems.OfType<ILazyItemViewModel>())
            {
                var parent = item as ILazyParentViewModel;
                if (parent != null)
                {
                    this.RecursivelyFindAllInstances(parent, ref addedInstances);
                }
                else
                {
                    addedInstances.Add(item);
                }
            }

            return addedInstances.Distinct().ToList();
        }

        /// <summary>
        /// Calculate candidate for added instances.
        /// </summary>
        /// <param name="addedInstances">The added instances.</param>
        private void CalculateCandidateForAddedInstances(IList<ILazyItemViewModel> addedInstances)
        {
            var candidateInformationQuery = new GetInstanceCandidateInformation()
            {
                Target = this.projectInformation.Project,
                SupportedTemplateTypes = this.projectInformation.SupportedAssignmentFacetTemplateTypes(),
                InstanceKeys = addedInstances.Select(item => ((Instance)item.Model).Key).ToList()
            };

            // The result is converted to a dictionary keyed by instance key, so a duplicate key in
            // the result throws here.
            var candidateInformation = ((ResultObjectList<CandidateInformation>)((ServiceInvocation)this.Frame.DomainObjectService.ExecuteQuery(candidateInformationQuery)).Result).Result.ToDictionary(item => item.InstanceKey, item => item.IsCandidate);

            foreach (var instance in addedInstances)
            {
                var candidateInstance = (Instance)instance.Model;
                // An existing entry is overwritten, so the latest query result always wins.
                if (this.instanceCandidateStatusMap.ContainsKey(candidateInstance.Key))
                {
                    this.instanceCandidateStatusMap[candidateInstance.Key] = candidateInformation[candidateInstance.Key];
                }
                else
                {
                    this.instanceCandidateStatusMap.Add(candidateInstance.Key, candidateInformation[candidateInstance.Key]);
                }

                ((ViewModelBase)instance).RaiseViewModelPropertyChanged("CandidateState");
                ((ViewModelBase)instance).RaiseViewModelPropertyChanged("Candidate");
            }
        }

        /// <summary>
        /// Called when an item is deleted from list.
        /// </summary>
        /// <param name="sender">The item that has been deleted from list.</param>
        /// <param name="e">The arguments passed in.</param>
        protected override void OnItemDeleted(object sender, EventArgs e)
        {
            base.OnItemDeleted(sender, e);
            lock (this.candidateMapUpdateLock)
            {
                // A deleted entity's cached status is dropped, so a later lookup of that key
                // queries the service again.
                this.instanceCandidateStatusMap.Remove(((Entity)sender).Key);
            }
        }

        /// <summary>
        /// Refresh the candidate status for a given list of instances.
        /// </summary>
        /// <param name="instanceKeys">The list of instances to refresh status for.</param>
        private void RefreshInstanceCandidateStatus(List<long> instanceKeys)
        {
            var candidateInformationQuery = new GetInstanceCandidateInformation()
            {
                Target = this.projectInformation.Project,
                SupportedTemplateTypes = this.projectInformation.SupportedAssignmentFacetTemplateTypes(),
                InstanceKeys = instanceKeys
            };

            ((ServiceInvocation)this.Frame.DomainObjectService.ExecuteQuery(candidateInformationQuery)).ProceedWith(res =>
            {
                try
                {
                    // The map update and the property change events run on the UI thread via a
                    // blocking Invoke, so bound rows see the change in the same pass as the data.
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        // Item virtualization is paused while many rows raise CandidateState and
                        // Candidate, so the view does not re-evaluate after every single
                        // notification.
                        this.VirtualItemsProvider.Pause();
                        this.CalculateCandidateInformation(res);
                    }));
                }
                finally
                {
                    // Resume sits in finally so that an exception inside the dispatched work
                    // cannot leave the items provider paused. Resume runs on the continuation's
                    // thread, not inside the dispatched action.
                    this.VirtualItemsProvider.Resume();
                }
            });
        }

        /// <summary>
        /// Calculates candidate information.
        /// </summary>
        /// <param name="res">The result.</param>
        private void CalculateCandidateInformation(Result res)
        {
            var candidateInformation = ((ResultObjectList<CandidateInformation>)res).Result;

            // In grid mode the flat filtered list is searched; in tree mode the filtered hierarchy
            // is flattened, so collapsed or filtered-out instances get no change event.
            var visibleItems = this.BrowserItemsControlMode != BrowserItemsControlMode.Tree
                ? this.FilteredItems
                : this.TreeRoot.RetrieveHierarchicalFilteredViewModels();

            foreach (var candidateInfo in candidateInformation)
            {
                var info = candidateInfo;
                lock (this.candidateMapUpdateLock)
                {
                    if (this.instanceCandidateStatusMap.ContainsKey(info.InstanceKey))
                    {
                        this.instanceCandidateStatusMap[info.InstanceKey] = info.IsCandidate;
                    }
                    else
                    {
                        this.instanceCandidateStatusMap.Add(info.InstanceKey, info.IsCandidate);
                    }

                    ILazyItemViewModel item;
                    lock (this.LockedUpdate)
                    {
                        // Rows are matched by UId.Id against the candidate key, and only instance
                        // rows with a model are checked. This runs under LockedUpdate so the
                        // visible collection is not changed while it is being searched.
                        item = visibleItems.FirstOrDefault(i => i.Model is Instance && ((Instance)i.Model).UId.Id == info.InstanceKey);
                    }

                    if (item != null)
                    {
                        ((ViewModelBase)item).RaiseViewModelPropertyChanged("CandidateState");
                        ((ViewModelBase)item).RaiseViewModelPropertyChanged("Candidate");
                    }
                }
            }
        }

        /// <summary>
        /// Override function for cleaning managed resources.
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            base.CleanUpmanagedResources();

            lock (this.candidateMapUpdateLock)
            {
                this.instanceCandidateStatusMap.Clear();
            }

            ClientContext.Instance.Host.CommunicationObject.NotificationPublisher.Unsubscribe(this);
        }
    }
}
