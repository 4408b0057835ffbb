/*
 * Backs a link-editor canvas for an asset workspace. It shows each application instance of the
 * workspace as a node and draws an interface link only when both of its ends are on the canvas.
 * Subscriptions made in the constructor and in LoadDataContextFinished keep the canvas in step
 * with renames, instance additions and removals, and filter notifications; CleanUpmanagedResources
 * removes them again. Removing nodes runs as a chain: collect links inside the workspace, ask the
 * user, run a RemoveLinkedInstance command, then a position command whose callback takes the nodes
 * off the canvas. Several overrides defer to the base class depending on whether the target model
 * is an ApplicationInstance or an AssetWorkSpace.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;
using Point = System.Windows.Point;
using JaldeMex.ProcessExpert.Application;
using JaldeMex.ProcessExpert.Application.Commands;
using JaldeMex.ProcessExpert.Core.Commands;
using JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer;
using JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor.Views;
using JaldeMex.ProcessExpert.ApplicationWorkArea.Resources;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Utilities;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Application.Notifications;
using IProjectManagerExtension = JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions.IProjectManagerExtension;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor
{
    /// <summary>
    /// View model for the asset workspace link editor frame
    /// </summary>
    public class AssetWorkSpaceFrameViewModel : FrameViewModel
    {
        /// <summary>
        /// Parent Frame
        /// </summary>
        private IViewFrame parentFrame;

        /// <summary>
        /// List of selected items 
        /// </summary>
        private List<BaseEntityViewModel> selectedItemsList;

        /// <summary>
        /// Initializes a new instance of AssetWorkSpaceFrameViewModel.
        /// </summary>
        /// <param name="assetWorkspace">AssetWorkspace instance</param>
        /// <param name="frame">The parent frame</param>
        public AssetWorkSpaceFrameViewModel(AssetWorkSpace assetWorkspace, IViewFrame frame)
            : base(assetWorkspace)
        {
            // Kept for two uses: EnableFrames reads its content's BrowserLoaded flag, and
            // OnEditorClose passes it to the project manager extension, with Owner used when it is
            // null.
            this.parentFrame = frame;
            this.selectedItemsList = new List<BaseEntityViewModel>();
            // Detaching before attaching keeps each handler from being registered twice for this
            // object; the same handlers are detached in CleanUpmanagedResources.
            assetWorkspace.PropertyChanged -= this.AssetWorkspace_PropertyChanged;
            assetWorkspace.PropertyChanged += this.AssetWorkspace_PropertyChanged;
            assetWorkspace.ApplicationInstances.CollectionChanged -= ApplicationInstancesCollectionChanged;
            assetWorkspace.ApplicationInstances.CollectionChanged += ApplicationInstancesCollectionChanged;

            // Filter-change notifications arrive through Notify until CleanUpmanagedResources
            // unsubscribes this object.
            ClientContext.Instance.Host.CommunicationObject.NotificationPublisher.Subscribe<WokspaceFilterModifiedNotification>(this);
        }


        /// <summary>
        /// Initialize data contexts and load layout.
        /// </summary>
        protected override void LoadDataContextFinished()
        {
            // The base load runs first so that GraphBinder and TargetModel are in place before
            // they are read below.
            base.LoadDataContextFinished();
            BaseLinkEditorGraph graphBinder = GraphBinder.BaseGraph as BaseLinkEditorGraph;
            AssetWorkSpace assetWorkspace = TargetModel as AssetWorkSpace;
            // An empty workspace has its frames enabled straight away; otherwise enabling is left
            // to OnLayoutLoaded once the graph layout is in.
            if (assetWorkspace != null && assetWorkspace.ApplicationInstances.Count == 0)
            {
                EnableFrames();
            }
            graphBinder.LayoutLoaded += OnLayoutLoaded;
            // The close hook reports committed instance changes; CleanUpmanagedResources detaches
            // it.
            this.Owner.Closing += this.OnEditorClose;
        }
        
        /// <summary>
        /// Handle Tab close.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">cancellable event args</param>
        private void OnEditorClose(object sender, CancellableEventArgs e)
        {
            // Acts only when changes were committed (IsInstanceChangeCommitted is set when the
            // user confirms link removal with Yes in RemoveInstances) and at least one modified
            // instance still has a usage count above zero.
            if (ModifiedInstances.Where(i => (i as ApplicationInstance).UsageCount.Value > 0).Any() && IsInstanceChangeCommitted)
            {
                // Takes the first registered extension that implements IProjectManagerExtension;
                // when there is none, the method returns below without handing anything over.
                var extension = ClientContext.Instance.Host.AppExtension.GetExtensions()
                .FirstOrDefault(ext => ext is IProjectManagerExtension) as IProjectManagerExtension;

                // Distinct drops repeated entries, since the same instance can be added to
                // ModifiedInstances by several removals.
                var instanceKeys = ModifiedInstances.Distinct().Select(item => item.Key).ToList<long>();
                // Set to true if any modified instance is invalid; it is passed to the extension
                // as its last argument.
                var isAnyInstanceInvalid = ModifiedInstances.Any(item => !item.IsValid);

                var activeEditorFrames = ApplicationUtilities.GetModifiedOpenEditorsForSystem(Owner.System);
                var instanceKeysOpen = new List<long>();
                // Collects the keys of instances that are the root of an open, modified editor of
                // the same system.
                instanceKeysOpen = activeEditorFrames.Where(f => f.Content.FrameContentRoot is Instance)
                                     .Select(f => (f.Content.FrameContentRoot as Instance).Key).ToList<long>();
                // Adds the keys of every instance shown in other open asset workspace editors,
                // leaving out the frame that raised the close.
                var nodeKeys = activeEditorFrames.Where(f => f != sender && f.Content.FrameContentRoot is AssetWorkSpace)
                    .SelectMany(f => (f.Content.FrameContentRoot as AssetWorkSpace).ApplicationInstances.Select(i => i.Key));
                instanceKeysOpen.AddRange(nodeKeys);

                if (extension == null)
                {
                    return;
                }
                // parentFrame is preferred as the frame argument; Owner is used only when no
                // parent frame was given.
                extension.HandleInstanceChanges(instanceKeys, instanceKeysOpen, parentFrame ?? this.Owner, null, isAnyInstanceInvalid);   
            }
        }
    
        /// <summary>
        /// Handle layout loaded event.
        /// </summary>
        private void OnLayoutLoaded()
        {
            // Queued at ContextIdle so the stored disabled and unlinked filter flags of each node
            // are reapplied after pending dispatcher work has finished.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() =>
                {
                    if (this.instances != null)
                    {
                        foreach (InstanceViewModel instance in this.instances)
                        {
                            if (instance.InstanceInfo != null)
                            { 
                                instance.ApplyFiltersOnReload(instance.InstanceInfo.IsDisabledFiltered, instance.InstanceInfo.IsUnlinkedFiltered);
                            }
                        }
                    }        
                }));
            // Runs at once, before the queued filter work above, because BeginInvoke only
            // schedules that work.
            EnableFrames();
        }

        /// <summary>
        /// Enable frames for editing once load is completed
        /// </summary>
        private void EnableFrames()
        {
            // Without an owner frame there is nothing to enable.
            if (this.Owner != null)
            {
                // Once the explorer browser of the parent frame has loaded, CloseFrameHandler
                // enables the frames; before that, only the owner is made closable.
                if (((Explorer.FrameViewModel)this.parentFrame.Content).BrowserLoaded)
                {
                    CloseFrameHandler.EnableFrames(this.Owner, true, true);
                }
                else
                {
                    this.Owner.IsClosable = true;
                }
            }
        }

        /// <summary>
        /// Give information about instance that is added or removed from asset workspace
        /// </summary>
        /// <param name="sender">Collection of Instances</param>
        /// <param name="e">Event arguments</param>
        private void ApplicationInstancesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only Add and Remove are handled; any other collection action leaves the canvas
            // unchanged.
            switch (e.Action)
            {
                // Both branches defer their work at Background priority, so the canvas changes
                // after the current dispatcher work and reads the captured event arguments later.
                case NotifyCollectionChangedAction.Add:
                    // Add instance which user has added
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (this.Instances != null)
                        {
                            foreach (var item in e.NewItems)
                            {
                                // Items that already have a node are skipped, so an instance added
                                // twice never gets a second node.
                                if (item != null && this.Instances.FirstOrDefault(x => x.ApplicationInstanceModel == (ApplicationInstance)item) == null)
                                {
                                    var workSpace = TargetModel as AssetWorkSpace;
                                    // Position data is looked up by instance key. For example, an
                                    // instance whose entry holds (100, 50) gets a node at X 100, Y
                                    // 50 with that entry's filter flags applied.
                                    var nodeInfo = workSpace?.InstancesPostionData.FirstOrDefault(x => x.InstanceKey == (item as ApplicationInstance).Key);
                                    // An added instance with no stored position data gets no node,
                                    // unlike LoadNodes, which places such instances at (0, 0).
                                    if (nodeInfo != null)
                                    {
                                        var position = new Point() { X = nodeInfo.Position.X, Y = nodeInfo.Position.Y };
                                        var instanceViewModel = AddNodeInCanvas(item as ApplicationInstance, position);
                                        instanceViewModel.ApplyFiltersOnReload(nodeInfo.IsDisabledFiltered, nodeInfo.IsUnlinkedFiltered);
                                    }
                                }
                            }
                        }
                    }), DispatcherPriority.Background);
                    break;
                // Only old items that currently have a node are removed from the canvas; the
                // others are ignored.
                case NotifyCollectionChangedAction.Remove:
                    // Remove instance which user has removed
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (this.Instances != null)
                        {
                            foreach (ApplicationInstance item in e.OldItems)
                            {
                                var removeNode = this.Instances.FirstOrDefault(x => x.ApplicationInstanceModel == (ApplicationInstance)item);
                                if (removeNode != null)
                                {
                                    this.RemoveNodeFromCanvas(removeNode);
                                }
                            }
                        }
                    }), DispatcherPriority.Background);
                    break;
            }
        }

        /// <summary>
        /// Check modification in asset workspace
        /// </summary>
        /// <param name="sender">Asset workspace</param>
        /// <param name="e">Event arguments</param>
        private void AssetWorkspace_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a rename updates the view; changes to any other property are ignored here.
            if (e.PropertyName == "Identifier")
            {
                this.Title = this.TargetModel.Identifier;
                this.UpdateTitleBarText();
            }
        }

        /// <summary>
        /// Remove instances from Asset Workspace only
        /// </summary>
        /// <param name="instanceViewModels">Collection of instance</param>
        public override void RemoveInstances(IList<InstanceViewModel> instanceViewModels)
        {
            // Instance-centred editors keep the base removal; every other target goes through the
            // workspace flow below.
            if (TargetModel is ApplicationInstance)
            {
                base.RemoveInstances(instanceViewModels);
            }
            else
            {
                RemoveLinkArgs removeLinkArgs = new RemoveLinkArgs()
                {
                    LinkKeys = new List<long>(),
                };

                List<Instance> linkedinstanceViewModels;

                // Besides the link keys, this fills linkedinstanceViewModels with the destination
                // instances of the collected links.
                removeLinkArgs.LinkKeys.AddRange(GetRemovedInterfaceLinks(instanceViewModels, out linkedinstanceViewModels));
                // Starts as Yes, so when no links are affected there is no prompt and removal goes
                // ahead as if confirmed.
                MessageBoxResult messageBoxResult = MessageBoxResult.Yes;

                if (removeLinkArgs.LinkKeys.Count > 0)
                {
                    // The prompt offers Yes, No and Cancel. Yes also marks changes as committed
                    // and records the linked instances as modified, which OnEditorClose later
                    // reports.
                    messageBoxResult = this.ShowMessageBox(instanceViewModels);

                    if (messageBoxResult == MessageBoxResult.Yes)
                    {
                        IsInstanceChangeCommitted = true;
                        this.ModifiedInstances.AddRange(linkedinstanceViewModels.Distinct());
                    }
                }

                // On Yes the nodes leave the canvas only if the RemoveLinkedInstance command
                // succeeds; on No they are removed without that command; on Cancel nothing
                // happens.
                if (messageBoxResult == MessageBoxResult.Yes)
                {
                    var command = new RemoveLinkedInstance() { Arguments = removeLinkArgs, Target = TargetModel };
                    this.Owner.DomainObjectService.ExecuteCommand(command)
                        .ProceedWith((Result res) =>
                        {
                            if (res.IsSuccess)
                            {
                                this.RemoveNode(instanceViewModels);
                            }
                        });
                }
                else if (messageBoxResult == MessageBoxResult.No)
                {
                    RemoveNode(instanceViewModels);
                }
            }
        }

        /// <summary>
        /// Remove node from Canvas and update position and link info in Backend
        /// </summary>
        /// <param name="instanceViewModels">Collection of selected instance</param>
        private void RemoveNode(IList<InstanceViewModel> instanceViewModels)
        {
            // The backend position change is requested first, and the nodes are removed in its
            // callback. For an AssetWorkSpace target, that callback runs after the command
            // completes, whether or not it succeeded.
            this.ChangeNodePosition(instanceViewModels, () =>
                {
                    foreach (InstanceViewModel instanceViewModel in instanceViewModels)
                    {
                        this.RemoveNode(instanceViewModel);
                    }
                });
        }

        /// <summary>
        /// Remove instance from canvas
        /// </summary>
        /// <param name="instanceViewModel">InstanceViewModel instance</param>
        public override void RemoveNode(InstanceViewModel instanceViewModel)
        {
            // A null node or one no longer on the canvas is ignored, so removing the same node
            // twice does nothing.
            if (instanceViewModel != null && this.Instances.Contains(instanceViewModel))
            {
                this.Instances.Remove(instanceViewModel);
                // Releases the view frame lock on the node's model, then detaches the handlers so
                // the removed node no longer updates this view model.
                this.Owner.DomainObjectService.ExecuteCommand(new ReleaseViewFrameLock() { Target = instanceViewModel.Model });
                instanceViewModel.OnInstanceDeleted -= this.RemoveInstanceViewModel;
                (instanceViewModel.Model as ApplicationInstance).InterfaceLinks.CollectionChanged -= this.LinksCollectionChanged;
            }
        }

        /// <summary>
        /// Show message box on instance removal
        /// </summary>
        /// <param name="instanceViewModels">Collection of InstanceViewModels</param>
        /// <returns>Result of MessageBox</returns>
        protected override MessageBoxResult ShowMessageBox(IList<InstanceViewModel> instanceViewModels)
        {
            // Stays Cancel when the list is empty, because no dialog is shown then.
            MessageBoxResult messageBoxResult = MessageBoxResult.Cancel;

            // For one node the caption is its identifier, a colon and the delete action text (for
            // example "Pump1: " followed by that text), and the image comes from that node's
            // graphic.
            if (instanceViewModels.Count == 1)
            {
                InstanceViewModel instanceViewModelInfo = instanceViewModels.First();
                string caption = string.Format(CultureInfo.InvariantCulture, "{0}: {1}", instanceViewModelInfo.Identifier, CommonResources.Resources.TextResources.ActionDelete);

                messageBoxResult = ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(
                    parent: null,
                    content: ApplicationTextResources.AssetWorkSpaceNodeRemovalMessage,
                    caption: caption,
                    image: new GraphicDesignConverter().Convert(instanceViewModelInfo, null, null, null),
                    buttonType: MessageBoxButton.YesNoCancel,
                    icon: MessageBoxImage.Question,
                    defaultResult: MessageBoxResult.No);
            }
            else if (instanceViewModels.Count > 0)
            {
                // For several nodes a generic caption is used, with the workspace editor icon
                // geometry taken from the frame's registered resources.
                string caption = CommonResources.Resources.TextResources.ActionDelete;
                Path iconInfo = new Path();
                iconInfo.Data = (Geometry)FrameViewRegistrationService.GetResource(this.Owner.FrameId, "WorkspaceEditorIcon");

                messageBoxResult = ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(
                    parent: null,
                    content: ApplicationTextResources.AssetWorkMulipleNodeRemovalMessage,
                    caption: caption,
                    image: iconInfo,
                    buttonType: MessageBoxButton.YesNoCancel,
                    icon: MessageBoxImage.Question,
                    defaultResult: MessageBoxResult.No);
            }

            return messageBoxResult;
        }

        protected override List<long> GetRemovedInterfaceLinks(IList<InstanceViewModel> instanceViewModels, out List<Instance> linkedinstanceViewModels)
        {
            linkedinstanceViewModels = new List<Instance>();
            List<long> removeInstanceList = new List<long>();

            if (TargetModel is ApplicationInstance)
            {
                base.GetRemovedInterfaceLinks(instanceViewModels, out linkedinstanceViewModels);
            }
            else
            {
                // Snapshot of the workspace instances, used to check that both ends of a link are
                // part of the workspace.
                List<Instance> instancesInWorksps = ((AssetWorkSpace)this.TargetModel).ApplicationInstances.ToList();
                foreach (InstanceViewModel instanceViewModel in instanceViewModels)
                {
                    bool isSourceOrDestinationAddedToNode = false;
                    List<Instance> instanceList = new List<Instance>();

                    foreach (InterfaceLink interfaceLink in ((Instance)instanceViewModel.ApplicationInstanceModel).InterfaceLinks)
                    {
                        // A link is collected only once, and only when both its source and
                        // destination are in the workspace. Removing A and B joined by link L
                        // collects L while A is processed and skips it for B.
                        if (!removeInstanceList.Contains(interfaceLink.Key)
                            && instancesInWorksps.Exists(x => x.Key == interfaceLink.SourceInstance.Key) && instancesInWorksps.Exists(y => y.Key == interfaceLink.DestinationInstance.Key))
                        {
                            removeInstanceList.Add(interfaceLink.Key);
                            isSourceOrDestinationAddedToNode = true;
                            // The destination is recorded even when it is the instance being
                            // removed.
                            instanceList.Add(interfaceLink.DestinationInstance);
                        }
                    }

                    if (isSourceOrDestinationAddedToNode)
                    {
                        linkedinstanceViewModels.AddRange(instanceList);
                    }
                }
            }

            return removeInstanceList;
        }

        /// <summary>
        /// Change node position
        /// </summary>
        /// <param name="editorInstances">Collection of Editor Instance</param>
        /// <param name="callback">Callback method</param>
        protected override void ChangeNodePosition(IList<InstanceViewModel> editorInstances, Action callback)
        {
            // For a workspace, one command sends the keys of all given nodes with
            // IsRemoveOperation set; other targets use the base behaviour.
            if (this.TargetModel is AssetWorkSpace)
            {
                List<LinkedInstanceData> instanceList = editorInstances.Select<InstanceViewModel, LinkedInstanceData>((InstanceViewModel instance) =>
                {
                    return new LinkedInstanceData() { Key = ((Entity)instance.Model).Key };
                }).ToList<LinkedInstanceData>();

                ChangeAssetWorkSpaceInstacePosition command = new ChangeAssetWorkSpaceInstacePosition()
                {
                    AssetKey = this.TargetModel.Key,
                    InstanceList = instanceList,
                    IsRemoveOperation = true,
                };

                // The callback runs once the command completes, without checking the result.
                this.Owner.DomainObjectService.ExecuteCommand(command).ProceedWith((Result result) =>
                    {
                        if (callback != null)
                        {
                            callback();
                        }
                    });
            }
            else
            {
                base.ChangeNodePosition(editorInstances, callback);
            }
        }

        /// <summary>
        /// Populate nodes
        /// </summary>
        protected override void LoadNodes()
        {
            if (this.TargetModel is AssetWorkSpace)
            {
                // Every workspace instance gets a node at its stored position, or at (0, 0) when
                // it has no position entry.
                foreach (Instance targetInstanceModel in ((AssetWorkSpace)this.TargetModel).ApplicationInstances)
                {
                    var position = ((AssetWorkSpace)this.TargetModel).InstancesPostionData.FirstOrDefault(
                                            instancePos => instancePos.InstanceKey.Equals(targetInstanceModel.Key));

                    this.CreateInstanceViewModel(false, targetInstanceModel, position != null ? new Point(position.Position.X, position.Position.Y) : new Point(0, 0));
                }
            }
            else
            {
                base.LoadNodes();
            }
        }

        /// <summary>
        /// Populate links
        /// </summary>
        protected override void LoadEdges()
        {
            // Both collections are created only when missing, so links already present are kept.
            if (this.Links == null)
            {
                this.Links = new global::JaldeMex.ProcessExpert.Collections.ObservableCollection<EdgeViewModel>();
            }

            if (this.Edges == null)
            {
                this.edges = new global::JaldeMex.ProcessExpert.Collections.ObservableCollection<BaseEdgeViewModel>();
            }

            // Links are drawn only when CanCreateLink finds both ends on the canvas; links to
            // instances outside the workspace are left out.
            foreach (var instVM in this.instances)
            {
                ApplicationInstance instance = (ApplicationInstance)instVM.Model;
                foreach (InterfaceLink interfaceLink in instance.InterfaceLinks)
                {
                    if (this.CanCreateLink(interfaceLink))
                    {
                        this.CreateLink(interfaceLink);
                    }
                }

                // Link changes on each node's model are followed from here on; RemoveNode detaches
                // this handler.
                instance.InterfaceLinks.CollectionChanged += this.LinksCollectionChanged;
            }
        }

        /// <summary>
        /// Validate whether link is needed to be created or not
        /// </summary>
        /// <param name="interfaceLink">InterfaceLink instance</param>
        /// <returns>If true creates Link else Not</returns>
        protected override bool CanCreateLink(InterfaceLink interfaceLink)
        {
            // The two flags may be set by different nodes, and a link whose source and destination
            // share one key sets both flags on the same node.
            bool isSource = false;
            bool isDestination = false;

            foreach (InstanceViewModel instanceViewModel in this.Instances)
            {
                ApplicationInstance instance = instanceViewModel.Model as ApplicationInstance;
                if (instance != null)
                {
                    if (interfaceLink.SourceInstance.Key.Equals(instance.Key))
                    {
                        isSource = true;
                    }

                    if (interfaceLink.DestinationInstance.Key.Equals(instance.Key))
                    {
                        isDestination = true;
                    }

                    // Returns as soon as both ends have been found, without scanning the remaining
                    // nodes.
                    if (isSource && isDestination)
                    {
                        return true;
                    }
                }
            }

            // Reached only when one or both ends are not on the canvas, so it evaluates to false.
            return isSource && isDestination;
        }

       
        /// <summary>
        /// Update title bar
        /// </summary>
        protected override void UpdateTitleBarText()
        {
            // Produces text such as "<entity identifier> : <workspace identifier> <editor label>"
            // in the current UI culture.
            this.DomainIdentifier = string.Format(CultureInfo.CurrentUICulture, "{0} : {1} {2}", this.EntityIdentifier, this.TargetModel.Identifier, ApplicationTextResources.AssetWorkspaceEditor);
        }

        /// <summary>
        /// Update Status bar to show Object details in status bar.
        /// </summary>
        public void UpdateStatus()
        {
            // The status bar is shown only when exactly one node is selected; with no selection or
            // several selected nodes it is hidden.
            List<InstanceViewModel> selectedItems = this.instances.Where(x => x.IsSelected == true).ToList();
            if (selectedItems.Count == 1)
            {
                this.IsStatusBarVisible = true;
                ApplicationInstance applicationInstance = selectedItems.First().ApplicationInstanceModel;
                // The status validity shown is that of the single selected instance.
                this.IsValid = (applicationInstance as Instance).IsValid;
                this.UpdateTitleBarToolTip(applicationInstance);
            }
            else
            {
                this.IsStatusBarVisible = false;
            }
        }

        /// <summary>
        /// Add BaseEntityViewModel in selected item cotainer list that is used to un select when mouse moves out of canvas
        /// </summary>
        /// <param name="item">BaseEntityViewModel to add</param>
        public void AddSelectedItem(BaseEntityViewModel item)
        {
            // Only items that are currently selected are tracked, and each item at most once.
            if (item.IsSelected && !selectedItemsList.Contains(item))
            {
                selectedItemsList.Add(item);
            }
        }

        /// <summary>
        /// Un select the selected item and remove them from the list
        /// </summary>
        public void UnSelectAndRemoveItems()
        {
            // Every tracked item is deselected before the list is cleared, so a second call finds
            // an empty list and does nothing.
            if (selectedItemsList.Count > 0)
            {
                foreach (BaseEntityViewModel item in selectedItemsList)
                {
                    item.IsSelected = false;
                }
                selectedItemsList.Clear();
            }
        }

        /// <summary>
        /// This function listens to notification and handles them
        /// </summary>
        /// <param name="message">Notification Message</param>
        public override void Notify(NotificationItemBase message)
        {
            var filterModified = message as WokspaceFilterModifiedNotification;

            // Reacts only to filter notifications for this workspace's key, reapplying the flags
            // to the node with the matching instance key; every message still reaches the base
            // Notify.
            if (filterModified != null && filterModified.WorkspaceKey == (TargetModel as AssetWorkSpace).Key)
            {
                var viewModel = Instances.FirstOrDefault(item => item.ApplicationInstanceModel.Key == filterModified.InstanceFilterInfo.InstanceKey);
                if (viewModel != null)
                {
                    viewModel.ApplyFiltersOnReload(filterModified.InstanceFilterInfo.IsDisabledFiltered, filterModified.InstanceFilterInfo.IsUnlinkedFiltered);
                }
            }

            base.Notify(message);
        }

        /// <summary>
        /// Overridden method to clean up managed resources
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            // Undoes the close, rename, instance-collection and notification subscriptions before
            // the base cleanup runs.
            this.Owner.Closing -= this.OnEditorClose;
            (TargetModel as Entity).PropertyChanged -= this.AssetWorkspace_PropertyChanged;
            (TargetModel as AssetWorkSpace).ApplicationInstances.CollectionChanged -= this.ApplicationInstancesCollectionChanged;

            ClientContext.Instance.Host.CommunicationObject.NotificationPublisher.Unsubscribe(this);
            base.CleanUpmanagedResources();
        }
    }
}
