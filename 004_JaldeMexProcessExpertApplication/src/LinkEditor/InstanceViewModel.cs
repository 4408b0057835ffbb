/*
 * InstanceViewModel presents one application instance as a node on a link editor or asset
 * workspace canvas. The constructor builds interface view models from the instance's exposed
 * interfaces and nests them under element view models by parent path. It also subscribes to model,
 * interface, element, position and collection events that redraw the node or update frame status,
 * and CleanUpmanagedResources removes those subscriptions. Filter methods switch interface
 * visibility and push it up through the element tree, while position and filter changes are sent
 * to the domain object service as commands. OpenLinkEditor takes view locks on the instance and
 * its linked instances before reloading the frame.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer;
using JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor.Contracts;
using JaldeMex.ProcessExpert.Application;
using JaldeMex.ProcessExpert.Application.Commands;
using JaldeMex.ProcessExpert.Branding;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Port;
using JaldeMex.ProcessExpert.CanvasFoundation.Interfaces;
using JaldeMex.ProcessExpert.Core.Commands;
using JaldeMex.ProcessExpert.Core.DataObjects;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Templatization;

using Data = JaldeMex.ProcessExpert.Data;

#endregion

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor
{
    public class InstanceViewModel : NodeViewModel, IDesignedObject, IGraphicalSelection, ILinkEditorViewModel, ISimplifiableViewModel, IGraphicalPosition, IUiPropertyDisplayer
    {
        #region Private fields
        /// <summary>
        /// Holds LastModificationTime ticks from the last canvas refresh caused by an IsEnabled
        /// change. Both enabled-change handlers share it, so a refresh from either suppresses
        /// further refreshes until the model's modification time moves on.
        /// </summary>
        private long lastUpdatedRevisionNumber;
        private bool isSelected;
        /// <summary>
        /// Position record whose PropertyChanged moves this node. It is set by the constructor or
        /// SubscribeToPositionChange and cleared in cleanup.
        /// </summary>
        private LinkedInstancePosition instanceInfo;
        /// <summary>
        /// Flat list of the interface view models made by LoadInterfaces, wherever they sit in the
        /// element tree. The filter methods walk it, and cleanup sets it to null, which is why
        /// those methods check for null.
        /// </summary>
        private List<InterfaceViewModel> exposedInterfaceViewModels = new List<InterfaceViewModel>();
        #endregion

        #region Events
        /// <summary>
        /// Raised by ApplicationInstanceDeleted when the model's Deleted event fires, with the
        /// model's sender and arguments passed on unchanged.
        /// </summary>
        public event EventHandler OnInstanceDeleted;
        #endregion

        #region Properties
        public LinkedInstancePosition InstanceInfo
        {
            get { return this.instanceInfo; }
        }

        /// <summary>
        /// Setting this always raises the change notification. The asset workspace status is
        /// refreshed only when the frame content is an AssetWorkSpaceFrameViewModel.
        /// </summary>
        public override bool IsSelected
        {
            get
            {
                return this.isSelected; ;
            }
            set
            {
                this.isSelected = value;
                this.RaiseViewModelPropertyChanged(() => this.IsSelected);
                var assetWorkSpaceFrameViewModel = this.Frame.Content as AssetWorkSpaceFrameViewModel;
                if (assetWorkSpaceFrameViewModel != null)
                {
                    assetWorkSpaceFrameViewModel.UpdateStatus();
                }
            }
        }

        /// <summary>
        /// Replaces the asset workspace selection with the single given item, clearing it first and
        /// then adding. In other frame types nothing happens.
        /// </summary>
        public void UpdatedSelectedObject(BaseEntityViewModel item)
        {
            AssetWorkSpaceFrameViewModel assetWorkspaceFrameViewModel = this.Frame.Content as AssetWorkSpaceFrameViewModel;

            if (assetWorkspaceFrameViewModel != null)
            {
                assetWorkspaceFrameViewModel.UnSelectAndRemoveItems();
                assetWorkspaceFrameViewModel.AddSelectedItem(item);
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// ApplicationInstanceModel and the center flag must be set before LoadInterfaces, because
        /// it reads the model and IsCenterNode. When position is null, no position tracking exists
        /// until SubscribeToPositionChange is called.
        /// </summary>
        public InstanceViewModel(IViewFrame frame, ApplicationInstance applicationInstance, bool mainNode, LinkedInstancePosition position)
            : base(frame, applicationInstance)
        {
            this.ApplicationInstanceModel = applicationInstance;
            this.IsComposite = applicationInstance.Template is Composite;
            this.ApplicationInstanceModel.Deleted += this.ApplicationInstanceDeleted;
            this.GraphicDesign = frame.Content.Graphics.GetGraphicDesign(applicationInstance.Template);
            this.iscenterNode = mainNode;

            this.LoadInterfaces();

            foreach (var interfaces in this.ApplicationInstanceModel.ExposedInterfaces)
                interfaces.PropertyChanged += this.InterfacesPropertyChanged;

            foreach (var interfaces in this.ApplicationInstanceModel.ExposedElements)
                interfaces.PropertyChanged += this.ExposedParametersPropertyChanged;

            if (position != null)
            {
                this.instanceInfo = position;
                this.instanceInfo.PropertyChanged += this.PositionInfoPropertyChanged;
            }
            // Only subscribes when the positions collection actually raises collection change
            // notifications.
            if (this.ApplicationInstanceModel.NodeInstancesPositions is System.Collections.Specialized.INotifyCollectionChanged positions)
            {
                positions.CollectionChanged += this.NodeInstancesPositionsCollectionChanged;
            }

            // Seeding with the current ticks means IsEnabled notifications do not refresh the
            // canvas until the model's modification time changes.
            this.lastUpdatedRevisionNumber = applicationInstance.LastModificationTime.Ticks;
        }

        /// <summary>
        /// Only Add is handled, and each new position is passed to the parent frame's
        /// HandleNewlyAddedNode. Other actions, or a frame whose content is not a FrameViewModel,
        /// are ignored.
        /// </summary>
        private void NodeInstancesPositionsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
                    foreach (LinkedInstancePosition newItem in e.NewItems)
                    {
                        var grefreshnewlyAddedNodeParentFrame = this.Frame?.Content as FrameViewModel;
                        grefreshnewlyAddedNodeParentFrame?.HandleNewlyAddedNode(newItem);
                    }
                    break;
            }
        }

        /// <summary>
        /// Compares positions rounded to two decimals, so sub-hundredth drift causes no redraw. For
        /// example, a stored X of 10.004 against a current 10.001 both round to 10.00 and nothing
        /// happens, while 10.006 rounds to 10.01 and the node is moved and redrawn. This matches
        /// the two-decimal rounding in Position.
        /// </summary>
        private void PositionInfoPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var position = new Point(this.instanceInfo.Position.X, this.instanceInfo.Position.Y);
            if (Math.Round(position.X, 2) != Math.Round(this.GraphicalPosition.X, 2) || Math.Round(position.Y, 2) != Math.Round(this.GraphicalPosition.Y, 2))
            {
                this.GraphicalPosition = new Point(this.instanceInfo.Position.X, this.instanceInfo.Position.Y);
                var parentFrame = this.Frame.Content as FrameViewModel;
                if (parentFrame != null)
                {
                    parentFrame.RefreshNodeInCanvas(this);
                }
            }
        }

        /// <summary>
        /// A Template change redraws the node, and an IsValid change refreshes the asset workspace
        /// status. The base handler runs last for every property.
        /// </summary>
        protected override void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Template")
            {
                var parentFrame = this.Frame.Content as FrameViewModel;
                if (parentFrame != null)
                {
                    parentFrame.RefreshNodeInCanvas(this);
                }
            }
            if (e.PropertyName == "IsValid")
            {
                var assetWorkSpaceFrameViewModel = this.Frame.Content as AssetWorkSpaceFrameViewModel;
                if (assetWorkSpaceFrameViewModel != null)
                {
                    assetWorkSpaceFrameViewModel.UpdateStatus();
                }
            }
            base.OnModelPropertyChanged(sender, e);
        }

        /// <summary>
        /// Handles IsEnabled on an exposed interface. The node is redrawn only if the model's
        /// modification ticks differ from the last refresh, and those ticks are then recorded.
        /// </summary>
        private void InterfacesPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsEnabled" && this.lastUpdatedRevisionNumber != this.ApplicationInstanceModel.LastModificationTime.Ticks)
            {
                var parentElementViewModel = this.Frame.Content as FrameViewModel;
                if (parentElementViewModel != null)
                    parentElementViewModel.RefreshNodeInCanvas(this);

                this.lastUpdatedRevisionNumber = this.ApplicationInstanceModel.LastModificationTime.Ticks;
            }
        }

        /// <summary>
        /// Follows the same rule as InterfacesPropertyChanged, but for exposed element
        /// notifications. It uses the same revision field, so the two handlers throttle each other.
        /// </summary>
        private void ExposedParametersPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsEnabled" && this.lastUpdatedRevisionNumber != this.ApplicationInstanceModel.LastModificationTime.Ticks)
            {
                var parentElementViewModel = this.Frame.Content as FrameViewModel;
                if (parentElementViewModel != null)
                    parentElementViewModel.RefreshNodeInCanvas(this);

                this.lastUpdatedRevisionNumber = this.ApplicationInstanceModel.LastModificationTime.Ticks;
            }
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Public so it can be attached to the model's Deleted event; it only re-raises
        /// OnInstanceDeleted.
        /// </summary>
        public void ApplicationInstanceDeleted(object sender, EventArgs e)
        {
            if (this.OnInstanceDeleted != null)
                this.OnInstanceDeleted(sender, e);
        }
        #endregion

        #region Public properties
        public GraphicDesign GraphicDesign { get; set; }

        public bool IsComposite { get; set; }

        /// <summary>
        /// IsMainParentNode on element view models is copied from this flag, and
        /// UpdateGraphicalPosition uses it to pick whose key the position is stored under.
        /// </summary>
        public bool IsCenterNode
        {
            get { return this.iscenterNode; }
            set
            {
                this.iscenterNode = value;
                this.RaiseViewModelPropertyChanged(() => this.IsCenterNode);
            }
        }

        /// <summary>
        /// The getter casts Frame.Content directly, so it needs a FrameViewModel. The setter
        /// ignores other content types and skips assigning when the value is already the same.
        /// </summary>
        public bool EditMode
        {
            get { return ((FrameViewModel)(Frame.Content)).EditMode; }
            set
            {
                var parent = this.Frame.Content as FrameViewModel;
                if (parent == null || parent.EditMode == value)
                {
                    return;
                }
                parent.EditMode = value;
            }
        }

        public ApplicationInstance ApplicationInstanceModel { get; private set; }

        public string TemplateDescription
        {
            get { return this.ApplicationInstanceModel.Template.Description; }
        }

        public string TemplateIdentifier
        {
            get { return this.ApplicationInstanceModel.Template.Identifier; }
        }

        public string TemplateVersion
        {
            get { return this.ApplicationInstanceModel.Template.Version.ToString(); }
        }

        public List<InterfaceViewModel> ExposedInterfaceViewModels
        {
            get { return this.exposedInterfaceViewModels; }
        }

        private bool showHeaderOnly;
        /// <summary>
        /// ShowHeaderOnly only stores the value and raises a change notification.
        /// </summary>
        public bool ShowHeaderOnly
        {
            get { return this.showHeaderOnly; }
            set
            {
                this.showHeaderOnly = value;
                this.RaiseViewModelPropertyChanged(() => this.ShowHeaderOnly);
            }
        }
        #endregion

        #region Protected methods

        /// <summary>
        /// Undoes the constructor's subscriptions in turn: model deletion, positions collection,
        /// interface and element IsEnabled handlers, and the position record. It then drops the
        /// interface list, leaving the filter methods as no-ops.
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            base.CleanUpmanagedResources();
            this.ApplicationInstanceModel.Deleted -= this.ApplicationInstanceDeleted;
            (this.ApplicationInstanceModel.NodeInstancesPositions as System.Collections.Specialized.INotifyCollectionChanged)?.CollectionChanged -= this.NodeInstancesPositionsCollectionChanged;

            foreach (var interfaces in this.ApplicationInstanceModel.ExposedInterfaces)
                interfaces.PropertyChanged -= this.InterfacesPropertyChanged;

            foreach (var interfaces in this.ApplicationInstanceModel.ExposedElements)
                interfaces.PropertyChanged -= this.ExposedParametersPropertyChanged;

            if (this.instanceInfo != null)
            {
                this.instanceInfo.PropertyChanged -= this.PositionInfoPropertyChanged;
                this.instanceInfo = null;
            }
            this.exposedInterfaceViewModels = null;
        }
        #endregion

        #region Override properties

        /// <summary>
        /// The context menu is built from the workspace's current graph selection, not only from
        /// this node. It is null when this node has errors, when the frame is not a FrameViewModel,
        /// or when nothing is selected.
        /// </summary>
        public override IEnumerable<System.Windows.Input.ICommand> Commands
        {
            get
            {
                if (!this.HasErrors)
                {
                    //Added this condition to display context menu command like "Expand All, Collapse All, Maximise" for Composite Instance inside "Asset" work space.
                    if ((this.Frame.Content as FrameViewModel) != null)
                    {
                        // Takes the Tag of each selected graph node and keeps only those that are
                        // IViewModel.
                        var selectedNodeViewModelsInWorkspace = ((FrameViewModel)(this.Frame.Content)).GraphBinder.BaseGraph.Selection.SelectedNodes.Select(item => item.Tag).OfType<IViewModel>().ToList();

                        if (selectedNodeViewModelsInWorkspace.Count > 1)
                        {
                            // With several nodes selected, the first acts as the primary target
                            // and the whole selection is passed as a model-to-view-model map.
                            var viewModel = selectedNodeViewModelsInWorkspace.First();

                            return this.Frame.DomainObjectService.GetContextMenuCommandsForSelection(viewModel.Model, viewModel,
                                                                                                     SelectedModelToViewModelMap(selectedNodeViewModelsInWorkspace));
                        }
                        if (selectedNodeViewModelsInWorkspace.Count == 1)
                        {
                            var viewModel = selectedNodeViewModelsInWorkspace.First();
                            return this.Frame.DomainObjectService.GetContextMenuCommands(viewModel.Model, viewModel, null);
                        }
                    }
                }
                return null;
            }
        }
        #endregion

        #region private methods
        /// <summary>
        /// Walks the '|'-separated ParentPath one segment at a time, creating or reusing an element
        /// view model at each level. For ParentPath "A|B", A is looked up with element ParentPath
        /// "" and placed under this instance, the path becomes "A", and then B is looked up with
        /// ParentPath "A" and placed under A. The deepest view model found is returned. A segment
        /// with no match leaves both the level and the path unchanged, and a null interface gives
        /// null.
        /// </summary>
        private NodeViewModel GetParentElementViewModel(InstanceInterface instanceInterface)
        {
            NodeViewModel parentViewModel = null;
            if (instanceInterface != null)
            {
                string[] parentPaths = instanceInterface.ParentPath.Split("|".ToCharArray());
                parentViewModel = this;
                // Only elements that have an exposed interface can be path segments. The list is
                // materialised once rather than re-queried for each segment.
                IEnumerable<InstanceStruct> parentElements = ApplicationInstanceModel.ExposedElements.Where((element) => element.HasExposedInterface).ToList();
                string elementParentPath = string.Empty;

                foreach (var parentElementIdentifier in parentPaths)
                {
                    InstanceStruct element = parentElements.FirstOrDefault(e => e.ParentPath == elementParentPath && e.Identifier == parentElementIdentifier);
                    if (element != null && parentViewModel != null)
                    {
                        //Added this code to not create multiple view models again and again for same elment
                        ElementViewModel parentElementViewModel = CheckIfElementViewModelExists(parentViewModel, element);
                        parentElementViewModel = CreateElementViewModel(parentElementViewModel, element, parentViewModel);
                        parentViewModel = parentElementViewModel;
                        elementParentPath = string.IsNullOrEmpty(elementParentPath) ? element.Identifier : elementParentPath + "|" + element.Identifier;
                    }
                }
            }
            return parentViewModel;
        }

        /// <summary>
        /// Returns the first child element view model with the same identifier, or null. A match
        /// also has IsMainParentNode updated to the current center-node state.
        /// </summary>
        private ElementViewModel CheckIfElementViewModelExists(NodeViewModel parentViewModel, InstanceStruct element)
        {
            ElementViewModel elementViewModel = null;
            foreach (var vmodel in parentViewModel.Elements.Where((item) => item.Identifier == element.Identifier))
            {
                elementViewModel = vmodel;
                elementViewModel.IsMainParentNode = IsCenterNode;
                break;
            }
            return elementViewModel;
        }

        /// <summary>
        /// Creates a view model only when none is passed in. The factory result is null if it is
        /// not an ElementViewModel. New elements get the model's Order, and their ports' logical
        /// owner is the parent only when the parent is an element rather than this instance. Every
        /// non-null result, reused or new, is tied back to this instance.
        /// </summary>
        private ElementViewModel CreateElementViewModel(ElementViewModel elementViewModel, InstanceStruct element, NodeViewModel parentViewModel)
        {
            if (elementViewModel == null)
            {
                elementViewModel = Frame.ViewModelFactory.CreateViewModel(element, Frame, null, null) as ElementViewModel;
                if (elementViewModel != null && !parentViewModel.Elements.Contains(elementViewModel))
                {
                    elementViewModel.IsMainParentNode = IsCenterNode;
                    elementViewModel.Order = element.Order;
                    var elementNodeViewModel = parentViewModel as ElementViewModel;

                    if (elementNodeViewModel != null)
                    {
                        elementViewModel.LeftPort.LogicalOwner = elementNodeViewModel;
                        elementViewModel.RightPort.LogicalOwner = elementNodeViewModel;
                    }

                    parentViewModel.Elements.Add(elementViewModel);
                }
            }
            if (elementViewModel != null)
            {
                elementViewModel.ParentInstanceViewModel = this;
            }
            return elementViewModel;
        }

        /// <summary>
        /// Interfaces are processed in ascending Order, so element creation and interface lists
        /// follow that order. Each top-level element tree is then sorted, and AddElements runs last
        /// on the finished tree.
        /// </summary>
        private void LoadInterfaces()
        {

            if (this.ApplicationInstanceModel != null)
            {
                var successors = this.ApplicationInstanceModel.ExposedInterfaces.OrderBy(i => i.Order);

                if (successors.Any())
                {
                    foreach (var instanceInterface in successors)
                    {
                        var instanceInterfaceModel = this.Frame.ViewModelFactory.CreateViewModel(instanceInterface, this.Frame, null, null) as InterfaceViewModel;
                        if (instanceInterfaceModel != null)
                        {
                            this.SetInterfaceParentViewModel(instanceInterfaceModel, instanceInterface);
                            instanceInterfaceModel.LeftPort.PropertyChanged += this.OnPortPropertyChanged;
                            instanceInterfaceModel.RightPort.PropertyChanged += this.OnPortPropertyChanged;
                        }
                    }
                }
                foreach (var element in this.Elements)
                {
                    this.ChangeElementsOrder(element);
                }
                this.AddElements();
            }
        }

        /// <summary>
        /// ShowOrHideUnlinked with its filter off makes every interface visible, so the disabled
        /// filter is reapplied afterwards to hide disabled ones again. The reverse holds for the
        /// enabled-state change, where showing disabled interfaces could reveal unlinked ones.
        /// </summary>
        private void OnPortPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if(e.PropertyName.Equals("HasMappedEdges"))
            {
                this.ShowOrHideUnlinked();
                if (!this.IsUnlinkedFiltered)
                    this.ShowOrHideDisabled();
            }

            if (e.PropertyName.Equals("IsEnable"))
            {
                this.ShowOrHideDisabled();
                if (!this.IsDisabledFiltered)
                    this.ShowOrHideUnlinked();
            }

        }
        /// <summary>
        /// Records the interface in the flat list and then places it. A portless interface becomes
        /// NullInterfaceA for the Successor role or NullInterfaceB for Predecessor, and other roles
        /// are only listed. With a port, an empty ParentPath attaches it to this instance;
        /// otherwise it goes under the resolved element, which then owns its ports. If no path
        /// segment resolves, the parent is this instance and no port owner is set.
        /// </summary>
        private void SetInterfaceParentViewModel(InterfaceViewModel interfaceViewModel, InstanceInterface @interface)
        {
            interfaceViewModel.ParentInstanceViewModel = this;
            if (!this.exposedInterfaceViewModels.Contains(interfaceViewModel))
            {
                this.exposedInterfaceViewModels.Add(interfaceViewModel);
            }
            if (@interface.Port == null)
            {
                var roleType = @interface.Role;
                if (roleType == RoleType.Successor)
                {
                    this.NullInterfaceA = interfaceViewModel;
                }
                else if (roleType == RoleType.Predecessor)
                {
                    this.NullInterfaceB = interfaceViewModel;
                }
            }
            else
            {
                if (String.IsNullOrEmpty(@interface.ParentPath))
                {
                    this.Interfaces.Add(interfaceViewModel);
                }
                else
                {
                    var parentViewModel = this.GetParentElementViewModel(@interface);
                    if (parentViewModel != null && !parentViewModel.Interfaces.Contains(interfaceViewModel))
                    {
                        var parentElementViewModel = parentViewModel as ElementViewModel;
                        if (parentElementViewModel != null)
                        {
                            interfaceViewModel.LeftPort.LogicalOwner = parentElementViewModel;
                            interfaceViewModel.RightPort.LogicalOwner = parentElementViewModel;
                        }
                        parentViewModel.Interfaces.Add(interfaceViewModel);
                    }
                }
            }
        }

        /// <summary>
        /// Sorts depth-first, children before parents, so each element orders children that are
        /// already ordered.
        /// </summary>
        public void ChangeElementsOrder(ElementViewModel element)
        {
            foreach (var subelement in element.Elements)
            {
                this.ChangeElementsOrder(subelement);
            }

            element.OrderElementsAccordingToElementRules();
        }

        /// <summary>
        /// A concurrent usage fault opens the link editor in read-only mode. Any other fault goes
        /// to the general handler with the product name and "Application".
        /// </summary>
        public void HandleLinkEditorFault(Result commandResult)
        {
            if (commandResult.Fault is ConcurrentUsageFault)
            {
                ApplicationUtilities.OpenLinksEditorInReadOnlyMode(commandResult, this.Frame, this.Identifier, (ApplicationInstance)this.Model);
            }
            else
            {

                this.HandleFault(commandResult, BrandingResourceMapper.ProductName, "Application");
            }
        }

        /// <summary>
        /// Acquires a view lock on this instance and every linked instance. On success it sets the
        /// title and signature, releases write locks on frame instances outside the lock set,
        /// enables frames and reloads the frame with this model. On failure HandleLinkEditorFault
        /// runs.
        /// </summary>
        public void OpenLinkEditor(long instanceKeyToSelectOnLoad = 0)
        {
            var model = this.ApplicationInstanceModel;

            var frameViewModel = this.Frame.Content as FrameViewModel;
            frameViewModel.TargetModel = model;
            var param = new FrameCreationParameters(this.Frame.System, "Application", "LinkEditor",
                                                                       typeof(Explorer.FrameViewModel), model.Key, () => null);

            var allInstances = GetEntitiesInfoForLocking(model);
            if (frameViewModel != null)
            {
                // Captures the instances shown before the reload, so that locks no longer needed
                // can be released afterwards.
                var instancesModel = frameViewModel.Instances.Select((viewModel => viewModel.Model)).OfType<ApplicationInstance>().ToList();
                this.Frame.IconResourceKey = "LinkEditorIcon";
                //Lock all entities that are displayed in graphical link editor as read only
                var commandResult = this.Frame.DomainObjectService.ExecuteCommand(new AcquireViewLockOnFrame()
                {
                    EntitiesInfo = allInstances,
                    Purpose = "editing links"
                });

                commandResult
                    .ProceedWith(() =>
                    {
                        this.Frame.Content.Title = model.Identifier;
                        this.Frame.ContentSignature = param.Signature;

                        // Keeps the shown instances whose key is not in the lock set. For example,
                        // if the frame shows X, Y and Z and the lock set holds the model and Y,
                        // then X and Z are released.
                        var targetModelInstances = instancesModel.Where((applicationInstance) => allInstances.All((currentInstance) => currentInstance.Entity.Key != applicationInstance.Key));

                        var entityInfoList = targetModelInstances.Cast<Data.Entity>().ToList();

                        this.Frame.DomainObjectService.ExecuteCommand(new ReleaseExclusiveWriteLockOnFrame() { Entities = entityInfoList });

                        CloseFrameHandler.EnableFrames(this.Frame, false, true);
                        frameViewModel.Reload(model);
                    })
                    .HandleFaults(this.HandleLinkEditorFault, true);
            }
        }

        /// <summary>
        /// For each interface link, adds whichever end is not the model, comparing by UId.Id, and
        /// finally adds the model itself. For model A with links A→B and C→A, the result is B, C,
        /// A. Two links to the same instance add it twice.
        /// </summary>
        internal static List<TransientEntityInfo> GetEntitiesInfoForLocking(Instance model)
        {
            List<TransientEntityInfo> allInstances = new List<TransientEntityInfo>();
            foreach (var interfaceLink in model.InterfaceLinks)
            {
                var eachItem = new TransientEntityInfo();
                if (interfaceLink.SourceInstance.UId.Id == model.UId.Id)
                {
                    eachItem.Entity = interfaceLink.DestinationInstance;
                    eachItem.Identifier = interfaceLink.DestinationInstance.Identifier;
                }
                else
                {
                    eachItem.Entity = interfaceLink.SourceInstance;
                    eachItem.Identifier = interfaceLink.SourceInstance.Identifier;
                }
                allInstances.Add(eachItem);
            }
            allInstances.Add(new TransientEntityInfo() { Entity = model, Identifier = model.Identifier });
            return allInstances;
        }
        #endregion

        #region Graphical Selection Implementation
        /// <summary>
        /// Required by IGraphicalSelection and intentionally does nothing.
        /// </summary>
        public void UpdatedGraphicalSelection()
        {
        }

        /// <summary>
        /// Raw canvas coordinates, written by the canvas and by PositionInfoPropertyChanged and not
        /// rounded.
        /// </summary>
        public Point GraphicalPosition { get; set; }

        /// <summary>
        /// Rounds each coordinate to two decimals, so (3.14159, 2.71828) becomes (3.14, 2.72). This
        /// is the value sent when storing a linked instance position.
        /// </summary>
        public Templatization.Position Position
        {
            get { return new Templatization.Position { X = Math.Round(this.GraphicalPosition.X, 2), Y = Math.Round(this.GraphicalPosition.Y, 2) }; }
        }
        #endregion

        #region Graphical position

        /// <summary>
        /// In an asset workspace the position is always saved. Elsewhere it is saved only after the
        /// graph content has loaded, or when the point is the origin. Frame.Content is cast
        /// directly, so it must be a FrameViewModel.
        /// </summary>
        public void UpdateGraphicalPosition(Point point)
        {
            FrameViewModel parentTabFrameViewModel = (FrameViewModel)this.Frame.Content;
            if (parentTabFrameViewModel.TargetModel is AssetWorkSpace)
            {
                this.UpdateGraphicalPosition(parentTabFrameViewModel.TargetModel, point);
            }
            else
            {
                if (parentTabFrameViewModel.GraphBinder.BaseGraph.ContentManager.ContentLoaded || (point.X == 0 && point.Y == 0))
                {
                    this.UpdateGraphicalPosition(parentTabFrameViewModel.TargetModel, point);
                }
            }
        }

        /// <summary>
        /// Does nothing outside edit mode. For an application instance target, the rounded Position
        /// is stored under the center node's model key, which is this node's own model or else the
        /// frame's main node model. Otherwise the unrounded point is stored under the workspace
        /// key.
        /// </summary>
        private void UpdateGraphicalPosition(BaseEntity assetWorkSpace, Point point)
        {
            if (!EditMode)
            {
                return;
            }
            if ((((FrameViewModel)(Frame.Content)).TargetModel) is ApplicationInstance)
            {
                // A non-center node's position belongs to the main node's link layout, so the main
                // node's key identifies the record.
                var parentModel = this.IsCenterNode ? this.Model : ((FrameViewModel)this.Frame.Content).MainNode.Model;
                var linkedInstanceData = new LinkedInstanceData
                {
                    Key = ((Data.Entity)this.Model).Key,
                    Position = this.Position
                };

                var updateLinkedInstancePosition = new ChangeLinkedInstancePosition
                {
                    InstanceKey = ((Data.Entity)parentModel).Key,
                    InstanceList = new List<LinkedInstanceData> { linkedInstanceData }
                };

                var dataContractResult = this.Frame.DomainObjectService.ExecuteCommand(updateLinkedInstancePosition).Result;
            }
            else
            {
                var updateAssetWorkSpaceInstancePosition = new ChangeAssetWorkSpaceInstacePosition
                {
                    AssetKey = assetWorkSpace.Key,
                    InstanceList = new List<LinkedInstanceData> { new LinkedInstanceData { Key = ((Data.Entity)this.Model).Key, Position = new Templatization.Position() { X = point.X, Y = point.Y } } }
                };

                this.Frame.DomainObjectService.ExecuteCommand(updateAssetWorkSpaceInstancePosition);
            }
        }
        #endregion

        #region IUiPropertyDisplayer

        /// <summary>
        /// The properties panel is never offered for an instance node, so ShowProperties stays
        /// empty.
        /// </summary>
        public bool CanShowProperties()
        {
            return false;
        }

        public void ShowProperties()
        {
        }

        public bool IsShowingProperties { get; set; }

        public bool IsPropertiesVisible { get; set; }
        #endregion

        /// <summary>
        /// Used when no position was given to the constructor. After this call, changes to the
        /// record move and redraw the node.
        /// </summary>
        public void SubscribeToPositionChange(LinkedInstancePosition position)
        {
            this.instanceInfo = position;
            this.instanceInfo.PropertyChanged += this.PositionInfoPropertyChanged;
        }

        #region Filters
        /// <summary>
        /// Backing field for IsCenterNode, first set from the constructor's mainNode argument.
        /// </summary>
        private bool iscenterNode;

        /// <summary>
        /// With the filter off, every interface is made visible. With it on, every interface is
        /// hidden, and then those at either end of a frame edge whose parent instance is this node
        /// are shown again. Element visibility is recomputed afterwards.
        /// </summary>
        public void ShowOrHideUnlinked()
        {
            if (this.exposedInterfaceViewModels != null && this.Elements != null)
            {
                foreach (var item in this.exposedInterfaceViewModels)
                {
                    item.Visibility = !this.IsUnlinkedFiltered;
                }
                if (this.IsUnlinkedFiltered)
                {
                    var parentFrame = this.Frame.Content as FrameViewModel;

                    if (parentFrame != null)
                    {
                        var mappedInterfaces = parentFrame.Edges.Where(item => item.SourceInterface.ParentInstanceViewModel == this).Select(item => item.SourceInterface).ToList();
                        mappedInterfaces.AddRange(parentFrame.Edges.Where(item => item.DestinationInterface.ParentInstanceViewModel == this).Select(item => item.DestinationInterface));

                        foreach (var item in mappedInterfaces)
                        {
                            item.Visibility = true;
                        }
                    }
                }

                foreach (var element in this.Elements)
                {
                    this.SetVisibilityForHierarchy(element);
                }
            }
        }

        /// <summary>
        /// Changes only interfaces whose model is disabled, hiding them when the filter is on and
        /// showing them when it is off. Enabled interfaces keep their current visibility.
        /// </summary>
        public void ShowOrHideDisabled()
        {
            if (this.exposedInterfaceViewModels != null && this.Elements != null)
            {
                var visibility = !this.IsDisabledFiltered;
                foreach (var item in this.exposedInterfaceViewModels)
                {
                    if (!item.InterfaceModel.IsEnabled)
                    {
                        item.Visibility = visibility;
                    }
                }
                foreach (var element in this.Elements)
                {
                    this.SetVisibilityForHierarchy(element);
                }
            }
        }

        /// <summary>
        /// Recomputes bottom-up: an element is visible if any of its interfaces or child elements
        /// is visible. For example, an element with no visible interfaces and one child with a
        /// visible interface becomes visible through that child. An element with no interfaces and
        /// no children is hidden, because All over an empty set is true.
        /// </summary>
        private void SetVisibilityForHierarchy(ElementViewModel elementViewModel)
        {
            foreach (var element in elementViewModel.Elements)
            {
                this.SetVisibilityForHierarchy(element);

                if (element.Interfaces.All(item => !item.Visibility))
                {
                    if (element.Elements.All(item => !item.Visibility))
                    {
                        element.Visibility = false;
                        continue;
                    }
                }

                if (element.Interfaces.Any(item => item.Visibility))
                {
                    element.Visibility = true;
                    continue;
                }

                if (element.Elements.Any(item => item.Visibility))
                {
                    element.Visibility = true;
                    continue;
                }
            }
            elementViewModel.Visibility = elementViewModel.Interfaces.Any(item => item.Visibility) || elementViewModel.Elements.Any(item => item.Visibility);
        }

        /// <summary>
        /// Queued on the dispatcher at Background priority, so it runs after higher-priority
        /// pending work such as rendering the reloaded nodes. Nothing is done when both flags
        /// already match. When both filters are turned on, only ShowOrHideUnlinked runs. Otherwise
        /// the disabled filter is applied before the unlinked one, and only for the flags that
        /// changed.
        /// </summary>
        public void ApplyFiltersOnReload(bool isDisabledFiltered, bool isUnlinkedFiltered)
        {
            System.Windows.Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background,
            new Action(() =>
            {
                if (isDisabledFiltered != this.IsDisabledFiltered || isUnlinkedFiltered != this.IsUnlinkedFiltered)
                {
                    if (isDisabledFiltered && isUnlinkedFiltered)
                    {
                        this.IsDisabledFiltered = isDisabledFiltered;
                        this.IsUnlinkedFiltered = isUnlinkedFiltered;
                        this.ShowOrHideUnlinked();
                        return;
                    }
                    if (this.IsDisabledFiltered != isDisabledFiltered)
                    {
                        this.IsDisabledFiltered = isDisabledFiltered;
                        this.ShowOrHideDisabled();
                    }
                    if (this.IsUnlinkedFiltered != isUnlinkedFiltered)
                    {
                        this.IsUnlinkedFiltered = isUnlinkedFiltered;
                        this.ShowOrHideUnlinked();
                    }
                }
            }));
        }

        /// <summary>
        /// Toggles the disabled filter. Turning it off shows disabled interfaces, which can include
        /// unlinked ones, so the unlinked filter is reapplied before the state is saved.
        /// </summary>
        public void ApplyDisabledFilter()
        {
            this.IsDisabledFiltered = !this.IsDisabledFiltered;
            this.ShowOrHideDisabled();
            if (!this.IsDisabledFiltered)
                this.ShowOrHideUnlinked();

            this.UpdateInstanceFilterInfo();
        }

        /// <summary>
        /// Mirror of ApplyDisabledFilter: toggles the unlinked filter and reapplies the disabled
        /// filter when it is turned off, since showing everything would reveal disabled interfaces.
        /// </summary>
        public void ApplyUnlinkedFilter()
        {
            this.IsUnlinkedFiltered = !this.IsUnlinkedFiltered;
            this.ShowOrHideUnlinked();
            if (!this.IsUnlinkedFiltered)
                this.ShowOrHideDisabled();

            this.UpdateInstanceFilterInfo();
        }

        /// <summary>
        /// Saves both filter flags for this instance only when the frame is an asset workspace
        /// frame whose target is an AssetWorkSpace. The command goes through the frame owner's
        /// domain object service.
        /// </summary>
        private void UpdateInstanceFilterInfo()
        {
            var parentFrame = this.Frame.Content as AssetWorkSpaceFrameViewModel;

            if (parentFrame != null)
            {
                var ws = parentFrame.TargetModel as AssetWorkSpace;
                if (ws != null)
                {
                    var cmd = new ChangeLinkedinstanceFilterInfo
                    {
                        InstanceKey = this.ApplicationInstanceModel.Key,
                        WorkspaceKey = ws.Key,
                        IsDisabledFiltered = this.IsDisabledFiltered,
                        IsUnlinkedFiltered = this.IsUnlinkedFiltered
                    };

                    parentFrame.Owner.DomainObjectService.ExecuteCommand(cmd);
                }
            }
        }
        #endregion
    }
}
