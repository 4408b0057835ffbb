/*
 * Backs a graph editor that shows application instances as nodes and their interface links as
 * edges, either centred on one application instance or spread across an asset workspace. Loading
 * runs LoadDataContext, then LoadDataContextFinished, which calls LoadNodes and LoadEdges while
 * graph layout is paused. Explorer drags are judged by CanDrop and land through OnDrop,
 * ExternalRequest or OnDropAssetWorkspace; each requests a view lock through the domain object
 * service and creates node view models in the ProceedWith callback. The instances and edges
 * collections are shared by node creation, the LinksCollectionChanged handler and the removal
 * paths. Committed link changes gather in ModifiedInstances and are reported to the project
 * manager extension when the main node's frame closes.
 */
using System;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Threading;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.ComponentModel;

using JaldeMex.ProcessExpert.Application;
using JaldeMex.ProcessExpert.Application.Commands;
using JaldeMex.ProcessExpert.ApplicationWorkArea.Resources;
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Binder;
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Graph.Events;
using JaldeMex.ProcessExpert.CanvasFoundation.UI;
using JaldeMex.ProcessExpert.ClientEssentials.Commands;
using JaldeMex.ProcessExpert.ClientEssentials.CustomCollections;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.DragDrop;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Editor.ViewModels;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.Collections;
using JaldeMex.ProcessExpert.CommonDragDropServices;
using JaldeMex.ProcessExpert.CommonResources;
using JaldeMex.ProcessExpert.Core.Commands;
using JaldeMex.ProcessExpert.Core.DataObjects;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Utilities;
using JaldeMex.ProcessExpert.Utilities.MVVM;
using JaldeMex.ProcessExpert.InstantiationWorkArea.InstanceBrowser;
using ExplorerInstanceViewModel = JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.InstanceViewModel;
using FolderViewModel = JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.FolderViewModel;
using Folder = JaldeMex.ProcessExpert.Instantiation.Folder;
using Point = System.Windows.Point;
using CommonHelper = JaldeMex.ProcessExpert.InstantiationWorkArea.Helper.CommonHelper;
using GraphEditor = JaldeMex.ProcessExpert.CanvasFoundation;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor
{
    public class FrameViewModel : BaseEditorViewModel, IContextualHelpProvider, IDropHandler, IDropTarget
    {
        /// <summary>
        /// Backs EdgeCreateCommand; the constructor binds it to CreateEdge, with
        /// CanExecuteEdgeCreate as the predicate.
        /// </summary>
        private RelayCommand<CreateEdgeEventArgs> edgeCreateCommand;
        /// <summary>
        /// The centre node. CreateInstanceViewModel sets it only when called with centerNode true.
        /// ChangeNodePosition, OnFrameClosing and LoadDataContext read it.
        /// </summary>
        private InstanceViewModel mainNode;
        private string mainNodeInstanceIdentifier;
        private string domainIdentifier;
        private string domainIdentifierToolTip;
        /// <summary>
        /// Mirrors the target ApplicationInstance's IsValid; OnModelPropertyChanged keeps it in
        /// step.
        /// </summary>
        private bool isValid;
        private bool statusBarVisible;
        private bool isIconBarVisible;
        /// <summary>
        /// Backs AllowInstanceDrop. The constructor sets it to true and LoadDataContext overwrites
        /// it with EditMode.
        /// </summary>
        private bool allowDrop;
        private List<IContextMenuCommand> graphCommands;
        /// <summary>
        /// Set only by the ApplicationInstance constructor, so it is null in asset workspace mode.
        /// OnFrameClosing falls back to Owner when it is null.
        /// </summary>
        private IViewFrame parentFrame;
        private ICommand inputCommand;
        /// <summary>
        /// Backs OpenedFromContainer despite its name.
        /// </summary>
        private bool openedFromCabinet;
        /// <summary>
        /// Drops are accepted only while this is true. RemoveOrphanNode runs only while it is
        /// false.
        /// </summary>
        private bool editMode;
        /// <summary>
        /// The constructor binds this to OnDropAssetWorkspace in both editor modes, because the
        /// ApplicationInstance constructor chains to the asset workspace one.
        /// </summary>
        private RelayCommand<DropGraphEventArgs> externalRequestCommand;

        /// <summary>
        /// Nodes that share an interface link with the centre node trigger a confirmation prompt;
        /// with no such links the removal goes ahead without asking. Once the RemoveLinkedInstance
        /// command succeeds, ChangeNodePosition sends a position update, and its callback then
        /// removes each node from the editor.
        /// </summary>
        public virtual void RemoveInstances(IList<InstanceViewModel> instanceViewModels)
        {
            // LinkKeys must exist before AddRange fills it.
            RemoveLinkArgs removeLinkArgs = new RemoveLinkArgs
            {
                LinkKeys = new List<long>()
            };

            List<Instance> linkedinstances;
            // Besides returning the matched link keys, this fills linkedinstances with the
            // destination instance of each matched link.
            removeLinkArgs.LinkKeys.AddRange(GetRemovedInterfaceLinks(instanceViewModels, out linkedinstances));

            // Defaults to true so that nodes with no link to the centre node are removed without a
            // prompt.
            var deleteConfirmed = true;
            if (removeLinkArgs.LinkKeys.Count > 0)
            {
                // Any answer other than Yes cancels the whole removal, including nodes in the
                // selection that have no links.
                deleteConfirmed = ShowMessageBox(instanceViewModels) == MessageBoxResult.Yes;
                if (deleteConfirmed)
                {
                    // Flags a committed change so that OnFrameClosing reports ModifiedInstances.
                    // Distinct stops an instance reached through several removed nodes from being
                    // added twice in this call.
                    IsInstanceChangeCommitted = true;
                    ModifiedInstances.AddRange(linkedinstances.Distinct());
                }
            }

            if (deleteConfirmed)
            {
                // The command is sent even when LinkKeys is empty; it always carries TargetModel
                // as its target.
                RemoveLinkedInstance removeCommand = new RemoveLinkedInstance { Arguments = removeLinkArgs, Target = TargetModel };
                ServiceInvocation removeLink = Owner.DomainObjectService.ExecuteCommand(removeCommand);
                removeLink.ProceedWith(res =>
                {
                    // If the command fails, the editor keeps every node.
                    if (res.IsSuccess)
                    {
                        // The position update goes first, and RemoveNode runs only inside its
                        // completion callback.
                        ChangeNodePosition(instanceViewModels, () =>
                        {
                            foreach (var editorInstance in instanceViewModels)
                            {
                                RemoveNode(editorInstance);
                            }
                        });
                    }
                });
            }
        }

        /// <summary>
        /// A centre-node link is collected when its key also appears in the removed node's own
        /// links. If two removed nodes share a link, its key appears once for each of them.
        /// Example: centre links with keys 10, 11 and 12, and a removed node with keys 11 and 30,
        /// give the list [11], plus link 11's destination instance.
        /// </summary>
        protected virtual List<long> GetRemovedInterfaceLinks(IList<InstanceViewModel> instanceViewModels,
                                                              out List<Instance> linkedinstanceViewModels)
        {
            linkedinstanceViewModels = new List<Instance>();
            List<long> interfaceLinkKeys = new List<long>();

            // IsCenterNode comes from the centerNode argument of CreateInstanceViewModel. When no
            // node carries it, both outputs stay empty and RemoveInstances skips the prompt.
            InstanceViewModel systemInstance = Instances.FirstOrDefault(x => x.IsCenterNode);
            if (systemInstance != null)
            {
                foreach (var editorInstance in instanceViewModels)
                {
                    // A per-iteration local captured by the Where lambda below.
                    var editor = editorInstance;
                    var isLinkFound = false;
                    List<Instance> linkedinstances = new List<Instance>();
                    foreach (InterfaceLink interfaceLink in systemInstance.ApplicationInstanceModel.InterfaceLinks.Where(
                        link => editor.ApplicationInstanceModel.InterfaceLinks.Any(x => x.Key == link.Key)))
                    {
                        interfaceLinkKeys.Add(interfaceLink.Key);
                        isLinkFound = true;
                        linkedinstances.Add(interfaceLink.DestinationInstance);
                    }
                    // isLinkFound is true exactly when linkedinstances received at least one entry
                    // for this node.
                    if (isLinkFound)
                    {
                        linkedinstanceViewModels.AddRange(linkedinstances);
                    }
                }
            }
            return interfaceLinkKeys;
        }

        /// <summary>
        /// After the base handling, only an "IsValid" change on an ApplicationInstance target is
        /// copied to the view model. For an asset workspace target, IsValid keeps its last value.
        /// </summary>
        protected override void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnModelPropertyChanged(sender, e);
            if (e.PropertyName == "IsValid")
            {
                var applicationInstance = TargetModel as ApplicationInstance;
                if (applicationInstance != null)
                {
                    IsValid = applicationInstance.IsValid;
                }
            }
        }

        /// <summary>
        /// Returns true when the folder tree holds an instance that the frame's FrameViewModel is
        /// not yet showing, comparing models with Contains. A folder that has at least one instance
        /// is judged by its own instances alone; its child folders are searched recursively only
        /// when it has none. frame.Content must be a FrameViewModel for the cast to succeed.
        /// </summary>
        public static bool HasValidInstancesToShow(IViewFrame frame, Folder folder)
        {
            // This is a deferred query, so each Contains call below walks the frame's Instances
            // again.
            IEnumerable<object> frameInstances =
                    ((FrameViewModel)frame.Content).Instances.Select(instance => instance.Model);
            if (folder.Instances.Count > 0)
            {
                return folder.Instances.Any(instance => !frameInstances.Contains(instance));
            }
            else
            {
                return folder.Folders.Any(childFolder => HasValidInstancesToShow(frame, childFolder));
            }
        }

        private void RestoreZoomCommandHandler(RoutedEventArgs e)
        {
            // 1.0 is an unscaled zoom; the shown area keeps its current position otherwise.
            GraphBinder.BaseGraph.Zoom = 1.0;
        }

        /// <summary>
        /// The explicit cast throws InvalidCastException if BaseGraph is not the editor graph type.
        /// </summary>
        private void FitToContentCommandHandler(RoutedEventArgs e)
        {
            ((GraphEditor.UI.YBaseGraphEditor)GraphBinder.BaseGraph).FitGraphToViewPort(55);
        }

        /// <summary>
        /// LoadDataContext assigns an InputBindingCommand here. The setter raises a change only
        /// when a different reference is assigned.
        /// </summary>
        [RaisePropertyChanged]
        public ICommand InputCommand
        {
            get
            {
                return inputCommand;
            }
            set
            {
                if (inputCommand != value)
                {
                    inputCommand = value;
                    RaiseViewModelPropertyChanged("InputCommand");
                }
            }
        }

        /// <summary>
        /// Drag-drop entry point for a single node. Only the first dragged item counts, and it must
        /// be an explorer instance whose model is an ApplicationInstance; any other drop returns
        /// silently. A pending orphan node on the target graph is cleared first. The node is then
        /// added at the origin once the view lock command reaches its callback.
        /// </summary>
        public void OnDrop(DragDropInformation dragDropInformation)
        {
            var data = dragDropInformation.Data;
            // This is a direct cast, so a non-null object of another type throws rather than
            // returning.
            var draggedItemsContext = (DraggedItemsContext)data.GetData(typeof(DraggedItemsContext));
            if (draggedItemsContext == null)
                return;

            var instanceViewModel = draggedItemsContext.Items.FirstOrDefault() as ExplorerInstanceViewModel;
            if (instanceViewModel == null)
                return;
            ApplicationInstance instance = null;
            instance = instanceViewModel.Model as ApplicationInstance;
            if (instance == null)
                return;
            LinkEditor.Views.BaseLinkEditorGraph baseLinkEditor =
                    dragDropInformation.DropTarget as LinkEditor.Views.BaseLinkEditorGraph;
            // Removes the orphan node from both the graph and the graph's node list before the new
            // node arrives.
            if (baseLinkEditor != null && baseLinkEditor.OrphanNode != null)
            {
                baseLinkEditor.DeleteOrphanNode(baseLinkEditor.OrphanNode);
                baseLinkEditor.NodeListOnEditor.Remove(baseLinkEditor.OrphanNode);
            }
            var lazyItemViewModel = (ILazyItemViewModel)data.GetData(typeof(ILazyItemViewModel));
            // Requests a view lock for the one dropped instance, tagged with the purpose text
            // shown.
            var commandAcquire = new AcquireViewLockOnFrame
            {
                EntitiesInfo =
                            new List<TransientEntityInfo>
                            {
                                new TransientEntityInfo
                                {
                                    Entity = instance, Identifier = instance.Identifier
                                    
                                }
                            },
                Purpose = "editing links"
            };

            ServiceInvocation commandAcquireViewLock = Owner.DomainObjectService.ExecuteCommand(commandAcquire);
            commandAcquireViewLock.ProceedWith(res =>
            {
                DropInstance(instance);
            }
            );  
           
        }

        /// <summary>
        /// new Point() is (0,0), so the node starts at the origin as a non-centre node. No links
        /// are drawn here.
        /// </summary>
        private void DropInstance(ApplicationInstance instance)
        {
            CreateInstanceViewModel(false, instance, new Point());
        }

        /// <summary>
        /// Counts distinct instance keys among the dragged items, whether dragged directly or found
        /// recursively in dragged folders. A root folder anywhere in the selection rejects the drag
        /// with the information "Root". One to twenty instances are accepted, but only from the
        /// ApplicationExplorer in EditMode, with this view model as drop handler and the link
        /// editor graph as drop target. Example: a folder holding 15 instances plus 6 other
        /// instances gives 21 and is rejected as excess.
        /// </summary>
        private DragStatus CanDropInAssetWorkspace(DragDropInformation dragDropInformation)
        {
            DragStatus dragStatus = new DragStatus();
            DraggedItemsContext lazyItemDraggedItemsContext = null;
            IDataObject data = dragDropInformation.Data;
            // With no DraggedItemsContext, the newly constructed DragStatus is returned unchanged,
            // and its DragDropValid is still copied to IsDragAllowedInAssetWorkspace.
            if (data != null)
                lazyItemDraggedItemsContext = data.GetData(typeof(DraggedItemsContext)) as DraggedItemsContext;
            if (lazyItemDraggedItemsContext != null)
            {
                var lstInstance = new List<long>();
                int count = 0;
                bool rootFolder = false;
                foreach (var item in lazyItemDraggedItemsContext.Items)
                {
                    var instanceViewmodel = item as ExplorerInstanceViewModel;
                    if (instanceViewmodel != null)
                    {
                        // The key list makes an instance count once even if it is dragged directly
                        // and also sits inside a dragged folder, whichever comes first.
                        if (!lstInstance.Contains(((Instance)instanceViewmodel.Model).Key))
                        {
                            count = count + 1;
                            lstInstance.Add(((Instance)instanceViewmodel.Model).Key);
                        }
                    }
                    else
                    {
                        var folderViewmodel = item as FolderViewModel;
                        if (folderViewmodel != null)
                        {
                            // A folder whose model has no parent is a root folder. Finding one
                            // stops the scan at once and rejects the whole drag.
                            if (((Folder)folderViewmodel.Model).Parent == null)
                            {
                                rootFolder = true;
                                break;
                            }
                            var folder = folderViewmodel.Model as Folder;
                            if (folder != null)
                            {
                                CountInstancesInFolder(folder, ref count, ref lstInstance);
                            }
                        }
                    }
                }
                if (rootFolder)
                {
                    dragStatus.DragDropValid = false;
                    dragStatus.DropPosition = DragDropPosition.After;
                    dragStatus.Effects = DragDropEffects.None;
                    dragStatus.ShowInformation = true;
                    dragStatus.Information = "Root";
                }
                else if (count <= 20 && count > 0)
                {
                    if (lazyItemDraggedItemsContext.UiContext == "ApplicationExplorer" && EditMode)
                    {
                        // The drag is valid only over the link editor graph with this instance as
                        // handler, and Effects follows that result.
                        dragStatus.DragDropValid = dragDropInformation.DropHandler == this &&
                                                   dragDropInformation.DropTarget is
                                                       LinkEditor.Views.BaseLinkEditorGraph;
                        dragStatus.Effects = dragStatus.DragDropValid ? DragDropEffects.Move : DragDropEffects.None;
                        dragStatus.DropPosition = DragDropPosition.After;
                        dragStatus.ShowInformation = true;
                    }
                    else
                    {
                        dragStatus.DragDropValid = false;
                        dragStatus.DropPosition = DragDropPosition.After;
                        dragStatus.Effects = DragDropEffects.None;
                        dragStatus.ShowInformation = true;
                        dragStatus.Information =
                            string.Format(
                                CultureInfo.CurrentCulture,
                                ApplicationTextResources.DropError);
                    }
                }
                else
                {
                    dragStatus.DragDropValid = false;
                    dragStatus.DropPosition = DragDropPosition.After;
                    dragStatus.Effects = DragDropEffects.None;
                    dragStatus.ShowInformation = true;
                    // The message depends on the count: zero means nothing droppable was found,
                    // and any other count here is above twenty.
                    dragStatus.Information =
                        string.Format(
                            CultureInfo.CurrentCulture,
                            count == 0
                                ? ApplicationTextResources.DropError
                                : ApplicationTextResources.DropErrorExcessInstances);
                }
            }
            // Cached for OnDropAssetWorkspace, which processes the drop only while this is true.
            // CanDrop must therefore run before the drop.
            IsDragAllowedInAssetWorkspace = dragStatus.DragDropValid;
            return dragStatus;
        }

        /// <summary>
        /// Walks depth first, adding each key not yet in lstInstance and incrementing count for it.
        /// Example: folder A holds keys 1 and 2, and its child B holds 2 and 3; starting from 0 and
        /// an empty list, count ends at 3 and the list at [1,2,3]. Each lookup scans the list, so
        /// cost grows quadratically with the number of instances.
        /// </summary>
        public static void CountInstancesInFolder(Folder folder, ref int count, ref List<Int64> lstInstance)
        {
            foreach (Instance folderInstance in folder.Instances)
            {
                if (lstInstance.All(i => i != folderInstance.Key))
                {
                    count = count + 1;
                    lstInstance.Add(folderInstance.Key);
                }
            }
            foreach (Folder childFolder in folder.Folders)
            {
                CountInstancesInFolder(childFolder, ref count, ref lstInstance);
            }
        }

        /// <summary>
        /// Walks the folder tree depth first. Each ApplicationInstance that is neither on the drop
        /// handler's canvas nor already in the map gets the next grid point and a lock request
        /// entry. Other instance types are skipped. oldValue carries the last point between calls,
        /// so the grid continues across folders and directly dragged items. CalculateDropPoint
        /// shares static counters, so two such walks must not interleave.
        /// </summary>
        public static void ProcessFolders(Folder folder, ref Dictionary<ApplicationInstance, Point> instancePositionMap,
                                          ref List<TransientEntityInfo> lstTransEntityInfo, ref DragDropInformation dragDropInformation,
                                          ref Point oldValue, ref Point originalDropPoint)
        {
            foreach (Instance childInstance in folder.Instances)
            {
                var instance = childInstance as ApplicationInstance;
                if (instance != null)
                {
                    if (!IsInstanceAlreadyAvailable(dragDropInformation, instance))
                    {
                        if (!instancePositionMap.ContainsKey(instance))
                        {
                            // oldValue takes the new point before it is stored, so the next
                            // instance continues from it.
                            oldValue = CalculateDropPoint(originalDropPoint, oldValue);
                            instancePositionMap.Add(instance, oldValue);
                            lstTransEntityInfo.Add(new TransientEntityInfo { Entity = instance, Identifier = instance.Identifier });
                        }
                    }
                }
            }
            foreach (Folder childFolder in folder.Folders)
            {
                ProcessFolders(childFolder, ref instancePositionMap, ref lstTransEntityInfo, ref dragDropInformation,
                               ref oldValue, ref originalDropPoint);
            }
        }

        /// <summary>
        /// In asset workspace mode the whole decision comes from CanDropInAssetWorkspace. Otherwise
        /// only the first dragged item is judged: it must be an explorer instance from the
        /// ApplicationExplorer, it must not already be a node of the drop handler, and EditMode
        /// must be on. When there is no context, or the first item is not an explorer instance, an
        /// unset DragStatus is returned.
        /// </summary>
        public DragStatus CanDrop(DragDropInformation dragDropInformation)
        {
            DraggedItemsContext draggedItemsContext = null;
            var dragStatus = new DragStatus();
            if (TargetModel is AssetWorkSpace)
            {
                dragStatus = CanDropInAssetWorkspace(dragDropInformation);
            }
            else
            {
                var data = dragDropInformation.Data;
                if (data != null)
                    draggedItemsContext = data.GetData(typeof(DraggedItemsContext)) as DraggedItemsContext;
                if (draggedItemsContext == null)
                    return dragStatus;

                var instanceViewModel = draggedItemsContext.Items.FirstOrDefault() as ExplorerInstanceViewModel;
                if (instanceViewModel == null)
                    return dragStatus;
                ApplicationInstance instance = null;
                instance = instanceViewModel.Model as ApplicationInstance;
                bool alreadyDropped = false;
                // The duplicate check runs against the drop handler's Instances and compares keys.
                foreach (InstanceViewModel viewmodel in ((FrameViewModel)dragDropInformation.DropHandler).Instances)
                {
                    if (instance != null && ((ApplicationInstance)viewmodel.Model).Key == instance.Key)
                    {
                        alreadyDropped = true;
                        break;
                    }
                }
                // A null instance is refused here; the loop above skips the key comparison for it.
                if (instance != null && draggedItemsContext.UiContext == "ApplicationExplorer" && alreadyDropped == false && EditMode)
                {
                    // The same handler-and-target rule as in asset workspace mode; Effects is Move
                    // only when it holds.
                    dragStatus.DragDropValid = dragDropInformation.DropHandler == this && dragDropInformation.DropTarget is LinkEditor.Views.BaseLinkEditorGraph;
                    dragStatus.Effects = dragStatus.DragDropValid ? DragDropEffects.Move : DragDropEffects.None;
                    dragStatus.DropPosition = DragDropPosition.After;
                    // On acceptance, the drag feedback shows the dragged instance's template
                    // identifier.
                    dragStatus.Information = instance.Template.Identifier;
                    dragStatus.ShowInformation = true;
                }
                else
                {
                    dragStatus.DragDropValid = false;
                    dragStatus.DropPosition = DragDropPosition.After;
                    dragStatus.Effects = DragDropEffects.None;
                    dragStatus.ShowInformation = true;
                    dragStatus.Information =
                        string.Format(
                            CultureInfo.CurrentCulture,
                            ApplicationTextResources.DropError);
                }
            }

            return dragStatus;
        }

        /// <summary>
        /// Asks the domain object service for the commands registered under the link editor graph
        /// trigger. The result replaces GraphCommands, which always raises a change notification.
        /// LoadDataContext calls this during loading.
        /// </summary>
        internal void UpdateToolbar()
        {
            var commands = Owner.DomainObjectService.GetCommandTriggersCommands(
                null, this, null, CommandTriggers.GraphCommandsOnApplicationLinkEditor, true).ToList();
            GraphCommands = commands;
        }

        /// <summary>
        /// Resolves a help topic by trying, in order: a node control's template with its version;
        /// the overview control or an expander named YRadarExpander, which give the radar view
        /// topic; the element's DataContext instance or lazy item template; a parent instance when
        /// the source is the link editor graph; and path or canvas hits, which give the target's
        /// template. The editor-level topic is the fallback. The target-template branches return
        /// null when TargetModel is not an ApplicationInstance.
        /// </summary>
        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            LinkNodeControl linkNodeControl = item.OriginalSource as LinkNodeControl;
            if (linkNodeControl != null)
            {
                InstanceViewModel viewModel = linkNodeControl.Content as InstanceViewModel;
                if (viewModel != null)
                {
                    return new HelpContext(viewModel.ApplicationInstanceModel.Template.Identifier,
                        isTemplate: true, version: viewModel.ApplicationInstanceModel.Template.Version.ToString());
                }
            }

            var contextualHelpTargetFrameworkElement = item.OriginalSource as FrameworkElement;
            var radarView = contextualHelpTargetFrameworkElement.FindVisualAncestorOfType<yWorks.Controls.GraphOverviewControl>();
            var editLockWarning = contextualHelpTargetFrameworkElement.FindVisualAncestorOfTypeByName<System.Windows.Controls.Expander>("YRadarExpander");
            // Inside the overview panel this topic wins even when an instance is under the
            // pointer.
            if (radarView != null || editLockWarning != null)
            {
                return new HelpContext("GT.RadarView");
            }

            if (contextualHelpTargetFrameworkElement != null)
            {
                InstanceViewModel viewModel = contextualHelpTargetFrameworkElement.DataContext as InstanceViewModel;
                if (viewModel != null)
                {
                    return new HelpContext(viewModel.ApplicationInstanceModel.Template.Identifier,
                        isTemplate: true, version: viewModel.ApplicationInstanceModel.Template.Version.ToString());
                }
                else
                {
                    LazyInstanceViewModel lazyViewModel = contextualHelpTargetFrameworkElement.DataContext as LazyInstanceViewModel;
                    if (lazyViewModel != null)
                    {
                        ItemViewModel itemViewModel = lazyViewModel.ViewModel as ItemViewModel;
                        if (itemViewModel != null)
                        {
                            return new HelpContext(itemViewModel.TemplateIdentifier, isTemplate: true, version: itemViewModel.TemplateVersion);
                        }
                    }
                }
                if (item.Source is LinkEditor.Views.BaseLinkEditorGraph)
                {
                    InstanceViewModel parentViewModel = ContextualHelpService.GetVisualParentOfType<InstanceViewModel>(
                        contextualHelpTargetFrameworkElement);
                    if (parentViewModel != null)
                    {
                        return new HelpContext(parentViewModel.ApplicationInstanceModel.Template.Identifier,
                            isTemplate: true, version: parentViewModel.ApplicationInstanceModel.Template.Version.ToString());
                    }
                }
                // && binds tighter than ||, so this reads as (a Path whose source is not a vector
                // button) or (a Canvas while invoked as Help).
                if (item.OriginalSource is Path && !(item.Source is JaldeMex.ProcessExpert.Controls.UCVectorButton) || item.OriginalSource is System.Windows.Controls.Canvas
                    && invokeContext == ContextualHelpInvokeContext.Help)
                {
                    ApplicationInstance instance = TargetModel as ApplicationInstance;
                    if (instance == null)
                    {
                        return null;
                    }
                    return new HelpContext(instance.Template.Identifier, isTemplate: true, version: instance.Template.Version.ToString());
                }
                else if (TargetModel is AssetWorkSpace)
                {
                    // Fixed topic keys: one for the asset workspace editor and one for the link
                    // editor.
                    return new HelpContext("AE.AssetWorkspaceEditor");
                }
                else
                {
                    return new HelpContext("AE.LinkEditor");
                }
            }
            else
            {
                // Reached when the original source is not a FrameworkElement.
                ApplicationInstance instance = TargetModel as ApplicationInstance;
                if (instance == null)
                {
                    return null;
                }
                return new HelpContext(instance.Template.Identifier, isTemplate: true, version: instance.Template.Version.ToString());
            }
        }

        /// <summary>
        /// Returns true unconditionally, so every help request reaches GetHelpContext.
        /// </summary>
        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return true;
        }

        /// <summary>
        /// The constructor sets this to a new LinkBinder. Several methods cast its BaseGraph to the
        /// editor graph types.
        /// </summary>
        public JaldeMex.ProcessExpert.CanvasFoundation.Core.Binder.IYGraphBinder GraphBinder { get; set; }

        /// <summary>
        /// Raises a change only when a different node is assigned.
        /// </summary>
        [RaisePropertyChanged]
        public InstanceViewModel MainNode
        {
            get
            {
                return mainNode;
            }

            set
            {
                if (mainNode != value)
                {
                    mainNode = value;
                    RaiseViewModelPropertyChanged("MainNode");
                }
            }
        }

        /// <summary>
        /// Written by CanDropInAssetWorkspace and read by OnDropAssetWorkspace.
        /// </summary>
        private bool IsDragAllowedInAssetWorkspace { get; set; }

        [RaisePropertyChanged]
        public string MainNodeIdentifier
        {
            get
            {
                return mainNodeInstanceIdentifier;
            }

            private set
            {
                if (mainNodeInstanceIdentifier != value)
                {
                    mainNodeInstanceIdentifier = value;
                    RaiseViewModelPropertyChanged("MainNodeIdentifier");
                }
            }
        }

        /// <summary>
        /// The constructor sets this to an empty string; derived editors set it through the
        /// protected setter.
        /// </summary>
        [RaisePropertyChanged]
        public string DomainIdentifier
        {
            get
            {
                return domainIdentifier;
            }

            protected set
            {
                if (domainIdentifier != value)
                {
                    domainIdentifier = value;
                    RaiseViewModelPropertyChanged("DomainIdentifier");
                }
            }
        }

        /// <summary>
        /// UpdateTitleBarToolTip writes this and copies it to Owner.TitleToolTip.
        /// </summary>
        [RaisePropertyChanged]
        public string DomainIdentifierToolTip
        {
            get
            {
                return domainIdentifierToolTip;
            }

            protected set
            {
                if (domainIdentifierToolTip != value)
                {
                    domainIdentifierToolTip = value;
                    RaiseViewModelPropertyChanged("DomainIdentifierToolTip");
                }
            }
        }

        /// <summary>
        /// Changed only through OnModelPropertyChanged or derived classes.
        /// </summary>
        [RaisePropertyChanged]
        public bool IsValid
        {
            get
            {

                return isValid;
            }

            protected set
            {

                if (isValid != value)
                {
                    isValid = value;
                    RaiseViewModelPropertyChanged("IsValid");
                }
            }
        }

        /// <summary>
        /// The constructor hides it; derived editors can show it through the protected setter.
        /// </summary>
        [RaisePropertyChanged]
        public bool IsStatusBarVisible
        {
            get
            {
                return statusBarVisible;
            }
            protected set
            {
                if (statusBarVisible != value)
                {
                    statusBarVisible = value;
                    RaiseViewModelPropertyChanged("IsStatusBarVisible");
                }
            }
        }

        /// <summary>
        /// The constructor hides it, like the status bar.
        /// </summary>
        [RaisePropertyChanged]
        public bool IsIconBarVisible
        {
            get
            {
                return isIconBarVisible;
            }
            protected set
            {
                if (isIconBarVisible != value)
                {
                    isIconBarVisible = value;
                    RaiseViewModelPropertyChanged("IsIconBarVisible");
                }
            }
        }

        /// <summary>
        /// Gets/Sets the list of graph commands to be displayed.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly",
          Justification = "OK")]
        public List<IContextMenuCommand> GraphCommands
        {
            get
            {
                return graphCommands;
            }
            // Raises a change on every assignment, even of the same list.
            set
            {
                graphCommands = value;
                RaiseViewModelPropertyChanged("GraphCommands");
            }
        }

        /// <summary>
        /// Each read returns a new RelayCommand, so bindings receive a fresh instance every time.
        /// </summary>
        public RelayCommand PrintCommand
        {
            get
            {
                return new RelayCommand(Print);
            }
        }

        /// <summary>
        /// Prints the current viewport at the current zoom, shrinking it if needed to fit a page.
        /// </summary>
        public void Print()
        {
            yWorks.Controls.CanvasPrintDocument document = new yWorks.Controls.CanvasPrintDocument(GraphBinder.BaseGraph);
            document.ScaleDownToFitPage = true;
            document.PrintRectangle = GraphBinder.BaseGraph.Viewport;
            document.Scale = GraphBinder.BaseGraph.Zoom;
            document.Print(true, false);
        }

        public RelayCommand NavigateCommand
        {
            get
            {
                return new RelayCommand(NavigateToContainer);
            }
        }

        /// <summary>
        /// Uses the first host extension that implements IProjectManagerExtension, passing the
        /// three stored keys and the owner chain. When no such extension exists, nothing happens.
        /// </summary>
        public void NavigateToContainer()
        {
            var projectManagerExtension = ClientContext.Instance.Host.AppExtension.GetExtensions(null).FirstOrDefault(
                ext => ext is IProjectManagerExtension) as IProjectManagerExtension;

            if (projectManagerExtension != null)
            {
                projectManagerExtension.NavigateToContainer(this.ContainerKey, this.ProjectKey, this.FacetKey,
                                                            this.Owner, this.Owner.Owner.Owner);
            }
        }

        /// <summary>
        /// This class only ever sets it to true: in confirmed removals, successful link creation
        /// and OnLinkModified. OnFrameClosing reports changes only while it is true.
        /// </summary>
        public bool IsInstanceChangeCommitted { get; protected set; }

        /// <summary>
        /// Builds context menu commands only when more than one node or edge view model is
        /// selected; zero or one selection gives null. Nodes are collected before edges, and the
        /// first item supplies the model and view model for the request. Example: two selected
        /// nodes and one edge give a count of 3 and use the first node.
        /// </summary>
        public IEnumerable<System.Windows.Input.ICommand> Commands
        {
            get
            {
                LinkBinder linkGraphBinder = GraphBinder as LinkBinder;
                var selectedNodeViewModel =
                    from item in linkGraphBinder.BaseGraph.Selection.SelectedNodes
                    select item.Tag as IViewModel;

                // OfType drops selections whose Tag is not an IViewModel.
                var selectedViewModel = selectedNodeViewModel.OfType<IViewModel>().ToList();

                selectedViewModel.AddRange((from item in linkGraphBinder.BaseGraph.Selection.SelectedEdges
                                            select item.Tag as IViewModel).OfType<IViewModel>().ToList());

                if (selectedViewModel.Count > 1)
                {
                    var lastViewModel = selectedViewModel.First();

                    return Owner.DomainObjectService.GetContextMenuCommandsForSelection(lastViewModel.Model,
                                                                                  lastViewModel,
                                                                        ObservableViewModelBase.SelectedModelToViewModelMap(
                                                                                                        selectedViewModel));
                }
                return null;
            }
        }

        #region Zoom Command

        /// <summary>
        /// Assigned in the constructor with RestoreZoomCommandHandler.
        /// </summary>
        private RelayCommand<RoutedEventArgs> restoreZoomCommand;

        [RaisePropertyChanged]
        public RelayCommand<RoutedEventArgs> RestoreZoomCommand
        {
            get { return restoreZoomCommand; }
            set
            {
                if (restoreZoomCommand != value)
                {
                    restoreZoomCommand = value;
                    RaiseViewModelPropertyChanged("RestoreZoomCommand");
                }
            }
        }

        #endregion

        #region FitContent Command

        /// <summary>
        /// Assigned in the constructor with FitToContentCommandHandler.
        /// </summary>
        private RelayCommand<RoutedEventArgs> fitToContentCommand;

        [RaisePropertyChanged]
        public RelayCommand<RoutedEventArgs> FitToContentCommand
        {
            get { return fitToContentCommand; }
            set
            {
                if (fitToContentCommand != value)
                {
                    fitToContentCommand = value;
                    RaiseViewModelPropertyChanged("FitToContentCommand");
                }
            }
        }

        #endregion

        /// <summary>
        /// Gets the target model
        /// </summary>
        public BaseEntity TargetModel { get; set; }

        /// <summary>
        /// Raises a change only when the value actually changes.
        /// </summary>
        [RaisePropertyChanged]
        public bool OpenedFromContainer
        {
            get
            {
                return openedFromCabinet;
            }
            set
            {
                if (openedFromCabinet != value)
                {
                    openedFromCabinet = value;
                    RaiseViewModelPropertyChanged("OpenedFromContainer");
                }
            }
        }

        /// <summary>
        /// These three keys identify where NavigateToContainer leads.
        /// </summary>
        public long ContainerKey { get; set; }
        public long ProjectKey { get; set; }
        public long FacetKey { get; set; }

        /// <summary>
        /// Holds the canvas edges, including placeholder edges added by CreateEdge. Links holds
        /// only EdgeViewModel items and is updated alongside it by most edge paths.
        /// </summary>
        protected ObservableCollection<BaseEdgeViewModel> edges = new ObservableCollection<BaseEdgeViewModel>();
        /// <summary>
        /// Suspendable, so that a bulk drop adds many nodes under one notification batch.
        /// </summary>
        protected SuspendableObservableCollection<InstanceViewModel> instances =
           new SuspendableObservableCollection<InstanceViewModel>();

        /// <summary>
        /// Instances whose links changed. It may hold duplicates; OnFrameClosing reduces them to
        /// distinct keys.
        /// </summary>
        protected List<Instance> ModifiedInstances = new List<Instance>();
        #region Constructors

        /// <summary>
        /// Starts in edit mode with instance drops allowed and both bars hidden. It creates the
        /// LinkBinder and all commands, and binds ExternalRequestCommand to OnDropAssetWorkspace.
        /// </summary>
        public FrameViewModel(AssetWorkSpace assetWorkspace)
        {
            IsStatusBarVisible = false;
            TargetModel = assetWorkspace;
            EditMode = true;
            IsIconBarVisible = false;
            GraphBinder = new LinkBinder();
            AllowInstanceDrop = true;
            // CanExecuteEdgeCreate always allows creation.
            this.edgeCreateCommand = new RelayCommand<CreateEdgeEventArgs>(
              new Action<CreateEdgeEventArgs>(CreateEdge),
              new Predicate<CreateEdgeEventArgs>(CanExecuteEdgeCreate));
            ExternalRequestCommand = new RelayCommand<DropGraphEventArgs>(OnDropAssetWorkspace);
            RestoreZoomCommand = new RelayCommand<RoutedEventArgs>(RestoreZoomCommandHandler);
            FitToContentCommand = new RelayCommand<RoutedEventArgs>(FitToContentCommandHandler);
            DomainIdentifier = string.Empty;
        }

        /// <summary>
        /// The link editor of an application instance, opened from the parent frame.
        /// </summary>
        public FrameViewModel(ApplicationInstance instance, IViewFrame parentFrame)
            : this((AssetWorkSpace)null)
        {
            // Replaces the null target set by the chained constructor. All other settings,
            // including EditMode true, come from that constructor.
            TargetModel = instance;
            this.parentFrame = parentFrame;
        }

        /// <summary>
        /// LoadDataContext attaches this to the closing event of the main node's frame.
        /// </summary>
        private void OnFrameClosing(object sender, CancellableEventArgs e)
        {
            var updatedNodes = new List<InstanceViewModel>();
            updatedNodes.Add(MainNode);
            foreach (var edge in Edges)
            {
                InstanceViewModel viewmodel = edge.SourceInterface.ParentInstanceViewModel;
                if (!edge.SourceInterface.ParentInstanceViewModel.Equals(MainNode) && !(updatedNodes.Contains(viewmodel)))
                {

                    updatedNodes.Add(viewmodel);
                }
                viewmodel = edge.DestinationInterface.ParentInstanceViewModel;
                if (!edge.DestinationInterface.ParentInstanceViewModel.Equals(MainNode) && !(updatedNodes.Contains(viewmodel)))
                {
                    updatedNodes.Add(viewmodel);
                }
            }
            // Both conditions are required: a committed change whose instances all have a
            // UsageCount of zero reports nothing.
            if (ModifiedInstances.Any(i => ((ApplicationInstance)i).UsageCount.Value > 0) && IsInstanceChangeCommitted)
            {
                var projectManagerExtension = ClientContext.Instance.Host.AppExtension.GetExtensions(null).FirstOrDefault(
                           ext => ext is IProjectManagerExtension) as IProjectManagerExtension;


                // Distinct keys of the changed instances, plus whether any of them is now invalid.
                var instances = ModifiedInstances.Distinct().Select(item => item.Key).ToList();
                var applicationHealthChanged = ModifiedInstances.Any(item => !item.IsValid);

                var openEditorFrames = ApplicationUtilities.GetModifiedOpenEditorsForSystem(Owner.System);
                var openStudioFrames = new List<long>();

                // Other frames editing an instance contribute that instance's key, with the
                // closing frame excluded. Asset workspace frames contribute the keys of all their
                // application instances.
                openStudioFrames = openEditorFrames.Where(f => f != sender && f.Content.FrameContentRoot is Instance).Select(
                                                   f => ((Instance)f.Content.FrameContentRoot).Key).ToList();
                var AssetKeyFrames = openEditorFrames
                                .Where(f => f.Content.FrameContentRoot is AssetWorkSpace)
                                .SelectMany(f => ((AssetWorkSpace)f.Content.FrameContentRoot).ApplicationInstances.Select(i => i.Key));
                openStudioFrames.AddRange(AssetKeyFrames);

                // Without a project manager extension, the report is dropped.
                if (projectManagerExtension == null)
                    return;

                // For an asset workspace, where parentFrame is null, Owner is passed instead.
                projectManagerExtension.HandleInstanceChanges(instances, openStudioFrames, parentFrame ?? Owner, null, applicationHealthChanged);
            }
        }

        /// <summary>
        /// Sends ChangeLinkedInstancePosition with IsRemoveOperation set, giving the centre node's
        /// key and the keys of the nodes being removed; no positions are filled in. The callback
        /// runs in ProceedWith whatever the result. MainNode must be set, and its frame's service
        /// is used rather than Owner's.
        /// </summary>
        protected virtual void ChangeNodePosition(IList<InstanceViewModel> editorInstances, Action callback)
        {
            List<LinkedInstanceData> lstInstance =
                editorInstances.Select(instance => new LinkedInstanceData { Key = instance.ApplicationInstanceModel.Key })
                .ToList();

            var commandChangePosition = new ChangeLinkedInstancePosition
            {
                InstanceKey = MainNode.ApplicationInstanceModel.Key,
                InstanceList = lstInstance,
                IsRemoveOperation = true
            };

            ServiceInvocation commandChangePositionInvocation =
                MainNode.Frame.DomainObjectService.ExecuteCommand(commandChangePosition);
            commandChangePositionInvocation.ProceedWith(result =>
            {
                if (callback != null)
                    callback();
            });
        }
        #endregion Constructors

        #region Methods

        /// <summary>
        /// Places a node at the drop point instead of the origin, and reads DragDropInformation
        /// from the WPF drag event data. The same first-item, ApplicationInstance, duplicate-key,
        /// ApplicationExplorer and EditMode rules as CanDrop apply. DragDropService.Clean runs
        /// whether or not the drop is accepted, once the instance checks pass.
        /// </summary>
        public void ExternalRequest(DropGraphEventArgs e)
        {
            var dragDropInformation = e.DragEventArgs.Data.GetData(typeof(DragDropInformation)) as DragDropInformation;
            if (dragDropInformation == null || dragDropInformation.Data == null)
                return;
            var draggedItemsContext =
                (DraggedItemsContext)dragDropInformation.Data.GetData(typeof(DraggedItemsContext));
            if (draggedItemsContext == null)
                return;

            var instanceViewModel = draggedItemsContext.Items.FirstOrDefault() as ExplorerInstanceViewModel;
            if (instanceViewModel == null)
                return;
            ApplicationInstance instance = instanceViewModel.Model as ApplicationInstance;
            if (instance == null)
                return;
            bool alreadyDropped = false;
            foreach (InstanceViewModel viewModel in ((FrameViewModel)dragDropInformation.DropHandler).Instances)
            {
                if (((ApplicationInstance)viewModel.Model).Key == instance.Key)
                {
                    alreadyDropped = true;
                    break;
                }
            }
            if (draggedItemsContext.UiContext == "ApplicationExplorer" && alreadyDropped == false && EditMode)
            {
                LinkEditor.Views.BaseLinkEditorGraph baseLinkEditor =
                    dragDropInformation.DropTarget as LinkEditor.Views.BaseLinkEditorGraph;
                if (baseLinkEditor != null && baseLinkEditor.OrphanNode != null)
                {
                    baseLinkEditor.DeleteOrphanNode(baseLinkEditor.OrphanNode);
                    baseLinkEditor.NodeListOnEditor.Remove(baseLinkEditor.OrphanNode);
                }
                // A known position takes precedence. Otherwise DropGraphPosition is used, for
                // example a drop at (300,120) places the node there.
                Point dropPoint = e.DropGraphKnowPosition.HasValue
                  ? e.DropGraphKnowPosition.Value
                  : e.DropGraphPosition;

                var commandAcquire = new AcquireViewLockOnFrame
                {
                    EntitiesInfo =
                        new List<TransientEntityInfo>
                            {
                                new TransientEntityInfo
                                    {Entity = instance, Identifier = instance.Identifier}
                            },
                    Purpose = "editing links"
                };

                ServiceInvocation commandAcquireViewLock = Owner.DomainObjectService.ExecuteCommand(commandAcquire);
                commandAcquireViewLock.ProceedWith(res =>
                    {
                        // CreateInstanceViewModel already stores dropPoint as GraphicalPosition;
                        // the node's own UpdateGraphicalPosition also receives it.
                        var node = CreateInstanceViewModel(false, instance, dropPoint);
                        node.UpdateGraphicalPosition(dropPoint);
                        if (TargetModel is AssetWorkSpace)
                        {
                            var applicationInstanceModel = node.Model as ApplicationInstance;
                            // Each existing link accepted by CanCreateLink is drawn now. The
                            // subscription afterwards routes later additions and removals through
                            // LinksCollectionChanged.
                            foreach (InterfaceLink link in applicationInstanceModel.InterfaceLinks)
                            {
                                if (CanCreateLink(link))
                                {
                                    CreateLink(link);
                                }
                            }
                            ((ApplicationInstance)applicationInstanceModel).InterfaceLinks.CollectionChanged += LinksCollectionChanged;
                        }
                    });
            }
            DragDropService.Clean();
        }

        /// <summary>
        /// Handles the bulk drop for an asset workspace. The frame is made non-closable and busy,
        /// and each branch ends in ResetAfterDrag, directly or through OnInvocationCompleted. The
        /// drop proceeds only if CanDrop last set IsDragAllowedInAssetWorkspace. Instances dragged
        /// directly or inside folders are mapped to grid points, skipping those already shown. One
        /// lock request covers all of them, and nodes and links are added in its callback.
        /// </summary>
        public void OnDropAssetWorkspace(DropGraphEventArgs e)
        {
            Owner.IsClosable = false;
            if (!IsBusy)
            {
                IsBusy = true;
            }
            LinkEditor.Views.BaseLinkEditorGraph baseLinkEditor = (GraphBinder.BaseGraph as LinkEditor.Views.BaseLinkEditorGraph);
            var dragDropInformation = e.DragEventArgs.Data.GetData(typeof(DragDropInformation)) as DragDropInformation;

            if (dragDropInformation != null && dragDropInformation.Data != null
                && IsDragAllowedInAssetWorkspace)
            {
                var lazyItemDraggedItemsContext =
                    (DraggedItemsContext)dragDropInformation.Data.GetData(typeof(DraggedItemsContext));
                if (lazyItemDraggedItemsContext != null)
                {
                    var instancePositionMap = new Dictionary<ApplicationInstance, Point>();
                    // A NaN start point tells CalculateDropPoint to begin a new grid at
                    // originalDropPoint and reset its counters.
                    Point oldValue = new Point(double.NaN, double.NaN);
                    var lstTransEntityInfo = new List<TransientEntityInfo>();
                    // Without a known drop position, the grid starts at (0,0).
                    Point originalDropPoint = !e.DropGraphKnowPosition.HasValue ? new Point(0, 0) :
                        new Point(e.DropGraphKnowPosition.Value.X, e.DropGraphKnowPosition.Value.Y);
                    // Outside the ApplicationExplorer or edit mode, the map stays empty. The lock
                    // command and its callback still run, with nothing to add.
                    if (lazyItemDraggedItemsContext.UiContext == "ApplicationExplorer" && EditMode)
                    {
                        foreach (var item in lazyItemDraggedItemsContext.Items)
                        {
                            var instanceViewmodel = item as ExplorerInstanceViewModel;
                            if (instanceViewmodel != null)
                            {
                                ApplicationInstance instance = instanceViewmodel.Model as ApplicationInstance;

                                if (instance != null)
                                {
                                    if (!IsInstanceAlreadyAvailable(dragDropInformation, instance))
                                    {
                                        if (!instancePositionMap.ContainsKey(instance))
                                        {
                                            oldValue = CalculateDropPoint(originalDropPoint, oldValue);
                                            instancePositionMap.Add(instance, oldValue);
                                            lstTransEntityInfo.Add(new TransientEntityInfo
                                            {
                                                Entity = instance,
                                                Identifier = instance.Identifier
                                            });
                                        }
                                    }
                                }
                            }
                            else
                            {
                                var folderViewmodel = item as FolderViewModel;
                                if (folderViewmodel != null)
                                {
                                    var folder = folderViewmodel.Model as Folder;
                                    if (folder != null)
                                    {
                                        ProcessFolders(folder, ref instancePositionMap, ref lstTransEntityInfo,
                                                       ref dragDropInformation, ref oldValue, ref originalDropPoint);
                                    }
                                }
                            }
                        }
                    }

                    var commandAcquire = new AcquireViewLockOnFrame
                    {
                        EntitiesInfo = lstTransEntityInfo,
                        Purpose = "editing links"
                    };
                    ServiceInvocation commandAcquireViewLock = Owner.DomainObjectService.ExecuteCommand(commandAcquire);
                    commandAcquireViewLock.ProceedWith(res =>
                    {
                        // Layout stays paused while nodes and edges are added, and LayoutLoaded
                        // then ResumeLayout run after the last link.
                        baseLinkEditor.GraphProcessManager.PauseLayout();
                        // Creates all nodes in one suspended batch at the mapped points.
                        var addedNodes = CreateInstanceViewModel(instancePositionMap);
                        // Sends the mapped positions to the workspace model.
                        UpdateGraphicalPosition(instancePositionMap);
                        foreach (InstanceViewModel viewModel in addedNodes)
                        {
                            var applicationInstanceModel = viewModel.Model as ApplicationInstance;

                            if (applicationInstanceModel != null)
                            {
                                foreach (InterfaceLink link in applicationInstanceModel.InterfaceLinks)
                                {
                                    if (CanCreateLink(link))
                                    {
                                        CreateLink(link);
                                    }
                                }
                                ((ApplicationInstance)applicationInstanceModel).InterfaceLinks.CollectionChanged += LinksCollectionChanged;
                            }
                        }
                        baseLinkEditor.GraphProcessManager.LayoutLoaded();
                        baseLinkEditor.GraphProcessManager.ResumeLayout();
                    });

                    // Restores closability and the busy flag after the lock invocation completes.
                    commandAcquireViewLock.OnInvocationCompleted(() =>
                        {
                            ResetAfterDrag();
                        });
                }
                else
                {
                    ResetAfterDrag();
                }
                // Runs only when the drag information passed the checks above.
                DragDropService.Clean();
            }
            else
            {
                ResetAfterDrag();
            }
        }

        /// <summary>
        /// Undoes the closability and busy state that OnDropAssetWorkspace sets at its start.
        /// </summary>
        private void ResetAfterDrag()
        {
            Owner.IsClosable = true;
            IsBusy = false;
        }

        /// <summary>
        /// Static, so every FrameViewModel shares the grid position of the drop in progress.
        /// </summary>
        static int _columnCount;
        static int _rowCount;


        /// <summary>
        /// Lays out a multi-instance drop as a grid of 440-unit columns and 200-unit rows; a NaN
        /// oldValue starts a new drop, returns the drop point itself and resets the shared row and
        /// column counters, so each drop must begin with oldValue at NaN.
        /// </summary>
        private static Point CalculateDropPoint(Point originalPoint, Point oldValue)
        {
            Point returnValue;
            if (double.IsNaN(oldValue.X))
            {
                returnValue = originalPoint;
                _columnCount = 1;
                _rowCount = 1;
            }
            else
            {
                // Each row holds five points. Example with origin O: calls one to five return O,
                // O+440, O+880, O+1320 and O+1760 in X. The sixth call wraps to Y+200 and returns
                // X O+220, so even rows are offset 220 to the right. The eleventh call wraps again
                // and returns X O at Y+400.
                if (_columnCount == 5)
                {
                    _rowCount++;
                    _columnCount = 0;
                    oldValue = Point.Add(oldValue, new Vector(0, 200));
                    // The X set here is one column step before the first cell of the new row,
                    // because 440 is added below.
                    if ((_rowCount % 2) == 0)
                    {
                        oldValue.X = originalPoint.X - 220;
                    }
                    else
                    {
                        oldValue.X = originalPoint.X - 440;
                    }
                }
                returnValue = Point.Add(oldValue, new Vector(440, 0));
                _columnCount = _columnCount + 1;
            }
            return returnValue;
        }

        /// <summary>
        /// Compares keys against the drop handler's instances field, which need not be this
        /// instance's.
        /// </summary>
        private static bool IsInstanceAlreadyAvailable(DragDropInformation dragDropInformation,
                                                       ApplicationInstance instance)
        {
            bool isInstanceAlreadyAvailable = false;
            foreach (InstanceViewModel instanceViewmodel in ((FrameViewModel)dragDropInformation.DropHandler).instances)
            {
                if (((ApplicationInstance)instanceViewmodel.Model).Key == instance.Key)
                {
                    isInstanceAlreadyAvailable = true;
                    break;
                }
            }
            return isInstanceAlreadyAvailable;
        }


        /// <summary>
        /// On Drop Method Instance Position is Updated
        /// </summary>
        public void UpdateGraphicalPosition(Dictionary<ApplicationInstance, Point> dict)
        {
            // Only an asset workspace target sends a position command; for a link editor target
            // the list is built and nothing is sent.
            AssetWorkSpace assetWorkSpace = TargetModel as AssetWorkSpace;

            List<LinkedInstanceData> instanceList = new List<LinkedInstanceData>();
            foreach (var pair in dict)
            {
                instanceList.Add(new LinkedInstanceData() { Key = pair.Key.Key, Position = new Templatization.Position() { X = pair.Value.X, Y = pair.Value.Y } });
            }
            if (assetWorkSpace != null)
            {
                var commandChangePosition = new ChangeAssetWorkSpaceInstacePosition
                {
                    AssetKey = assetWorkSpace.Key,
                    InstanceList = instanceList
                };

                Owner.DomainObjectService.ExecuteCommand(commandChangePosition);

            }

        }

        /// <summary>
        /// Virtual method that determines if the selected instance can be added to the LE
        /// </summary>
        protected virtual bool CanCreateLink(InterfaceLink interfaceLink)
        {
            // Accepts every link by default. AddNodeInCanvas, ExternalRequest and
            // OnDropAssetWorkspace consult this before drawing a link.
            return true;
        }

        /// <summary>
        /// Passes the sender to the binder with no second argument and its flag off.
        /// </summary>
        public override void BringIntoView(object sender)
        {
            GraphBinder.BringIntoView(sender, null, false);
        }

        /// <summary>
        /// Adds host extensions registered for the Templatization or Instantiation stage with
        /// GraphicDesign content to the base extensions.
        /// </summary>
        public override IEnumerable<IClientExtension> Extensions()
        {
            var extenstions = new List<IClientExtension>();
            extenstions.AddRange(base.Extensions());

            var customExtensions = ClientContext.Instance.Host.AppExtension.GetExtensions(
                   (e) => ((e.Stage == "Templatization" || e.Stage == "Instantiation")
                           && e.FrameContentType == typeof(ClientEssentials.UIFramework.Design.GraphicDesign))
               );
            extenstions.AddRange(customExtensions);

            return extenstions;
        }

        /// <summary>
        /// The constructor sets this to true. Drops are checked against it, LoadDataContext copies
        /// it into AllowInstanceDrop, and removed links drop orphan nodes only while it is false.
        /// </summary>
        [RaisePropertyChanged]
        public bool EditMode
        {
            get
            {
                return editMode;
            }
            set
            {
                if (editMode != value)
                {
                    editMode = value;
                    RaiseViewModelPropertyChanged("EditMode");
                }
            }
        }

        /// <summary>
        /// The setter raises a change on every assignment, without comparing values.
        /// </summary>
        public RelayCommand<CreateEdgeEventArgs> EdgeCreateCommand
        {
            get
            {
                return edgeCreateCommand;
            }
            set
            {
                this.edgeCreateCommand = value;
                RaiseViewModelPropertyChanged(() => this.EdgeCreateCommand);
            }
        }

        /// <summary>
        /// Raises a change only when a different command is assigned.
        /// </summary>
        [RaisePropertyChanged]
        public RelayCommand<DropGraphEventArgs> ExternalRequestCommand
        {
            get
            {
                return externalRequestCommand;
            }
            set
            {
                if (externalRequestCommand != value)
                {
                    externalRequestCommand = value;
                    RaiseViewModelPropertyChanged("ExternalRequestCommand");
                }
            }
        }

        /// <summary>
        /// Each read returns a new command that runs InvalidInstanceInvoke.
        /// </summary>
        public RelayCommand InvalidDialogPopup
        {
            get
            {
                return new RelayCommand(InvalidInstanceInvoke);
            }
        }

        /// <summary>
        /// Gets or sets the collection of Links
        /// </summary>
        public ObservableCollection<BaseEdgeViewModel> Edges
        {
            get
            {
                return this.edges;
            }

            private set
            {
                this.edges = value;
                RaiseViewModelPropertyChanged(() => this.Edges);
            }
        }

        /// <summary>
        /// Gets or sets the collection of Instances
        /// </summary> 
        public SuspendableObservableCollection<InstanceViewModel> Instances
        {
            get
            {
                return this.instances;
            }

            private set
            {
                this.instances = value;
                RaiseViewModelPropertyChanged(() => this.Instances);
            }
        }

        /// <summary>
        /// Raises a change only when the value actually changes.
        /// </summary>
        public bool AllowInstanceDrop
        {
            get
            {
                return allowDrop;
            }
            set
            {
                if (allowDrop != value)
                {
                    allowDrop = value;
                    RaiseViewModelPropertyChanged(() => this.AllowInstanceDrop);
                }
            }
        }

        /// <summary>
        /// Holds only EdgeViewModel items. CreateLink, both edge reload methods and
        /// RemoveNodeFromCanvas update it together with edges.
        /// </summary>
        public ObservableCollection<EdgeViewModel> Links { get; protected set; }

        #region IFrameContent
        /// <summary>
        /// The order matters. The root and the system frame entity are set first, then nodes load
        /// through LoadDataContextFinished, then input, toolbar and title are set up. The closing
        /// handler is attached last because LoadNodes is what sets MainNode.
        /// </summary>
        public override void LoadDataContext()
        {
            SetFrameContentRoot(TargetModel);
            SetFrameEntity(CommonHelper.FindSystem(Owner));

            // Drops are possible only in edit mode, whatever the constructor set.
            AllowInstanceDrop = EditMode;

            // Need to call this method to inform the framework that we are done loading everything at this point.
            this.LoadDataContextFinished();

            // Built for Owner with this view model as its context.
            InputCommand = new InputBindingCommand(Owner, null, this);
            UpdateToolbar();

            UpdateTitleBarText();

            if (MainNode != null)
            {
                // If no centre node was created, OnFrameClosing is not attached and no change
                // report follows.
                MainNode.Frame.Closing += this.OnFrameClosing;
            }
        }

        /// <summary>
        /// LinksLoaded is false while nodes and edges load with layout paused. For an
        /// ApplicationInstance target, the rest is deferred to ContextIdle priority: the centre
        /// node is brought into view if it has a stored position and is selected, frames may close
        /// again, and LinksLoaded becomes true. Reload calls this method again.
        /// </summary>
        protected override void LoadDataContextFinished()
        {
            base.LoadDataContextFinished();
            var linkEditor = GraphBinder.BaseGraph as LinkEditor.Views.BaseLinkEditorGraph;
            linkEditor.LinksLoaded = false;

            linkEditor.GraphProcessManager.PauseLayout();
            LoadNodes();
            LoadEdges();
            linkEditor.GraphProcessManager.ResumeLayout();
            if (TargetModel != null && TargetModel is ApplicationInstance)
            {
                // ContextIdle runs after pending layout and render work, so the centre node is on
                // the graph by the time it is selected.
                GraphBinder.BaseGraph.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() =>
                {
                    if (GetNodePosition(TargetModel) != null)
                    {
                        GraphBinder.BringIntoView(MainNode, null, true);
                    }

                    GraphBinder.SelectBlock(MainNode);

                    // UI close frame is enabled once loading is finished.
                    CloseFrameHandler.EnableFrames(Owner, true, true);
                    linkEditor.LinksLoaded = true;
                }));
            }
        }

        /// <summary>
        /// The centre node is created first, at its stored position or the origin. For each link,
        /// the end whose UId differs from the target's becomes a node unless a node with that exact
        /// model already exists. Example: links T to A, B to T and T to A again produce nodes T, A
        /// and B.
        /// </summary>
        protected virtual void LoadNodes()
        {
            LinkedInstancePosition position = GetNodePosition(TargetModel);
            CreateInstanceViewModel(true, (Instance)TargetModel, position != null ? new Point(position.Position.X, position.Position.Y) : new Point(0, 0));

            foreach (ApplicationInstance targetInstanceModel in
                    ((Instance)TargetModel).InterfaceLinks.Select(
                           interfaceLink =>
                           interfaceLink.SourceInstance.UId.Id != TargetModel.UId.Id
                                   ? interfaceLink.SourceInstance as ApplicationInstance
                                   : interfaceLink.DestinationInstance as ApplicationInstance))
            {
                // Reference identity decides duplicates, not keys.
                if (instances.All(i => (!(ReferenceEquals(i.ApplicationInstanceModel, targetInstanceModel)))))
                {
                    LinkedInstancePosition targetInstancePosition = GetNodePosition(TargetModel, targetInstanceModel.Key);
                    CreateInstanceViewModel(false, (Instance)targetInstanceModel, targetInstancePosition != null ? new Point(targetInstancePosition.Position.X, targetInstancePosition.Position.Y) : new Point(0, 0));
                }
            }
        }

        /// <summary>
        /// A key of 0 means the instance's own key. Returns null when no position record matches.
        /// </summary>
        protected LinkedInstancePosition GetNodePosition(BaseEntity applicationInstance, long key = 0)
        {
            ApplicationInstance appInstance = (ApplicationInstance)applicationInstance;
            key = ((key == 0) ? appInstance.Key : key);
            return appInstance.NodeInstancesPositions.FirstOrDefault(x => x.InstanceKey == key);
        }

        /// <summary>
        /// Looks up a stored position record by key: in NodeInstancesPositions for a link editor,
        /// or InstancesPostionData for a workspace. That record and the centre flag go to the view
        /// model factory, and GraphicalPosition is then set to the given point. A centre view model
        /// becomes MainNode. The node is added and subscribed to deletion only once, and the graph
        /// regains focus.
        /// </summary>
        protected InstanceViewModel CreateInstanceViewModel(bool centerNode, Instance instance, Point position)
        {
            LinkedInstancePosition graphPosition = null;

            var linkTargetModel = TargetModel as ApplicationInstance;

            if (linkTargetModel != null)
            {
                graphPosition = linkTargetModel.NodeInstancesPositions.FirstOrDefault(x => x.InstanceKey == instance.Key);
            }
            else
            {
                var workspaceTargetModel = TargetModel as AssetWorkSpace;
                if (workspaceTargetModel != null)
                {
                    graphPosition = workspaceTargetModel.InstancesPostionData.FirstOrDefault(x => x.InstanceKey == instance.Key);
                }
            }

            var viewModel = ViewModelFactory.CreateViewModel(instance, Owner, null,
                                                             new InstanceViewModelExtraInfo
                                                             {
                                                                 IsCenterNode = centerNode,
                                                                 Position = graphPosition
                                                             }) as InstanceViewModel;

            if (viewModel != null)
            {
                viewModel.GraphicalPosition = position;

                if (centerNode)
                {
                    MainNode = viewModel;
                }

            }

            // Guards against adding the same view model twice when an instance is dropped or
            // linked again.
            if (!instances.Contains(viewModel))
            {
                Instances.Add(viewModel);
                viewModel.OnInstanceDeleted += RemoveInstanceViewModel;
            }
            GraphBinder.BaseGraph.Focus();
            return viewModel;
        }

        /// <summary>
        /// The batch version used by bulk drops. Notifications stay suspended for the whole loop.
        /// The returned list holds every view model the factory produced, even one already in
        /// Instances, so callers draw its links again.
        /// </summary>
        protected List<InstanceViewModel> CreateInstanceViewModel(Dictionary<ApplicationInstance, Point> dictInstancePoint)
        {
            LinkedInstancePosition graphPosition = null;
            var addedNodes = new List<InstanceViewModel>();
            this.Instances.SuspendNotification();
            foreach (var instanceData in dictInstancePoint)
            {
                var workspaceTargetModel = TargetModel as AssetWorkSpace;
                if (workspaceTargetModel != null)
                {
                    // Stays null when the target is not an asset workspace.
                    graphPosition = (workspaceTargetModel.InstancesPostionData.FirstOrDefault(x => x.InstanceKey == instanceData.Key.Key));
                }

                var viewModel = ViewModelFactory.CreateViewModel(instanceData.Key, Owner, null,
                                                                 new InstanceViewModelExtraInfo
                                                                 {
                                                                     IsCenterNode = false,
                                                                     Position = graphPosition
                                                                 }) as InstanceViewModel;

                if (viewModel != null)
                {
                    viewModel.GraphicalPosition = instanceData.Value;
                    if (!instances.Contains(viewModel))
                    {
                        Instances.Add(viewModel);
                        viewModel.OnInstanceDeleted += RemoveInstanceViewModel;
                    }
                    addedNodes.Add(viewModel);
                }

                GraphBinder.BaseGraph.Focus();
            }
            // Listeners get the whole batch only after this resume.
            this.Instances.ResumeNotification();
            return addedNodes;
        }

        /// <summary>
        /// Removes the instance or system view model from the editor
        /// </summary>
        /// <param name="sender">instance or system</param>
        /// <param name="e">Event args</param>
        internal void RemoveInstanceViewModel(object sender, EventArgs e)
        {
            // Handler for OnInstanceDeleted: the sender is the deleted model, matched to its node
            // by reference.
            InstanceViewModel selectedInstance = Instances.FirstOrDefault(instance => instance.Model == sender as ApplicationInstance);
            if (selectedInstance != null)
            {
                this.Instances.Remove(selectedInstance);
                ((Instance)((InstanceViewModel)selectedInstance).Model as ApplicationInstance).InterfaceLinks.CollectionChanged -= LinksCollectionChanged;
                // Disposed only after it has left Instances and the link handler is detached.
                selectedInstance.Dispose();
            }
        }

        /// <summary>
        /// Empty by default; derived editors draw their edges during loading.
        /// </summary>
        protected virtual void LoadEdges()
        {
        }

        /// <summary>
        /// Resolves both link ends to interface view models; in link editor mode this may create a
        /// missing node. An existing edge with the same link key and ends is reused. The edge is
        /// added to edges and Links only where absent. Nothing is drawn if either end is
        /// unresolved.
        /// </summary>
        protected virtual void CreateLink(InterfaceLink link)
        {
            InterfaceViewModel sourceInterface = GetInterfaceViewModel(link.SourceInterface);
            InterfaceViewModel destinationInterface = GetInterfaceViewModel(link.DestinationInterface);

            if (sourceInterface != null && destinationInterface != null)
            {
                EdgeViewModel edgeViewModel = null;
                var matchedEdge = GetEdgeViewModel(link, sourceInterface, destinationInterface);
                if (matchedEdge != null)
                {
                    edgeViewModel = matchedEdge;
                }
                else
                {
                    edgeViewModel = new EdgeViewModel(Owner, link, sourceInterface, destinationInterface);
                }

                if (!this.edges.Contains(edgeViewModel))
                {
                    this.edges.Add(edgeViewModel);
                }
                if (!this.Links.Contains(edgeViewModel))
                {
                    this.Links.Add(edgeViewModel);
                }
            }
        }

        /// <summary>
        /// Finds the node whose identifier and template identifier match the interface's instance.
        /// Its exposed interface is then chosen by comparing the interface model with ==.
        /// </summary>
        public InterfaceViewModel GetInterfaceViewModel(InstanceInterface instanceInterface)
        {
            if (instances == null)
            {
                return null;
            }
            InstanceViewModel instanceViewModel = Instances.FirstOrDefault(viewModel =>
            {
                ApplicationInstance instanceModel = viewModel.Model as ApplicationInstance;
                return (instanceModel != null
                    && ((viewModel.Identifier == instanceInterface.Instance.Identifier)
                    && (((ApplicationInstance)instanceModel).Template.Identifier ==
                    ((Instance)instanceInterface.Instance).Template.Identifier)));
            });

            if (instanceViewModel == null)
            {
                // In asset workspace mode, instances that are not on the canvas are not added, so
                // their links stay undrawn.
                if (!(TargetModel is ApplicationInstance))
                    return null;
                instanceViewModel = CreateInstanceViewModel(false, instanceInterface.Instance, new Point());
            }

            return instanceViewModel == null ? null : instanceViewModel.ExposedInterfaceViewModels.FirstOrDefault(
                                                                           interfaceViewModel => interfaceViewModel.InterfaceModel == instanceInterface);
        }

        /// <summary>
        /// A link editor opens the dialog for its target. A workspace uses the first selected node,
        /// and does nothing when no node is selected.
        /// </summary>
        private void InvalidInstanceInvoke()
        {
            if (TargetModel is ApplicationInstance)
            {
                InvalidInstanceDialog.OpenDialogWithData((Instance)TargetModel as ApplicationInstance, this.Owner);
            }
            else
            {
                InstanceViewModel instanceInSelected = instances.FirstOrDefault(x => x.IsSelected);
                if (instanceInSelected != null)
                {
                    InvalidInstanceDialog.OpenDialogWithData((Instance)instanceInSelected.ApplicationInstanceModel, this.Owner);
                }
            }

        }
        #endregion IFrameContent

        #region GraphUI

        /// <summary>
        /// Always allows edge creation.
        /// </summary>
        public bool CanExecuteEdgeCreate(CreateEdgeEventArgs e)
        {
            return true;
        }

        /// <summary>
        /// A placeholder edge from the graph is added to Edges first. For two interface ends, a
        /// link is requested through the LinkCreationOnEmptyInterface trigger against TargetModel.
        /// When either port is not a null interface, the result is read. On success the destination
        /// instance is recorded as modified, or the source instance when the source port identifier
        /// is "Ref".
        /// </summary>
        public void CreateEdge(CreateEdgeEventArgs e)
        {
            if (e.DummyContext != null)
            {
                this.Edges.Add(e.DummyContext as BaseEdgeViewModel);
            }

            InterfaceViewModel source = e.DataSource as InterfaceViewModel;
            InterfaceViewModel destination = e.DataTarget as InterfaceViewModel;

            if (source != null && destination != null)
            {
                Instance sourceInstance = source.InterfaceModel.Instance;
                Instance destInterface = destination.InterfaceModel.Instance;
                var createLinkArgs = new CreateLinkArgs
                {
                    SourceInstance = sourceInstance,
                    DestinationInstance = destInterface,
                    SourceInterface = source.InterfaceModel,
                    DestinationInterface = destination.InterfaceModel
                };
                ServiceInvocation createLink = Owner.DomainObjectService.TryExecuteCommandUsingTrigger(TargetModel, CommandTriggers.LinkCreationOnEmptyInterface, createLinkArgs);
                if (source.RightPort.IsNullInterface == false || destination.LeftPort.IsNullInterface == false)
                {
                    if (createLink.Result.IsSuccess)
                    {
                        this.IsInstanceChangeCommitted = true;
                        Instance updatedInstance = destination.InterfaceModel.Instance;
                        if (source.InterfaceModel.Port.Identifier == "Ref")
                            updatedInstance = source.InterfaceModel.Instance;
                        ModifiedInstances.Add(updatedInstance);
                    }
                }
            }
        }
        /// <summary>
        /// Keeps the link model and source and swaps in the new destination. The old edge is
        /// disposed and removed from both lists before the new one is added to both.
        /// </summary>
        public void ReloadEdgeOnMove(EdgeViewModel edgeViewModel,
                                            InterfaceViewModel destinationViewModel)
        {
            if (edgeViewModel != null)
            {
                InterfaceViewModel source = edgeViewModel.SourceInterface;
                InterfaceLink linkModel = edgeViewModel.LinkModel;
                edgeViewModel.Dispose();
                this.Links.Remove(edgeViewModel);
                this.Edges.Remove(edgeViewModel);
                var newEdge = new EdgeViewModel(this.Owner, linkModel, source, destinationViewModel);
                this.Links.Add(newEdge);
                this.Edges.Add(newEdge);
            }
        }

        /// <summary>
        /// Shows another instance in this editor: the nodes shown are taken off the canvas and the
        /// instance's own nodes and links are loaded around it.
        /// </summary>
        public void Reload(Instance instance)
        {
            // ToList copies the nodes first, because RemoveNodeFromCanvas changes Instances during
            // the loop.
            foreach (var instanceViewModel in this.Instances.ToList())
            {
                this.RemoveNodeFromCanvas(instanceViewModel);
            }

            // The target must change before LoadDataContextFinished, so that LoadNodes builds
            // around the new instance.
            this.TargetModel = instance;
            SetFrameContentRoot(instance);
            this.LoadDataContextFinished();
            UpdateTitleBarText();
        }

        /// <summary>
        /// Rebuilds the edge over the same link and ends. Removal and Dispose come before the new
        /// edge is added to both lists.
        /// </summary>
        public void ReloadEdgeOnUpdateBindingType(EdgeViewModel edgeViewModel)
        {
            InterfaceViewModel source = edgeViewModel.SourceInterface;
            InterfaceViewModel destination = edgeViewModel.DestinationInterface;
            InterfaceLink linkModel = edgeViewModel.LinkModel;
            this.Links.Remove(edgeViewModel);
            this.Edges?.Remove(edgeViewModel);
            edgeViewModel.Dispose();
            var newEdge = new EdgeViewModel(this.Owner, linkModel, source, destination);
            this.Links.Add(newEdge);
            this.Edges.Add(newEdge);
        }

        /// <summary>
        /// One node gives a prompt titled with its identifier and the delete action, with an icon
        /// from GraphicDesignConverter. Several nodes give a generic title with the LinkEditorIcon
        /// geometry. An empty list returns No without a prompt.
        /// </summary>
        protected virtual MessageBoxResult ShowMessageBox(IList<InstanceViewModel> instanceViewModels)
        {
            var result = MessageBoxResult.No;
            if (instanceViewModels.Count == 1)
            {
                InstanceViewModel instanceViewModel = instanceViewModels.First();
                string messageTitle = string.Format(CultureInfo.InvariantCulture, "{0}: {1}", instanceViewModel.Identifier, JaldeMex.ProcessExpert.CommonResources.Resources.TextResources.ActionDelete);
                result = ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(null, ApplicationTextResources.NodeRemovalMesssage, messageTitle,
                   new GraphicDesignConverter().Convert(instanceViewModel, null, null, null),
                   MessageBoxButton.YesNo, MessageBoxImage.Question);
            }
            else if (instanceViewModels.Count > 0)
            {
                string messageTitle = JaldeMex.ProcessExpert.CommonResources.Resources.TextResources.ActionDelete;
                Path icon = new Path()
                {
                    Data = (Geometry)FrameViewRegistrationService.GetResource(Owner.FrameId, "LinkEditorIcon")
                };

                result = ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(null, ApplicationTextResources.MultipleNodeRemovalMessage, messageTitle, icon,
                  MessageBoxButton.YesNo, MessageBoxImage.Question);
            }

            return result;
        }

        /// <summary>
        /// Acts only on nodes in Instances. It sends ReleaseViewFrameLock for the model through the
        /// node's frame and detaches both handlers. Edges touching the node stay in edges;
        /// RemoveNodeFromCanvas is the path that also drops edges.
        /// </summary>
        public virtual void RemoveNode(InstanceViewModel instanceViewModel)
        {
            if (instanceViewModel != null)
            {
                if (Instances.Contains(instanceViewModel))
                {
                    Instances.Remove(instanceViewModel);

                    instanceViewModel.Frame.DomainObjectService.ExecuteCommand(new ReleaseViewFrameLock { Target = instanceViewModel.Model });
                    instanceViewModel.OnInstanceDeleted -= RemoveInstanceViewModel;
                    (instanceViewModel.Model as ApplicationInstance).InterfaceLinks.CollectionChanged -= LinksCollectionChanged;
                }
            }
        }

        /// <summary>
        /// Refreshes the instance in the canvas.
        /// </summary>
        public void RefreshNodeInCanvas(InstanceViewModel instanceViewmodel)
        {
            // The position, model and filter flags are read before RemoveNodeFromCanvas runs.
            // AddNodeInCanvas then recreates the node, draws its links and resubscribes, and the
            // filters are applied again.
            if (instanceViewmodel != null)
            {
                if (Instances.Contains(instanceViewmodel))
                {
                    var position = instanceViewmodel.GraphicalPosition;
                    var model = instanceViewmodel.ApplicationInstanceModel;
                    var disabledFilterStatus = instanceViewmodel.IsDisabledFiltered;
                    var unlinkedFilterStatus = instanceViewmodel.IsUnlinkedFiltered;
                    this.RemoveNodeFromCanvas(instanceViewmodel);

                    this.AddNodeInCanvas(model, position).ApplyFiltersOnReload(disabledFilterStatus, unlinkedFilterStatus);
                }
            }
        }

        /// <summary>
        /// Creates a non-centre node and draws each link that CanCreateLink accepts. The node then
        /// listens for changes to its link collection.
        /// </summary>
        protected InstanceViewModel AddNodeInCanvas(ApplicationInstance instanceModel, Point graphicalPosition)
        {
            InstanceViewModel node = this.CreateInstanceViewModel(false, instanceModel, graphicalPosition);
            ApplicationInstance nodeInstance = (ApplicationInstance)node.Model;

            foreach (InterfaceLink link in instanceModel.InterfaceLinks)
            {
                if (this.CanCreateLink(link))
                {
                    this.CreateLink(link);
                }
            }

            ((ApplicationInstance)nodeInstance).InterfaceLinks.CollectionChanged += this.LinksCollectionChanged;
            return node;
        }

        /// <summary>
        /// Removes edges touching the node from Links and Edges and disposes them, then removes the
        /// node and detaches its handlers. The node itself is not disposed.
        /// </summary>
        protected void RemoveNodeFromCanvas(InstanceViewModel instanceViewmodel)
        {
            // ToList snapshots the matches, because the loop removes from edges.
            List<BaseEdgeViewModel> edgeViewModelToDelete = this.edges.Where(item => (item.SourceInterface.ParentInstanceViewModel == instanceViewmodel ||
                            item.DestinationInterface.ParentInstanceViewModel == instanceViewmodel)).ToList();

            foreach (BaseEdgeViewModel deleteEdge in edgeViewModelToDelete)
            {
                this.Links.Remove((EdgeViewModel)deleteEdge);
                this.Edges.Remove((BaseEdgeViewModel)deleteEdge);
                deleteEdge.Dispose();
            }

            this.Instances.Remove(instanceViewmodel);
            instanceViewmodel.OnInstanceDeleted -= this.RemoveInstanceViewModel;

            (instanceViewmodel.Model as ApplicationInstance).InterfaceLinks.CollectionChanged -= this.LinksCollectionChanged;
        }
        #endregion GraphUI

        #region Event Subscriptions

        /// <summary>
        /// Additions are handled before removals; an event carrying both NewItems and OldItems,
        /// such as a replace, processes only the additions. Added links reuse a matching edge in
        /// asset workspace mode and always get a new EdgeViewModel otherwise. An added edge enters
        /// edges only with both ends resolved. Removed links drop only from edges, not from Links.
        /// </summary>
        protected void LinksCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (InterfaceLink interfaceLink in e.NewItems)
                {
                    if (ViewModelFactory != null && interfaceLink != null)
                    {
                        // In link editor mode these lookups can create the missing node at the
                        // origin.
                        InterfaceViewModel sourceInterface = GetInterfaceViewModel(interfaceLink.SourceInterface);
                        InterfaceViewModel destInterface = GetInterfaceViewModel(interfaceLink.DestinationInterface);
                        EdgeViewModel edge = null;
                        if (this.TargetModel is AssetWorkSpace && sourceInterface != null && destInterface != null)
                        {
                            edge = GetEdgeViewModel(interfaceLink, sourceInterface, destInterface) ?? new EdgeViewModel(Owner, interfaceLink, sourceInterface, destInterface);
                        }
                        else
                        {
                            edge = new EdgeViewModel(Owner, interfaceLink, sourceInterface, destInterface);
                        }
                        if (this.edges != null && !edges.Contains(edge) && edge.SourceInterface != null && edge.DestinationInterface != null)
                        {
                            this.edges.Add(edge);
                        }
                    }
                }
            }

            else if (e.OldItems != null)
            {
                foreach (InterfaceLink interfaceLink in e.OldItems)
                {
                    InterfaceViewModel sourceInterface = GetInterfaceViewModel(interfaceLink.SourceInterface);
                    InterfaceViewModel destInterface = GetInterfaceViewModel(interfaceLink.DestinationInterface);
                    EdgeViewModel edge = sourceInterface != null && destInterface != null ? GetEdgeViewModel(interfaceLink, sourceInterface, destInterface) : null;
                    if (edge != null)
                    {
                        // In view mode within a link editor, the node at the far end may leave
                        // too.
                        if (!this.EditMode && TargetModel is ApplicationInstance)
                        {
                            RemoveOrphanNode(edge);
                        }
                        this.edges.Remove(edge);
                    }
                }
            }
        }

        /// <summary>
        /// Scans edges linearly and matches on link key plus both ends with Equals. Items that are
        /// not EdgeViewModel are skipped. Returns null when nothing matches.
        /// </summary>
        protected EdgeViewModel GetEdgeViewModel(InterfaceLink link, InterfaceViewModel sourceInterface,
                                               InterfaceViewModel destinationInterface)
        {
            if (edges == null)
                return null;
            foreach (BaseEdgeViewModel baseEdge in edges)
            {
                var edgeViewModel = baseEdge as EdgeViewModel;
                if (edgeViewModel != null)
                {
                    if (edgeViewModel.LinkModel.Key.Equals(link.Key) &&
                                            edgeViewModel.SourceInterface.Equals(sourceInterface)
                                            && edgeViewModel.DestinationInterface.Equals(destinationInterface))
                        return edgeViewModel;
                }
            }

            return null;
        }

        /// <summary>
        /// The centre side is the parent. The child node is removed only when none of the parent's
        /// current links still reaches it. Example: if the centre is linked twice to A and one link
        /// goes, A stays.
        /// </summary>
        private void RemoveOrphanNode(EdgeViewModel edgeViewModel)
        {
            InstanceViewModel parentViewModel, childViewModel;
            if (edgeViewModel.SourceInterface.ParentInstanceViewModel.IsCenterNode)
            {
                parentViewModel = edgeViewModel.SourceInterface.ParentInstanceViewModel;
                childViewModel = edgeViewModel.DestinationInterface.ParentInstanceViewModel;
            }
            else
            {
                parentViewModel = edgeViewModel.DestinationInterface.ParentInstanceViewModel;
                childViewModel = edgeViewModel.SourceInterface.ParentInstanceViewModel;
            }
            // For each of the parent's links, takes whichever end is not the parent.
            if (parentViewModel.ApplicationInstanceModel.InterfaceLinks.Select(
                link => link.SourceInstance == parentViewModel.ApplicationInstanceModel ? link.DestinationInstance :
                        link.SourceInstance).All(destinationInstance => destinationInstance != childViewModel.ApplicationInstanceModel))
            {
                this.Instances.Remove(childViewModel);
            }
        }

        /// <summary>
        /// Builds "{EntityIdentifier}{path from its first backslash} ({template}) {- description}".
        /// Example: a path "Plant\Line1\Pump" contributes "\Line1\Pump". A null description formats
        /// as empty text.
        /// </summary>
        protected void UpdateTitleBarToolTip(ApplicationInstance instanceModel)
        {
            string description = instanceModel.Description;
            var descriptionHyphen = string.Format(CultureInfo.CurrentUICulture, "{0} {1}", "-",
                                                  instanceModel.Description);
            string instancePath = ApplicationUtilities.GetFullPathSeparatedByBackslash(instanceModel);
            DomainIdentifierToolTip = string.Format(CultureInfo.CurrentUICulture, "{0}{1} ({2}) {3}",
                                                         EntityIdentifier,
                                                         instancePath.Substring(instancePath.IndexOf("\\")),
                                                         instanceModel.Template.Identifier,
                                                         description == null ? description : descriptionHyphen);
            // The tooltip is still stored when Owner is null; only the title copy is skipped.
            if (Owner != null)
                Owner.TitleToolTip = DomainIdentifierToolTip;
        }

        #endregion

        /// <summary>
        /// Subscribe to position changed event
        /// </summary>
        public void HandleNewlyAddedNode(LinkedInstancePosition position)
        {
            // A position for an instance with no node here is ignored.
            InstanceViewModel targetViewModel = Instances.FirstOrDefault(x => x.ApplicationInstanceModel.Key == position.InstanceKey);
            if (targetViewModel != null)
            {
                targetViewModel.SubscribeToPositionChange(position);
            }
        }

        /// <summary>
        /// Lets outside link edits join the change report on close; duplicates are allowed and
        /// reduced there.
        /// </summary>
        public void OnLinkModified(List<Instance> instances)
        {
            this.IsInstanceChangeCommitted = true;
            ModifiedInstances.AddRange(instances);
        }
        #endregion Methods
    }
}
