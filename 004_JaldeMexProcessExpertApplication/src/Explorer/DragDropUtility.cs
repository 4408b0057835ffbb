/*
 * Handles drag and drop in an application explorer tree, with two entry points. GetDragStatus runs
 * while an item is dragged and decides from the source and target view models whether a drop is
 * allowed. SetValueOnDrop runs on drop: it pulls the dragged items out of the data object and
 * sends them down a chain. Template items become an instance-creation command. Folders and
 * instances are moved with a Move command inside one system, or with MoveAcrossSystem between
 * systems, after an assignment query that may ask the user to confirm. Replies come back through
 * invocation callbacks, which show a move summary and clear the shared busy indicator that each
 * operation sets first.
 */
namespace JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.Linq;
    using System.Windows;

    using CanvasFoundation.Helpers.Drag;
    using CanvasFoundation.Model;
    using ClientEssentials.UIFramework;
    using ClientEssentials.UIFramework.DragDrop;
    using ClientEssentials.UIFramework.Explorer.ViewModels;
    using ClientEssentials.UIFramework.Helpers;
    using CommonDragDropServices;
    using CommonResources.Resources;
    using Core.Commands;
    using Core.DataObjects;
    using Data;
    using Instantiation;
    using InstantiationWorkArea.EditInstance;
    using InstantiationWorkArea.Helper;
    using Branding;
    using CommonResources.StringExtensions;
    using Controls;
    using Application;
    using Application.Commands;
    using Application.FaultContracts;
    using Application.Queries;
    using Application.Transient;
    using FoundationEssentials.DataContracts;
    using FoundationEssentials.Queries;
    using ApplicationWorkArea.Explorer.Browser;
    using ApplicationWorkArea.Resources;
    using ClientEssentials.UIFramework.Extensions;
    using Templatization;
    using TextResources = JaldeMex.ProcessExpert.CommonResources.Resources.TextResources;
    using CommonHelper = JaldeMex.ProcessExpert.InstantiationWorkArea.Helper.CommonHelper;
    using IProjectManagerExtension = JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions.IProjectManagerExtension;
    using Node = JaldeMex.ProcessExpert.CanvasFoundation.Model.YNodeControlBase;

    /// <summary>
    /// Utility class for performing Drag Drop operations
    /// </summary>
    public static class DragDropUtility
    {
        /// <summary>
        /// Gets or sets a value indicating whether new instance was created
        /// </summary>
        public static bool IsNewInstanceCreated { get; set; }

        /// <summary>
        /// Method that checks the Hierachial Parent of a draggedFolder
        /// </summary>
        /// <param name="draggedFolder">dragged Folder</param>
        /// <param name="targetFolder">target Folder</param>
        public static bool IsHierarchicalParentSelected(JaldeMex.ProcessExpert.Instantiation.Folder draggedFolder, JaldeMex.ProcessExpert.Instantiation.Folder targetFolder)
        {
            // Walks upward from the target through its parents and answers whether the dragged
            // folder is the target or one of its ancestors. Dragging A onto A/B/C compares C, then
            // B, then A and returns true. A null target returns false.
            bool isHierarchicalParentSelected = false;
            if (targetFolder != null)
            {
               // The ApplicationRoot test stops the climb below the root, so the root itself is
               // never compared. A null Parent that is not the root recurses once and ends as
               // false through the null guard above.
               isHierarchicalParentSelected = ((draggedFolder == targetFolder) || (!(targetFolder.Parent is ApplicationRoot) && IsHierarchicalParentSelected(draggedFolder, targetFolder.Parent)));
            }
            
            return isHierarchicalParentSelected;
        }

        /// <summary>
        /// check if instance needs to be created when template is dropped in ExplorerPanel/Template Panel
        /// </summary>
        /// <param name="droppedTarget">dropped on target</param>
        /// <param name="droppedItems">items which are dragged</param>
        /// <param name="busyIndicator">busyindicator service</param>
        /// <param name="isCanvas">whether window drop is taking place</param>
        /// <returns>accepted or not</returns>
        public static bool CreateInstanceOnDrop(
            this IExplorerTreeItemViewModel droppedTarget, IList<object> droppedItems, IBusyIndicator busyIndicator, bool isCanvas)
        {
            // Only the first dropped item decides whether this is a template drop. Later items
            // that are not ILazyItemViewModel are dropped by OfType below. Returning false lets
            // ProcessDroppedList go on to try the move handlers.
            bool isDropAccepted = false;
            if (droppedItems[0] is ILazyItemViewModel)
            {
                // The busy flag is raised here and cleared only in the completion callback
                // registered below.
                busyIndicator.IsBusy = true;

                // Off the canvas the busy indicator must really be a
                // LazyApplicationFolderViewModel, because it is cast to that type to rename the
                // new instance.
                if (!isCanvas)
                {
                    ((LazyApplicationFolderViewModel)busyIndicator).RenameNewInstance();
                }

                // Instance creation is requested as one batch: one CreateInstanceItem per dragged
                // template, so three templates give three items in one command.
                var instanceCreationArgs = new InstanceCreationArgs();
                // Each entry holds the template identifier and its version as a string, both read
                // from the template that CommonHelper resolves from the item's model.
                List<CreateInstanceItem> createInstanceItem =
                     droppedItems.OfType<ILazyItemViewModel>().Select(
                        item => new CreateInstanceItem
                        {
                            TemplateIdentifier = CommonHelper.GetTemplateFromItem(item.Model).Identifier,
                            TemplateVersion =
                                CommonHelper.GetTemplateFromItem(item.Model).Version.ToString()
                        }).ToList();

                instanceCreationArgs.InstanceCreationItem = createInstanceItem;

                // The command is chosen by the Creation trigger on the target's model, not by
                // naming a command type. The invocation it returns is handled through the
                // callbacks registered on it.
                var invocation = droppedTarget.Frame.DomainObjectService.TryExecuteCommandUsingTrigger(
                    droppedTarget.Model,
                    FoundationEssentials.Commands.CommandTriggers.Creation,
                    instanceCreationArgs,
                    FoundationEssentials.Commands.CommandInvokingEnvironments.Ui);
                // Every fault from the creation command is shown as a blocking error message owned
                // by the drop target.
                invocation.HandleFaults(
                    res =>
                    {
                        // A size-limit fault gets the license-management title. Every other fault
                        // falls to the generic error box below.
                        if (res.Fault is ApplicationSizeInstanceLimitReachedFault)
                        {
                            ViewModelMessageServiceHelper.ShowMessageBlockingAll(
                            droppedTarget,
                            res.Fault.Message,
                            TextResources.LicenseManagement,
                            "StruxureWareGreenLogo16",
                            MessageBoxButton.OK,
                            MessageBoxImage.Error,
                            MessageBoxResult.OK);
                        }
                        else
                        {
                            // Generic path for any other fault: the fault's own message under the
                            // error title, with the application icon key.
                            ViewModelMessageServiceHelper.ShowMessageBlockingAll(
                            droppedTarget,
                            res.Fault.Message,
                            TextResources.LabelError,
                            "Application",
                            MessageBoxButton.OK,
                            MessageBoxImage.Error,
                            MessageBoxResult.OK);
                        }
                    });
                // The busy reset is tied to completion, so the indicator stays on until the
                // command reports back.
                invocation.OnInvocationCompleted(() => { busyIndicator.IsBusy = false; });
                // Both flags are set as soon as the request is issued. They mean the creation was
                // requested and the drop accepted, not that an instance was created.
                IsNewInstanceCreated = true;
                isDropAccepted = true;
            }
            return isDropAccepted;
        }

        /// <summary>
        /// check if instance needs to be created when template is dropped in ExplorerPanel/Template Panel
        /// </summary>
        /// <param name="droppedTarget">dropped on target</param>
        /// <param name="droppedItems">items which are dragged</param>
        /// <returns>accepted or not</returns>
        public static bool CreateInstanceOnDrop(this ILazyItemViewModel droppedTarget, IList<object> droppedItems)
        {
            // This overload is for drops onto template-tree items. It does the same first-item
            // check and batching, but uses no busy indicator, renames nothing and leaves
            // IsNewInstanceCreated unchanged.
            bool isDropAccepted = false;
            if (droppedItems[0] is ILazyItemViewModel)
            {
                // The creation request is built exactly as in the explorer overload: one entry per
                // dragged template, carrying its identifier and version text.
                var instanceCreationArgs = new InstanceCreationArgs();
                List<CreateInstanceItem> createInstanceItem =
                     droppedItems.OfType<ILazyItemViewModel>().Select(
                        item => new CreateInstanceItem
                        {
                            TemplateIdentifier = CommonHelper.GetTemplateFromItem(item.Model).Identifier,
                            TemplateVersion =
                                CommonHelper.GetTemplateFromItem(item.Model).Version.ToString()
                        }).ToList();

                // The built list is attached to the creation arguments sent with the Creation
                // trigger below.
                instanceCreationArgs.InstanceCreationItem = createInstanceItem;

                // The fault handler is chained straight onto the invocation, and no completion
                // callback is registered.
                droppedTarget.Frame.DomainObjectService.TryExecuteCommandUsingTrigger(
                    droppedTarget.Model,
                    FoundationEssentials.Commands.CommandTriggers.Creation,
                    instanceCreationArgs,
                    FoundationEssentials.Commands.CommandInvokingEnvironments.Ui).HandleFaults(
                    res =>
                    {
                        // As in the other overload, the instance-limit fault is separated out so
                        // it shows under the license-management title.
                        if (res.Fault is ApplicationSizeInstanceLimitReachedFault)
                        {
                            ViewModelMessageServiceHelper.ShowMessageBlockingAll(
                            droppedTarget,
                            res.Fault.Message,
                            TextResources.LicenseManagement,
                            "StruxureWareGreenLogo16",
                            MessageBoxButton.OK,
                            MessageBoxImage.Error,
                            MessageBoxResult.OK);
                        }
                        else
                        {
                            // Any other fault shows its message under the generic error title.
                            ViewModelMessageServiceHelper.ShowMessageBlockingAll(
                            droppedTarget,
                            res.Fault.Message,
                            TextResources.LabelError,
                            "Application",
                            MessageBoxButton.OK,
                            MessageBoxImage.Error,
                            MessageBoxResult.OK);
                        }
                    });
                // The drop counts as accepted as soon as the command is issued, whatever the
                // command later returns.
                isDropAccepted = true;
            }
            return isDropAccepted;
        }

        /// <summary>
        /// Opens the Instance Collection tab.
        /// </summary>
        /// <param name="viewModel">Drop Target</param>
        private static void OpenInstancesWorkSpace(IExplorerTreeItemViewModel viewModel)
        {
            // Only BaseItemViewModel targets have inner content. For any other target this method
            // does nothing.
            var droppedItemViewModel = viewModel as BaseItemViewModel;

            if (droppedItemViewModel != null)
            {
                // The content switches to the instances workspace when there is no inner content
                // yet, or when the inner workspace is open but holds no InnerContentViewModel. An
                // inner workspace that is closed while content exists is left alone.
                if (droppedItemViewModel.InnerContent == null || (!droppedItemViewModel.IsInnerWorkspaceClosed && droppedItemViewModel.InnerWorkspace.FrameContentOfType<InnerContentViewModel>() == null))
                {
                    droppedItemViewModel.ChangeInnerContentToInstancesWorkspace();
                }
            }
        }

        /// <summary>
        /// Set the value order based on drag drop
        /// </summary>
        /// <param name="folders">folders to be dropped</param>
        /// <param name="targetItem">target parent where item is to be added or to be added after</param>
        /// <param name="addAfter">whether the item is to be added as a child or after a seieling</param>
        /// <param name="lastRowIdentifier">identifier of the folder after which the item is to be added</param>
        /// <param name="createNewRow">creates a new row on ordering when true</param>
        public static void SetValueOnDrop(IList<object> folders, Entity targetItem, bool addAfter, string lastRowIdentifier, bool createNewRow = false)
        {
            // Only a single dropped item is handled. Several items, or one that is not a
            // FolderViewModel, produce no command and no message.
            if (folders.Count() == 1)
            {
                var folder = folders.First() as FolderViewModel;
                if (folder != null)
                {
                    // errorFound is set only when both the target and the folder model exist and
                    // belong to different databases. A null target skips the check.
                    bool errorFound = false;
                    ApplicationFolder applicationFolder = folder.Model as ApplicationFolder;
                    if (targetItem != null && applicationFolder != null)
                    {
                        // A folder is never reordered into a different database. Such a drop is
                        // ignored without telling the user.
                        if (applicationFolder.Database != targetItem.Database)
                        {
                            errorFound = true;
                        }
                    }

                    if (!errorFound)
                    {
                        // The move carries one entry: the dragged folder and its new parent, the
                        // target.
                        var moveArguments = new MoveArgs();
                        List<MoveOperationItem> movedInstanceItem = new List<MoveOperationItem>
                        {
                            new MoveOperationItem
                            {
                                MovedEntity = applicationFolder,
                                LatestParent = targetItem
                            }
                        };
                        moveArguments.MovedItem = movedInstanceItem;
                        var domainObjectService = folder.Frame.DomainObjectService;

                        // ReorderFolder adds placement to the plain move. lastRowIdentifier names
                        // the neighbour row, AddAfter chooses sibling-after rather than child, and
                        // CreateNewRow defaults to false.
                        var command = new ReorderFolder
                        {
                            Arguments = moveArguments,
                            LastRowIdentifier = lastRowIdentifier,
                            AddAfter = addAfter,
                            CreateNewRow = createNewRow
                        };

                        // The command runs on the dragged folder's own frame service, not the
                        // target's, and nothing is done with its result.
                        domainObjectService.ExecuteCommand(command);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the value of instances if data is dragged within the collection.
        /// </summary>
        /// <param name="viewModel"> viewModel to be moved</param>
        /// <param name="dropTarget"> target where the viewModel is to be moved</param>
        /// <param name="draggedData">data that is dragged</param>
        /// <param name="busyIndicator">service invocation relating to data</param>
        /// <param name="isCanvas">operation performed on which view model</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Reviewed. Suppression is OK here.")]
        public static void SetValueOnDrop(this IExplorerTreeItemViewModel viewModel, object dropTarget, System.Windows.IDataObject draggedData, IBusyIndicator busyIndicator, bool isCanvas = false)
        {
            // Drops are handled only on root, folder, instance or inner-content view models, and
            // only when the runtime type matches exactly.
            if (IsDropTargetValid(dropTarget))
            {
                // Each format in the data object is handled on its own with a fresh list, so every
                // format that yields items starts its own processing pass.
                foreach (string format in draggedData.GetFormats())
                {
                    IList<object> dropedList = new List<object>();
                    // Canvas node drags become the DataContext of each source node, so later steps
                    // see view models rather than canvas nodes.
                    PrepareDroppedListForNodeOrFolder(draggedData, format, dropedList);
                    // The template-browser context is looked up by type, whatever the current
                    // format is. When it is found, instances are created and the method returns,
                    // so no later format is examined.
                    DraggedItemsContext item = draggedData.GetData(typeof(DraggedItemsContext)) as DraggedItemsContext;
                    if (item != null && item.UiContext == "ApplicationTemplateBrowser")
                    {
                        dropedList = item.Items;
                        CreateInstanceOnDrop(viewModel, dropedList, busyIndicator, isCanvas);
                        ((BaseItemViewModel)viewModel).NavigateInCanvas = isCanvas;
                        return;
                    }

                    // A raw object list in this format replaces the node-derived list completely
                    // rather than being added to it.
                    dropedList = PrepareDroppedListForGridOrInstance(draggedData, format, dropedList);

                    // An explorer drag context takes final precedence. The order of preference is
                    // explorer context, then raw list, then canvas nodes.
                    DraggedItemsContext droppedContext = draggedData.GetData(format) as DraggedItemsContext;
                    if (droppedContext != null && droppedContext.UiContext == "ApplicationExplorer")
                    {
                        dropedList = droppedContext.Items;
                    }

                    // Formats that produced no items are skipped, so an empty list never reaches
                    // the handlers that index the first element.
                    if (dropedList.Any())
                    {
                        ProcessDroppedList(viewModel, busyIndicator, isCanvas, dropedList);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the format's data when it is an object list, and otherwise hands back the
        /// caller's list unchanged.
        /// </summary>
        private static IList<object> PrepareDroppedListForGridOrInstance(IDataObject draggedData, string key, IList<object> droppedList)
        {
            IList<object> draggedItems = draggedData.GetData(key) as IList<object>;
            if (draggedItems != null)
            {
                droppedList = draggedItems;
            }

            return droppedList;
        }

        /// <summary>
        /// Appends into the caller's list instead of returning a new one. Formats that carry no
        /// NodeDragContext add nothing.
        /// </summary>
        private static void PrepareDroppedListForNodeOrFolder(IDataObject draggedData, string key, IList<object> droppedList)
        {
            NodeDragContext nodeContext = draggedData.GetData(key) as NodeDragContext;
            if (nodeContext != null)
            {
                foreach (Node node in nodeContext.SourceNodes)
                {
                    droppedList.Add(node.DataContext);
                }
            }
        }

        /// <summary>
        /// Tries the handlers in a fixed order and stops at the first that accepts. Each declines
        /// by returning false. [Instance, Folder] goes to the mixed handler because both kinds are
        /// present. [Folder, Folder] reaches MoveFolder. [Instance] reaches MoveInstance.
        /// </summary>
        private static void ProcessDroppedList(
            IExplorerTreeItemViewModel viewModel, 
            IBusyIndicator busyIndicator, 
            bool isCanvas, 
            IList<object> droppedList)
        {
            bool dragDropSuccess = CreateInstanceOnDrop(
                viewModel,
                droppedList,
                busyIndicator,
                isCanvas);

            if (!dragDropSuccess)
            {
                dragDropSuccess = MoveFolderAndInstances(viewModel, droppedList, busyIndicator);
            }

            if (!dragDropSuccess)
            {
                dragDropSuccess = MoveFolder(viewModel, droppedList, busyIndicator);
            }

            if (!dragDropSuccess)
            {
                // MoveInstance is the last step and returns nothing, so a list none of the
                // handlers recognises is dropped without effect.
                MoveInstance(viewModel, droppedList, busyIndicator);
            }
        }

        private static bool IsDropTargetValid(object dropTarget)
        {
            // Exact type equality is used, so subclasses of these four view models are rejected.
            return dropTarget.GetType() == typeof(RootViewModel)
                        || dropTarget.GetType() == typeof(FolderViewModel)
                        || dropTarget.GetType() == typeof(InstanceViewModel)
                        || dropTarget.GetType() == typeof(InnerContentViewModel);
        }

        /// <summary>
        /// Moves the folder and instances.
        /// </summary>
        /// <param name="droptarget">viewModel that receives another folderViewModel and instanceViewModel</param>
        /// <param name="droppedItems">original source of folderViewModel and instanceViewModel</param>
        /// <param name="busyIndicator">service invocation</param>
        /// <returns>true if able to move folder, else false</returns>
        private static bool MoveFolderAndInstances(this IExplorerTreeItemViewModel droptarget, IList<object> droppedItems, IBusyIndicator busyIndicator)
        {
            // Instances inside any dragged folder, directly or through an ancestor, are filtered
            // out. This keeps them from being moved separately from the folder that already
            // carries them.
            bool isMoveSuccess = false;
            List<FolderViewModel> draggedFolders = droppedItems.OfType<FolderViewModel>().ToList();
            List<InstanceViewModel> draggedInstances = droppedItems.OfType<InstanceViewModel>().ToList();
            List<InstanceViewModel> filteredInstances = new List<InstanceViewModel>();

            foreach (var draggedInstanceItem in draggedInstances)
            {
                // The parent view model's model must be an ApplicationFolder for this cast.
                if (!IsParentFolderSelected((ApplicationFolder)draggedInstanceItem.ParentItemViewModel.Model, draggedFolders))
                {
                   filteredInstances.Add(draggedInstanceItem);
                }
            }

            // Both folders and instances must be present. Otherwise false passes the list on to
            // the single-kind handlers.
            if (draggedFolders.Any() && draggedInstances.Any())
            {
                // Only the first folder's system is compared with the target's. A mismatch sends
                // every folder and filtered instance through the cross-system path.
                if (draggedFolders[0].Frame.System == droptarget.Frame.System)
                {
                    // The folder part may come back empty if the target lies inside a dragged
                    // folder. In that case only the instances move.
                    var folderMoveArgument = droptarget.FolderMoveOperation(draggedFolders);
                    var instanceMoveArgument = droptarget.InstanceMoveOperation(filteredInstances);
                    var moveArgument = new MoveArgs
                    {
                        MovedItem = new List<MoveOperationItem>()
                    };
                    // Folder entries are added before instance entries. This is why
                    // ExecuteMoveCommand, which reads the first entry, shows the folder warning
                    // whenever any folder survived.
                    moveArgument.MovedItem.AddRange(folderMoveArgument.MovedItem);
                    moveArgument.MovedItem.AddRange(instanceMoveArgument.MovedItem);

                    // No command is sent when nothing is left to move, for example when folders
                    // were refused and every instance already sits under the target.
                    if (moveArgument.MovedItem.Count > 0)
                    {
                        ExecuteMoveCommand(droptarget, moveArgument, busyIndicator);
                    }
                }
                else
                {
                    var draggedItems = new List<ViewModelBase>();
                    draggedItems.AddRange(draggedFolders);
                    draggedItems.AddRange(filteredInstances);
                    MoveAcrossSystem(draggedItems, droptarget, busyIndicator);
                }
                
                // True is returned even when nothing was moved, which ends the handler chain.
                isMoveSuccess = true;
            }

            return isMoveSuccess;
        }
        
        /// <summary>
        /// method used to check if the Parent Folder of the folder is selected for dragging
        /// </summary>
        /// <param name="folder">folder to be checked</param>
        /// <param name="movedItems">moved Items containing folders whose parent-hierachy need to be checked</param>
        /// <returns>True if parent of given folder is selected, else false</returns>
        public static bool IsParentFolderSelected(JaldeMex.ProcessExpert.Instantiation.Folder folder, IList<FolderViewModel> movedItems)
        {
            // Climbs from the given folder upward and reports whether any folder on the way has
            // the same Key as a dragged folder. For an instance in A/B with dragged [A], B misses
            // and then A matches. A folder whose Parent is null is never compared itself.
            bool isParentFolderSelected = false;
            if (folder.Parent != null)
            {
                isParentFolderSelected = movedItems.FirstOrDefault(p => ((ApplicationFolder)p.Model).Key == folder.Key) != null || IsParentFolderSelected(folder.Parent, movedItems);
            }

            return isParentFolderSelected;
        }

        /// <summary>
        /// Moves the selected instance
        /// </summary>
        /// <param name="droppedtarget">inner item view model which will have the dragged instance</param>
        /// <param name="droppedItems">instance item dragged</param>
        /// <param name="busyIndicator">service invocation</param>
        private static void MoveInstance(this IExplorerTreeItemViewModel droppedtarget, IList<object> droppedItems, IBusyIndicator busyIndicator)
        {
            // Only the first item is checked for being an instance. The whole list then goes to
            // InstanceMoveOperation.
            var instanceItem = droppedItems[0] as InstanceViewModel;
            if (instanceItem != null)
            {
                // Items from the target's own system are moved with a plain Move command. Items
                // from another system go through the cross-system copy below.
                if (instanceItem.Frame.System == droppedtarget.Frame.System)
                {
                    var instanceMoveArgument = droppedtarget.InstanceMoveOperation(droppedItems);
                    // An empty argument list means every instance already lives under the target,
                    // so no command is sent.
                    if (instanceMoveArgument.MovedItem.Count > 0)
                    {
                        ExecuteMoveCommand(droppedtarget, instanceMoveArgument, busyIndicator);
                    }
                }
                else
                {
                    MoveAcrossSystem(droppedItems.OfType<ViewModelBase>().ToList(), droppedtarget, busyIndicator);
                }

                // The instances workspace is opened right after the move is started, before any
                // confirmation or result arrives.
                OpenInstancesWorkSpace(droppedtarget);
            }
        }

        /// <summary>
        /// move a folder
        /// </summary>
        /// <param name="droppedtarget">target folder to which it is moved</param>
        /// <param name="droppedItems">folder item which needs to be moved</param>
        /// <param name="busyIndicator">service invocation</param>
        /// <returns>true if succesfully moved, else false</returns>
        private static bool MoveFolder(this IExplorerTreeItemViewModel droppedtarget, IList<object> droppedItems, IBusyIndicator busyIndicator)
        {
            bool isMoveSuccess = false;
            // As with instances, the first item decides. True is returned for any folder-led list,
            // even when the move is refused or empty.
            var folderItem = droppedItems[0] as FolderViewModel;
            if (folderItem != null)
            {
                if (folderItem.Frame.System == droppedtarget.Frame.System)
                {
                   // FolderMoveOperation may show an error and return no entries when the target
                   // sits inside a dragged folder.
                   var folderMoveArgument = droppedtarget.FolderMoveOperation(droppedItems);
                   if (folderMoveArgument.MovedItem.Count > 0)
                   {
                       ExecuteMoveCommand(droppedtarget, folderMoveArgument, busyIndicator);
                   }
                }
                else
                {
                    // Folders from another system take the same cross-system route as instances.
                    MoveAcrossSystem(droppedItems.OfType<ViewModelBase>().ToList(), droppedtarget, busyIndicator);
                }

                isMoveSuccess = true;
            }

            return isMoveSuccess;
        }

        /// <summary>
        /// Move the items to the other system
        /// </summary>
        /// <param name="droppedlist">the items to be moved</param>
        /// <param name="dropTarget">target to be moved</param>
        /// <param name="busyIndicator">service invokation</param>
        private static void MoveAcrossSystem(
            IEnumerable<ViewModelBase> droppedlist, IExplorerTreeItemViewModel dropTarget, IBusyIndicator busyIndicator)
        {
            // The query runs on the source item's service, since the items still belong to the
            // source system. The move command later runs on the target's.
            busyIndicator.IsBusy = true;
            // Reuses the array when the caller already passed one, so the sequence is not
            // enumerated again.
            ViewModelBase[] droppedItems = droppedlist as ViewModelBase[] ?? droppedlist.ToArray();
            // First() needs a non-empty sequence. The source frame taken from the first item is
            // also passed on to the move summary.
            var droppedItemFrame = droppedItems.First().Frame;
            var domainObjectService = droppedItemFrame.DomainObjectService;
            IsAnyInstanceAssigned checkInstanceAssignmentQuery = new IsAnyInstanceAssigned
            {
                Target = droppedItems.Select(item => (BaseEntity)item.Model).ToList()
            };

            // The command is sent only after the assignment query answers. When any item is
            // assigned, the user must confirm first.
            domainObjectService.ExecuteQuery(checkInstanceAssignmentQuery).ProceedWith(result =>
            {
                // The busy flag stays raised through the dialog. It is cleared either on refusal
                // below or when the move command completes.
                busyIndicator.IsBusy = true;
                ResultObject<Object> resultObject = result as ResultObject<object>;
                // The query result must hold a boolean. A missing result object or false skips
                // confirmation and moves at once.
                if (resultObject != null && (bool)resultObject.Result)
                {
                    // The wording is instance or folder depending only on the type of the first
                    // dropped item.
                    if (ShowConfirmationMessageBox(dropTarget, droppedItems.First() is InstanceViewModel) == MessageBoxResult.Yes)
                    {
                        MoveItemsAcrossSystem(dropTarget, droppedItems, busyIndicator, droppedItemFrame, true);
                    }
                    else
                    {
                        busyIndicator.IsBusy = false;
                    }
                }
                else
                {
                    MoveItemsAcrossSystem(dropTarget, droppedItems, busyIndicator, droppedItemFrame, false);
                }
            });
        }

        /// <summary>
        /// Move the items from different system
        /// </summary>
        /// <param name="dropTarget">the target where dragged items are to be dropped</param>
        /// <param name="droppedItems">the items that are dragged</param>
        /// <param name="busyIndicator">Indicator when the system is busy</param>
        /// <param name="droppedItemFrame">Frame of the source</param>
        /// <param name="instancesAssigned">whether instances are assigned or not</param>
        private static void MoveItemsAcrossSystem(
            IExplorerTreeItemViewModel dropTarget, IEnumerable<ViewModelBase> droppedItems, IBusyIndicator busyIndicator, IViewFrame droppedItemFrame, bool instancesAssigned)
        {
            // Pairs each view model with its cast model, then describes each item by key,
            // database, the system key of the item's own frame and its runtime type name. This
            // lets the target system locate the source.
            var items = droppedItems.Select(viewModel => new
                                         {
                                             viewModel,
                                             model = (BaseEntity)viewModel.Model
                                         }).Select(                
                                             a =>
                                             new CopyPasteDataItem
                                             {
                                                 Key = a.model.Key,
                                                 System = a.model.Database,
                                                 SystemKey = CommonHelper.FindSystem(a.viewModel.Frame).Key, 
                                                 Type = a.model.GetType().ToString()
                                             }).ToList();
            
            // The command runs on the target's service. Target is null when the drop target's
            // model is not an ApplicationFolder.
            var domainObjectService = dropTarget.Frame.DomainObjectService;
                var moveCommand = new MoveAcrossSystem()
                {
                    Arguments = new MoveAcrossSystemArgs() { MovedItems = items.ToList(), Target = dropTarget.Model as ApplicationFolder },
                };

                var commandInvocation = domainObjectService.ExecuteCommand(moveCommand);
                // The reply is cast to a MoveSummary result. The source frame, not the target's,
                // is passed on for handling instance changes.
                commandInvocation.ProceedWith(res =>
                {
                    ShowMoveSummary(dropTarget, (ResultObject<JaldeMex.ProcessExpert.Application.MoveSummary>)res, droppedItemFrame, instancesAssigned);
                });
                // The busy indicator is cleared by this completion handler, which ends the busy
                // span started in MoveAcrossSystem.
                commandInvocation.PostInvocationCompleteHandleBusyStatus(
                                                                ()=>
                                                                {
                                                                    busyIndicator.IsBusy = false;
                                                                },
                                                                false);   
        }

        /// <summary>
        /// logic fo moving an instance
        /// </summary>
        /// <param name="droppedTarget">the tartet to move</param>
        /// <param name="droppedItems">folder to be Moved</param>
        /// <returns>arguments of move</returns>
        private static MoveArgs InstanceMoveOperation(this IExplorerTreeItemViewModel droppedTarget, IEnumerable<object> droppedItems)
        {
            // Instances whose parent view model already is the target are left out. Dropping an
            // instance onto its own folder gives an empty list, and callers then send no command.
            var movedArg = new MoveArgs
            {
                MovedItem = droppedItems
                    .Select(droppedEntity => droppedEntity as InstanceViewModel)
                    .Where(draggedInstance => droppedTarget != draggedInstance.ParentItemViewModel)
                    .Select(
                        draggedInstance => new MoveOperationItem
                        {
                            MovedEntity = draggedInstance.Model as BaseEntity,
                            LatestParent = droppedTarget.Model as BaseEntity
                        })
                    .ToList()
            };
            return movedArg;
        }

        /// <summary>
        /// logic for folder move
        /// </summary>
        /// <param name="viewModel">viewModel of the folder before it is moved called as target in the version of the method with one parameter</param>
        /// <param name="droppedItems">folder to be Moved</param>
        /// <returns>arguments of move</returns>
        private static MoveArgs FolderMoveOperation(this IExplorerTreeItemViewModel viewModel, IEnumerable<object> droppedItems)
        {
            // For a folder target, each dropped folder is checked against the target's ancestry.
            // One conflict shows an error and clears the whole batch. Dragging [X, Y] onto a child
            // of Y adds X, fails on Y, and returns nothing.
            var moveArg = new MoveArgs();
            var movedItem = new List<MoveOperationItem>();
            if (viewModel is FolderViewModel)
            {
                foreach (var droppedFolder in droppedItems.Select(droppedEntity => droppedEntity as FolderViewModel))
                {
                    if (IsHierarchicalParentSelected((ApplicationFolder)droppedFolder.Model, (ApplicationFolder)viewModel.Model))
                    {
                        // The error names the offending folder's identifier in the title and
                        // blocks only the owner frame.
                        ViewModelMessageServiceHelper.ShowMessageBlockingOnlyOwnerFrame(viewModel, TextResources.ErrorMsgMoveParentToChild, string.Format(CultureInfo.InvariantCulture, "{0}: {1}", droppedFolder.Identifier, TextResources.ActionMove), "Folder", MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
                        movedItem.Clear();
                        break;
                    }

                    movedItem.Add(
                        new MoveOperationItem
                        {
                            MovedEntity = droppedFolder.Model as BaseEntity,
                            LatestParent = viewModel.Model as BaseEntity
                        });
                }
            }
            else
            {
                // For a target that is not a folder, null entries and folders sitting directly
                // under the root view model are skipped. A top-level folder dropped onto the root
                // therefore produces no move.
                movedItem = droppedItems
                      .Select(droppedItem => droppedItem as FolderViewModel).Where(droppedFolder => droppedFolder != null && droppedFolder.Parent.GetType() != typeof(RootViewModel)).Select(
                          droppedFolder => new MoveOperationItem
                          {
                              MovedEntity = droppedFolder.Model as BaseEntity,
                              LatestParent = viewModel.Model as BaseEntity
                          })
                      .ToList();
            }

            moveArg.MovedItem = movedItem;
            return moveArg;
        }

        /// <summary>
        /// executes the move command by displaying warning messages.
        /// </summary>
        /// <param name="viewModel">inner item view model which will have the dragged instance</param>
        /// <param name="moveArguments">movement argument for executing the move command</param>
        /// <param name="busyIndicator">service invocation</param>
        private static void ExecuteMoveCommand(IExplorerTreeItemViewModel viewModel, MoveArgs moveArguments, IBusyIndicator busyIndicator)
        {
            // The caller must pass at least one entry, because the first one is read. Its type
            // alone chooses between instance and folder warning text.
            busyIndicator.IsBusy = true;
            bool instance = moveArguments.MovedItem[0].MovedEntity is ApplicationInstance;
            var domainObjectService = viewModel.Frame.DomainObjectService;
            // Every moved entity is sent to the assignment query, folders included.
            List<BaseEntity> items = moveArguments.MovedItem.Select(movedItems => (BaseEntity)movedItems.MovedEntity).ToList();
            IsAnyInstanceAssigned checkInstanceAssignmentQuery = new IsAnyInstanceAssigned
            {
                Target = items
            };
            // Unlike the cross-system path, the query runs on the target's service. The
            // confirm-or-move logic is otherwise the same.
            domainObjectService.ExecuteQuery(checkInstanceAssignmentQuery).ProceedWith(result =>
            {
                // The busy flag stays raised through the confirmation dialog. It is cleared on
                // refusal, or by MoveItem when its command completes.
                busyIndicator.IsBusy = true;
                ResultObject<Object> resultObject = result as ResultObject<object>;
                // The query result must hold a boolean. When no item is assigned, the move
                // proceeds without asking.
                if (resultObject != null && (bool)resultObject.Result)
                {
                    if (ShowConfirmationMessageBox(viewModel, instance) == MessageBoxResult.Yes)
                    {
                        MoveItem(viewModel, moveArguments, busyIndicator, true);
                    }
                    else
                    {
                        busyIndicator.IsBusy = false;
                    }
                }
                else
                {
                   MoveItem(viewModel, moveArguments, busyIndicator, false);
                }
            });
        }

        /// <summary>
        /// Builds a two-paragraph warning from resources. A root target gets a fixed icon and its
        /// system name in the title, and any other target gets its own icon and identifier. The
        /// dialog has no owner and defaults to No.
        /// </summary>
        private static MessageBoxResult ShowConfirmationMessageBox(IExplorerTreeItemViewModel viewModel, bool instance)
        {
            string message = instance ? ApplicationWorkArea.Resources.ApplicationTextResources.MoveInstancesWarningMessage + "\n\n" + ApplicationWorkArea.Resources.ApplicationTextResources.InstanceAreaChangeWarningMessage : ApplicationWorkArea.Resources.ApplicationTextResources.MoveFoldersWarningMessage + "\n\n" + ApplicationWorkArea.Resources.ApplicationTextResources.FolderAreaChangeWarningMessage;
            RootViewModel target = viewModel as RootViewModel;
            string iconKey = target != null ? "Application" : viewModel.IconResourceKey;
            string systemTitle = target != null ? target.System : viewModel.Identifier;
            string title = string.Format(CultureInfo.CurrentCulture, "{0}: {1}", systemTitle, ApplicationWorkArea.Resources.ApplicationTextResources.MoveAction);
            return ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(null, message, title, iconKey, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
        }

        /// <summary>
        /// moves the selected items (folder/Instance)
        /// </summary>
        /// <param name="viewModel">view model of the selected item</param>
        /// <param name="moveArguments">arguments required for the move operation</param>
        /// <param name="busyIndicator">service invocation</param>
        /// <param name="instancesAssigned">whether instances are assigned or not</param>
        private static void MoveItem(IExplorerTreeItemViewModel viewModel, MoveArgs moveArguments, IBusyIndicator busyIndicator, bool instancesAssigned)
        {
            // The target's frame serves both to send the command and as the source frame for the
            // summary, since source and target share a system here.
            busyIndicator.IsBusy = true;
            var domainObjectService = viewModel.Frame.DomainObjectService;
            // Only the prepared arguments go into the Move command.
            var moveCommand = new Move()
            {
                Arguments = moveArguments
            };
            // The reply is handled by the callbacks registered below.
            var commandInvocation = domainObjectService.ExecuteCommand(moveCommand);
            commandInvocation.ProceedWith(
                       res =>
                       {                       
                           // The reply is cast to a MoveSummary result before the summary is
                           // shown.
                           ShowMoveSummary(viewModel, (ResultObject<JaldeMex.ProcessExpert.Application.MoveSummary>)res, viewModel.Frame, instancesAssigned);                        
                       });
            // Ends the busy span started in ExecuteMoveCommand when the command completes.
            commandInvocation.PostInvocationCompleteHandleBusyStatus(
                                                                () =>
                                                                {
                                                                    busyIndicator.IsBusy = false;
                                                                },
                                                                false);            
        }
        
        /// <summary>
        /// Displays the Move summary
        /// </summary>
        /// <param name="viewModel">shows the message on which viewModel</param>
        /// <param name="resultObject">object which contains summary</param>
        /// <param name="droppedItemFrame">Frame of the sorce</param>
        /// <param name="instancesAssigned">whether instances are assigned or not</param>
        private static void ShowMoveSummary(IExplorerTreeItemViewModel viewModel, ResultObject<JaldeMex.ProcessExpert.Application.MoveSummary> resultObject, IViewFrame droppedItemFrame, bool instancesAssigned)
        {
            // When keys of moved instances are reported, they go to the first registered project
            // manager extension, if there is one. With no such extension the call is skipped.
            if (resultObject.Result != null)
            {
                if (resultObject.Result.MovedInstanceKeys != null)
                {
                    if (resultObject.Result.MovedInstanceKeys.Any())
                    {
                        (ClientContext.Instance.Host.AppExtension.GetExtensions().FirstOrDefault(ext => ext is IProjectManagerExtension) as IProjectManagerExtension)
                            ?.HandleInstanceChanges(resultObject.Result.MovedInstanceKeys, null, droppedItemFrame, resultObject.Result.LinkedInstanceKeys);
                    }
                }
            }

            // Format is given no arguments, so the resource text is used as written, provided it
            // holds no placeholders.
            string moveSummaryTitle = string.Format(CultureInfo.CurrentCulture, TextResources.MoveSummaryTitle);
            // The detailed dialog appears only when the summary has elements. When the icon
            // resource cannot be found, TryFindResource yields null and the dialog gets no icon.
            if (resultObject.Result != null && resultObject.Result.DetailedSummary != null && resultObject.Result.DetailedSummary.HasElements)
            {
                var moveSummaryDialog = new JaldeMex.ProcessExpert.Controls.MoveSummary
                {
                    DataContext = resultObject.Result.DetailedSummary,
                    Title = moveSummaryTitle,
                    IconPath = System.Windows.Application.Current.TryFindResource("IxApplication") as System.Windows.Shapes.Path
                };

                ViewModelMessageServiceHelper.ShowDialogBlockingAll(viewModel, moveSummaryDialog);
            }

            // A plain message follows the dialog whenever the result carries text. It uses a
            // warning icon when the move completed with warnings and an error icon otherwise.
            if (resultObject.Result != null)
            {
                if (!string.IsNullOrEmpty(resultObject.Result.Message))
                {
                    ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(
                                viewModel.Frame,
                                resultObject.Result.Message,
                                TextResources.ActionMove,
                                "Application",
                                MessageBoxButton.OK,
                                resultObject.Result.CompletedWithWarnings ? MessageBoxImage.Warning : MessageBoxImage.Error,
                                MessageBoxResult.OK);
                }
            }
        }

        /// <summary>
        /// Allow or restrict the dragging based on possibility of the action
        /// </summary>
        /// <param name="dragDropInformation">Information passed from engine when a drag and drop takes place</param>
        /// <param name="selectedFolders">string containing the selected folders to be dragged</param>
        /// <returns>Structure containing the information required for the drag and drop and its possibilities</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Reviewed. Suppression is OK here.")]
        public static DragStatus GetDragStatus(DragDropInformation dragDropInformation, string selectedFolders = "")
        {
            // Classifies the drag before judging it. On the source side it is a template-tree item
            // (and its template), a folder, or a canvas inner-content item. On the target side it
            // is an instance, a lazy template-tree folder, or a base item.
            DragStatus dragStatus = new DragStatus();

            LazyItemViewModel dragSourceLazyItemViewModel = dragDropInformation.DragSource as LazyItemViewModel;
            // Template stays null unless the source is a template-tree item whose model resolves
            // to a Template. Any non-null template makes the drop valid later on.
            Template template = null;
            if (dragSourceLazyItemViewModel != null)
            {
                template = CommonHelper.GetTemplateFromItem(dragSourceLazyItemViewModel.Model) as Template;
            }

            // The same cast as above under a second name, used for the template-tree folder
            // checks.
            LazyItemViewModel sourceLazyItemViewModel = dragDropInformation.DragSource as LazyItemViewModel;
            FolderViewModel folderViewModel = dragDropInformation.DragSource as FolderViewModel;
            InnerContentViewModel innerContentViewModel = dragDropInformation.DragSource as InnerContentViewModel;
            InstanceViewModel instanceViewModel = dragDropInformation.DropTarget as InstanceViewModel;
            LazyApplicationFolderViewModel destinationlazyItemViewModel = dragDropInformation.DropTarget as LazyApplicationFolderViewModel;
            BaseItemViewModel destinationInnerContentItemViewModel = dragDropInformation.DropTarget as BaseItemViewModel;
            // A lazy destination is unwrapped to the view model it holds. Otherwise the target is
            // used directly as a base item.
            BaseItemViewModel canvasDestinationFolderViewModel = destinationlazyItemViewModel != null ? (BaseItemViewModel)destinationlazyItemViewModel.ViewModel : destinationInnerContentItemViewModel;

            IInnerContentContainerTreeItemViewModel targetFolder = instanceViewModel == null ? canvasDestinationFolderViewModel : instanceViewModel.ParentItemViewModel;

            Instantiation.Folder draggedFolder = null;
            bool isHierarchicalParentSelected = false;
            if (folderViewModel != null)
            {
                draggedFolder = folderViewModel.Model as Instantiation.Folder;
            }

            // A template-tree folder source overrides the explorer folder source as the folder
            // checked for ancestry.
            if (sourceLazyItemViewModel is LazyApplicationFolderViewModel)
            {
                draggedFolder = sourceLazyItemViewModel.Model as Instantiation.Folder;
            }

            if (draggedFolder != null && targetFolder != null)
            {
                // The target model must be an Instantiation.Folder for this cast. True here
                // forbids moving a folder into itself or into its own descendants.
                isHierarchicalParentSelected = IsHierarchicalParentSelected(draggedFolder, (Instantiation.Folder)targetFolder.Model);
            }

            // A valid drop shows the template identifier for template drags, the selected-folders
            // text for folder drags, and nothing otherwise.
            if (IsDragDropValid(folderViewModel, targetFolder, destinationInnerContentItemViewModel, isHierarchicalParentSelected, innerContentViewModel, template, sourceLazyItemViewModel, destinationlazyItemViewModel))
            {
                dragStatus.DragDropValid = true;
                dragStatus.DropPosition = DragDropPosition.DropOnto;
                dragStatus.Effects = DragDropEffects.Move;
                dragStatus.Information = template != null ? template.Identifier : folderViewModel != null ? selectedFolders : string.Empty;
                dragStatus.ShowInformation = true;
            }
            else
            {
                // An invalid drop still shows information: the drop-error text, with no drop
                // effect.
                dragStatus.DragDropValid = false;
                dragStatus.DropPosition = DragDropPosition.DropOnto;
                dragStatus.Effects = DragDropEffects.None;
                dragStatus.ShowInformation = true;
                dragStatus.Information = string.Format(CultureInfo.CurrentCulture, ApplicationTextResources.DropError);
            }

            return dragStatus;
        }

        /// <summary>
        /// To decide whether a drag is valid based in source and destination
        /// </summary>
        /// <param name="folderViewModel">Information for Source Folder</param>
        /// <param name="targetFolder">hierarchy Folder of the destination from the selected folder</param>
        /// <param name="canvasDestinationFolderViewModel">Canvas CanvasDestinationFolderViewModel</param>
        /// <param name="hierarchicalParentSelected">Is parent folder is selected or not</param>
        /// <param name="innercontentViewMoel">Source Information if canvas item is dragged</param>
        /// <param name="template">source template information if template is dragged</param>
        /// <param name="lazyItemViewModel">Source Information from template tree</param>
        /// <param name="lazyDestinationFolderViewModel">Destination Information from template tree</param>
        /// <returns>true if dragDrop is valid</returns>
        private static bool IsDragDropValid(
            FolderViewModel folderViewModel,
            IInnerContentContainerTreeItemViewModel targetFolder,
            BaseItemViewModel canvasDestinationFolderViewModel,
            bool hierarchicalParentSelected,
            InnerContentViewModel innercontentViewMoel,
            Template template,
            LazyItemViewModel lazyItemViewModel,
            LazyApplicationFolderViewModel lazyDestinationFolderViewModel)
        {
            // Three cases accept at once. A folder dropped on an unselected target that is neither
            // its current parent, nor itself, nor inside it. A canvas item dropped on a folder
            // other than its current parent. Any template. Folder B under A dropped on A fails
            // because A is B's parent.
            if (((folderViewModel != null) && (targetFolder != null) && (targetFolder.IsSelected == false) &&
                canvasDestinationFolderViewModel != null && (((IViewModel)folderViewModel.Parent).Model != ((IViewModel)targetFolder).Model) && (((ViewModelBase)folderViewModel).Model != ((IViewModel)targetFolder).Model) && !hierarchicalParentSelected)
                || (innercontentViewMoel != null && targetFolder != null && canvasDestinationFolderViewModel != null && ((ViewModelBase)innercontentViewMoel.ParentViewModel).Model != ((IViewModel)targetFolder).Model)
                || (template != null))
            {
                return true;
            }

            // Template-tree folders follow the same parent, self and ancestry rules as explorer
            // folders, but only toward a lazy destination folder.
            return (lazyItemViewModel != null && targetFolder != null && lazyDestinationFolderViewModel != null)
                && (((IViewModel)lazyItemViewModel.Parent).Model != ((IViewModel)targetFolder).Model)
                && (((ViewModelBase)lazyItemViewModel).Model != ((IViewModel)targetFolder).Model)
                && !hierarchicalParentSelected;
        }
    }
}
