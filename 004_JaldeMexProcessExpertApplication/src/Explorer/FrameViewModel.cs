namespace JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Threading;
    using ApplicationWorkArea.Explorer.Browser;
    using ApplicationWorkArea.Explorer.Search;
    using ApplicationWorkArea.Explorer.Settings;
    using ApplicationWorkArea.Explorer.Views;

    using CanvasFoundation.Controls;
    using CanvasFoundation.Model;
    using ClientEssentials.UIFramework;
    using ClientEssentials.UIFramework.Browser;
    using ClientEssentials.UIFramework.Design;
    using ClientEssentials.UIFramework.Explorer.ViewModels;
    using ClientEssentials.UIFramework.Extensions;
    using ClientEssentials.UIFramework.Helpers;
    using ClientEssentials.UIFramework.Interfaces;

    using CommonDragDropServices;

    using Controls;
    using Controls.Explorer;
    using Core;
    using Core.Commands;
    using Core.DataObjects;
    using Core.Enums;
    using Core.ObjectContracts;
    using Data;

    using InstantiationWorkArea.Explorer;
    using InstantiationWorkArea.UpdateReplaceTemplate.Interfaces;

    using SystemsWorkArea.Explorer;
    using SystemsWorkArea.Explorer.Interfaces;

    using Application;
    using Application.FaultContracts;
    using Application.Queries;
    using Application.Transient;

    using Templatization.Queries;

    using Utilities;
    using Utilities.WPF;

    using FoundationEssentials;
    using FoundationEssentials.Commands;
    using FoundationEssentials.DataContracts;

    using Instantiation;

    using ApplicationFolder = Application.ApplicationFolder;
    using ApplicationInstance = Application.ApplicationInstance;
    using ApplicationRoot = Application.ApplicationRoot;
    using ApplicationSettings = ApplicationWorkArea.Explorer.Settings.UserSettingsViewModel;
    using IMultitargetPasteHandler = Core.ObjectContracts.IMultitargetPasteHandler;
    using PeSystem = Systems.PeSystem;
    using PhysicalLevel = Application.PhysicalLevel;
    using UserSettings = Application.UserSettings;

    using Resources = ApplicationWorkArea.Resources;
    using TextResources = CommonResources.Resources.TextResources;
    using WorkspaceControl = Controls.WorkspaceControl;
    using Utilities = JaldeMex.ProcessExpert.Utilities;

    /// <summary>
    /// This class contains the view-model relevant to an ApplicationExplorerFrame
    /// </summary>
    public class FrameViewModel : SystemsDomainExplorerViewModel, IContextualHelpProvider, ClientEssentials.UIFramework.IMultitargetPasteHandler, IFeedbackProvider, IUpdateTemplateHandler, ISalvage
    {
        private IExplorerTreeItemViewModel rootViewModel;
        private JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Settings.UserSettingsViewModel userSettings;
        private ApplicationSearchViewModel searchTool;
        private Dictionary<Type, int> maxNodePerType;

        /// <summary>
        /// This contains the object when the explorerRoot is not the entire application root. Otherwise null
        /// </summary>
        private readonly ApplicationFolder explorerRoot;
        private IWorkspace innerWorkSpace;
        private UserSettings userSettingsModel;
        private readonly int explorerRootHierarchyLevel;

        /// <summary>
        /// This dictionary contains the physical level setting per hierarchy level. Key = hierarchy level; value is the setting used at that level.
        /// </summary>
        private Dictionary<int, PhysicalModelLevel> levelSettingsMap;

        private bool showingItemUnableToNavigateMsg;
        private ApplicationTemplateBrowser templateBrowserViewModel;
        private ApplicationTreeViewBrowser treeViewBrowserViewModel;
        private Instance instanceValue;

        /// <summary>
        /// Gets or sets the Handler of the application browser.
        /// </summary>
        public IMultitargetPasteHandler Handler { get; private set; }

        /// <summary>
        /// Gets or sets the Handler of the update template browser.
        /// </summary>
        public IUpdateReplaceTemplateHandler UpdateTemplateHandler { get; private set; }

        /// <summary>
        /// Used to check if paste operation is applicable and perform the verification.
        /// </summary>
        /// <param name="targets">Represents the targets collection.</param>
        /// <param name="multitargetPasteCommand">The multitarget paste command.</param>
        /// <returns>Returns true if the multitarget paste command is valid else returns false.</returns>
        public bool CanPaste(IList<IViewModel> targets, UserCommand multitargetPasteCommand)
        {
            var pasteArgs = CopyPasteHelper.CreateMultitargetPasteArgs(targets);
            if (pasteArgs == null || pasteArgs.PasteDataItems == null || pasteArgs.PasteDataItems.Count <= 0)
            {
                return false;
            }

            // Items that carry a Domain come from another domain and cannot be pasted here; only
            // the first item is checked, so a mixed selection is judged by its first entry.
            if (!string.IsNullOrEmpty(pasteArgs.PasteDataItems.FirstOrDefault()?.Domain))
            {
                return false;
            }

            // Paste is allowed when at least one item resolves to an application instance or
            // folder in the object store.
            return pasteArgs.PasteDataItems.Any(item => GetTargetObject(item.System, item.Key) != null);
        }

        /// <summary>
        /// Used to perform multitarget paste on an application object.
        /// </summary>
        /// <param name="targets">Represents the targets collection.</param>
        /// <param name="multitargetPasteCommand">The multitarget paste command.</param>
        public void DoPaste(IList<IViewModel> targets, UserCommand multitargetPasteCommand)
        {
            var args = CopyPasteHelper.CreateMultitargetPasteArgs(targets);
            // Every target must implement IPasteTarget, or this cast throws before the command is
            // sent.
            foreach (IPasteTarget target in targets)
            {
                target.BeforePaste();
            }

            // BeforePaste runs on all targets before the command executes, so each target is
            // already prepared when results arrive asynchronously.
            var invocation = Owner.DomainObjectService.ExecuteCommand(multitargetPasteCommand);

            invocation.ProceedWith(
                 res =>
                     {
                         foreach (IPasteTarget target in targets)
                         {
                             target.AfterPasteCompleted(res, args.PasteDataItems, null, true);
                         }

                         // Check if failed paste items information present
                         var failedPasteItemsInfo = res as ResultObject<FailedPasteItemsInfo>;
                         // FailedPasteItems is read without a null check, so a failed-items result
                         // must always carry that list.
                         if (failedPasteItemsInfo != null && failedPasteItemsInfo.Result.FailedPasteItems.Count > 0)
                         {
                             ApplicationUtilities.ShowPasteFailedMessageBox(targets.FirstOrDefault(), failedPasteItemsInfo.Result.FailedPasteItems);
                         }

                         // Check if we have a message.
                         if (failedPasteItemsInfo != null && !string.IsNullOrEmpty(failedPasteItemsInfo.Result.Message))
                         {
                             // Show detailed message in message box with an info icon.
                             ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(
                                 this.Frame,
                                 failedPasteItemsInfo.Result.Message,
                                 TextResources.ActionPaste,
                                 "Application",
                                 MessageBoxButton.OK,
                                 failedPasteItemsInfo.Result.CompletedWithWarnings ? MessageBoxImage.Warning : MessageBoxImage.Error,
                                 MessageBoxResult.OK);
                         }
                     });

            invocation.HandleFaults(
                x =>
                    {
                        ProcessApplicationSizeLimitReachedFault(targets, x);
                    });

            // Busy indicators are cleared after completion, whether the paste succeeded or
            // faulted.
            invocation.PostInvocationCompleteHandleBusyStatus(
                    () =>
                        {
                            foreach (var target in targets.OfType<IBusyIndicator>())
                            {
                                target.IsBusy = false;
                            }
                        },
                    false);
        }

        private static void ProcessApplicationSizeLimitReachedFault(IEnumerable<IViewModel> targets, Result result)
        {
            // Check if the fault is ApplicationSizeInstanceLimitReachedFault, if yes then show a message to user
            var fault = result.Fault as ApplicationSizeInstanceLimitReachedFault;
            if (fault != null)
            {
                ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(
                    null,
                    result.Fault.Message,
                    TextResources.LicenseManagement,
                    "StruxureWareGreenLogo16",
                    MessageBoxButton.OK,
                    MessageBoxImage.Error,
                    MessageBoxResult.OK);
            }
        }

        /// <summary>
        /// Method to get the target object.
        /// </summary>
        /// <param name="system">The system.</param>
        /// <param name="key">The key.</param>
        /// <returns>returns the Instance or ApplicationFolder based on the select targets at the time of paste or null if not found </returns>
        public static object GetTargetObject(string system, long key)
        {
            // Check for an active instance object of type ApplicationInstance with the passed Key and Id objects
            var applicationInstance = ClientContext.Instance.Host.CommunicationObject.ObjectStore.GetObject(
                                        new ObjUid(system, typeof(ApplicationInstance), key),
                                        Guid.Empty) as ApplicationInstance;

            // For an instance the paste target is its parent folder; otherwise the key is looked
            // up as a folder, and null means neither was found.
            if (applicationInstance == null)
            {
                // Check for an active instance object of type ApplicationFolder with the passed Key and Id objects
                return ClientContext.Instance.Host.CommunicationObject.ObjectStore.GetObject(
                        new ObjUid(system, typeof(ApplicationFolder), key),
                        Guid.Empty) as ApplicationFolder;
            }

            return applicationInstance.Parent;
        }

        /// <summary>
        /// Gets the drag data.
        /// </summary>
        /// <param name="dragDropInformation">The drag drop information.</param>
        /// <returns>Returns the data in the Application Explorer tree as in a DataObject.</returns>

        public override IDataObject GetData(DragDropInformation dragDropInformation)
        {
            // A null selection still yields an empty DataObject, so the drag framework always gets
            // non-null data.
            if (SelectedItems == null)
            {
                return new DataObject();
            }

            return new DataObject(typeof(IEnumerable<object>), SelectedItems);
        }

        /// <summary>
        /// Gets can drag status.
        /// </summary>
        /// <param name="dragDropInformation">The drag drop information.</param>
        /// <returns>Returns the are all items of the same type in Application Explorer.</returns>

        public override DragStatus CanDrag(DragDropInformation dragDropInformation)
        {
            DragStatus ret = new DragStatus();

            ret.DragDropValid = false;
            ret.Effects = DragDropEffects.None;
            ret.ShowInformation = true;

            // Only folders can be dragged; for instances and anything else the effect stays None.
            var folder = dragDropInformation.DragSource as FolderViewModel;
            if (folder != null)
            {
                ret.DragDropValid = true;
                ret.Effects = DragDropEffects.Move;
                ret.Information = folder.Identifier;
                ret.ShowInformationAsTooltip = true;
            }

            return ret;
        }

        /// <summary>
        /// Handles the on drop.
        /// </summary>
        /// <param name="dragDropInformation">The drag drop information.</param>
        public override void OnDrop(DragDropInformation dragDropInformation)
        {
            // DropHandler is cast without a check; CanDrop only accepts drops whose target is a
            // FrameViewModel.
            var frame = (FrameViewModel)dragDropInformation.DropHandler;

            var targetFolder = frame.TargetFolderViewModel != null ? frame.TargetFolderViewModel.Model as ApplicationFolder : null;
            // The data must be the IEnumerable<object> that GetData stores under that type key, or
            // the cast fails.
            DragDropUtility.SetValueOnDrop(((IEnumerable<object>)dragDropInformation.Data.GetData(typeof(IEnumerable<object>))).ToList(), targetFolder, frame.AddAfter, frame.LastRowIdentifier, frame.CreateNewRow);
        }

        /// <summary>
        /// Gets the can drop status.
        /// </summary>
        /// <param name="dragDropInformation">The drag drop information.</param>
        /// <returns>Returns the drag drop status for Application Explorer .</returns>
        public override DragStatus CanDrop(DragDropInformation dragDropInformation)
        {
            DragStatus ret = new DragStatus();
            ret.DragDropValid = false;

            if (dragDropInformation.DragHandler is FrameViewModel &&
                dragDropInformation.DropTarget is FrameViewModel &&
                dragDropInformation.DragSource is FolderViewModel)
            {
                ret.Information = ((FolderViewModel)dragDropInformation.DragSource).Identifier;
                ret.ShowInformation = true;
                ret.DragDropValid = true;
                ret.Effects = DragDropEffects.Move;
            }
            else
            {
                ret.Information = string.Format(CultureInfo.CurrentCulture, Resources.ApplicationTextResources.DropError);
                ret.ShowInformation = false;
                ret.DragDropValid = false;
                ret.Effects = DragDropEffects.None;
            }

            return ret;
        }


        /// <summary>
        /// Retrieves the drag over information.
        /// </summary>
        /// <param name="feedback">The Feedback event args.</param>
        /// <param name="dragDropInformation">The drag drop information.</param>
        /// <returns>Returns the DragStatus with nearest Node information.</returns>
        public DragStatus GetDragOverInformation(FeedbackEventArgs feedback, DragDropInformation dragDropInformation)
        {
            // -- Get basic information
            DragStatus newInformation = this.CanDrop(dragDropInformation);

            if (newInformation.DragDropValid)
            {
                // -- Retrieve point up the needed coordinates.
                DragDropPosition dropPosition = dragDropInformation.CurrentDropPosition;
                // CanDrop has already confirmed that the source is a FolderViewModel; the parent
                // cast assumes every dragged folder has a BaseItemViewModel parent with an
                // ApplicationFolder model.
                FolderViewModel draggedFolder = (FolderViewModel)dragDropInformation.DragSource;
                string parentFullPath = ApplicationUtilities.GetFullPath((ApplicationFolder)((BaseItemViewModel)draggedFolder.Parent).Model);
                newInformation.DropPosition = dropPosition;

                string toolTip;
                bool createNewRow;

                // --  Find the new parent.
                KeyValuePair<double, FolderViewModel> foundParent = this.FindNearestNode(feedback, parentFullPath, out toolTip, out createNewRow);
                // These values are stored on this instance because OnDrop reads them back from the
                // drop handler frame, so drag-over has to run before drop.
                this.TargetFolderViewModel = foundParent.Value;
                this.CreateNewRow = createNewRow;

                // FindNearestNode can return a pair whose Value is null when no sibling node
                // exists, and this cast would then throw.
                ApplicationFolder foundParentModel = (ApplicationFolder)foundParent.Value.Model;
                ApplicationFolder draggedFolderModel = (ApplicationFolder)draggedFolder.Model;

                // Checks if we are dropping on our self in the empty aread, or trying to drop a element not at the same level. But if we are 'on' the NewRow.
                if (createNewRow &&
                ((foundParentModel.Key == draggedFolderModel.Key) ||
                (foundParentModel.Parent == null && draggedFolderModel.Parent != null) ||
                (foundParentModel.Parent != null && draggedFolderModel.Parent == null) ||
                    ((foundParentModel.Parent != null) && (draggedFolderModel.Parent != null) &&
                    (foundParentModel.Parent.Key != draggedFolderModel.Parent.Key))) || string.IsNullOrEmpty(toolTip))
                {
                    // return a red sign with no tooltip.
                    newInformation.Information = string.Format(CultureInfo.CurrentCulture, Resources.ApplicationTextResources.DropError);
                    newInformation.ShowInformation = true;
                    newInformation.DragDropValid = false;
                    newInformation.Effects = DragDropEffects.None;
                }
                else
                {
                    // Return the new informations
                    newInformation.ShowInformation = true;
                    newInformation.Information = toolTip;
                    newInformation.DragDropValid = true;
                    newInformation.Effects = DragDropEffects.Move;

                    // -- Returning the draggedFolder as data would allow the caller not to query this instance.
                    // (This avoids that this instance is called more than once, including ObjectStore query)
                    newInformation.Data = draggedFolder;
                }
            }
            else
            {
                newInformation.DragDropValid = false;
            }

            return newInformation;
        }

        /// <summary>
        /// Method to find the nearness node.
        /// </summary>
        /// <param name="feedback">The twsItemToolTip.mouse event.</param>
        /// <param name="parentFullPath">The parentFullPath.</param>
        /// <param name="toolTip">The tooltip with valid information.</param>
        /// <param name="iscreateNewRow">if set to true [iscreateNewRow].</param>
        /// <returns>Returns the Key Value Pair of Nearness Point and FolderViewModel.</returns>
        private KeyValuePair<double, FolderViewModel> FindNearestNode(FeedbackEventArgs feedback, string parentFullPath, out string toolTip, out bool iscreateNewRow)
        {
            iscreateNewRow = false;
            double xPosition = feedback.RelativePointToOriginalSource.X;
            double yPosition = feedback.RelativePointToOriginalSource.Y;
            Dictionary<double, FolderViewModel> pointNodeKeyValuePair = new Dictionary<double, FolderViewModel>();
            // Only folders that share the dragged folder's parent path are candidates, so a drag
            // can reorder siblings but never reparent a folder.
            var nodeList = this.GraphBinder.NodeMapper.Where(o =>
                {
                    FolderViewModel folder = o.Value as FolderViewModel;
                    if (folder == null)
                    {
                        return false;
                    }

                    var parent = folder.Parent as BaseItemViewModel;
                    if (parent == null)
                    {
                        return false;
                    }

                    return ApplicationUtilities.GetFullPath(parent.Model as ApplicationFolder) == parentFullPath;
                }).ToList();

            foreach (var item in nodeList)
            {
                // Calculation of total distance by calculating separately the 'LeftSide' of each node,
                // then calculate the total distance, and then doing the same using the 'RightSide' of each Node
                // This is to make sense to people dropping at the left or right of a node

                double deltaX = xPosition - (item.Key.Position.X + item.Key.ActualWidth);
                double deltaY = yPosition - (item.Key.Position.Y + (item.Key.ActualHeight / 2));
                double rightDistance = Math.Sqrt((deltaX * deltaX)+ (deltaY * deltaY));

                // Left anchor is the vertical middle of the node's left edge; the smaller of the
                // two distances ranks the node, so a cursor beside either side of a wide node
                // still counts as near.
                double deltaSecX = xPosition - (item.Key.Position.X);
                double deltaSecY = yPosition - (item.Key.Position.Y + (item.Key.ActualHeight / 2));
                double leftDistance = Math.Sqrt((deltaSecX * deltaSecX) + (deltaSecY * deltaSecY));

                double xnew = (rightDistance < leftDistance) ? rightDistance : leftDistance;
                // Two nodes at exactly the same distance share one key, so only the first is kept;
                // the later one can never be chosen as the nearest node.
                if (!pointNodeKeyValuePair.ContainsKey(xnew))
                {
                    pointNodeKeyValuePair.Add(xnew, item.Value as FolderViewModel);
                }
            }

            // Ties are possible only within the 0.0000001 tolerance; when the node list is empty
            // the result is the default pair with a null Value, and callers get an empty tooltip.
            KeyValuePair<double, FolderViewModel> foundkey = pointNodeKeyValuePair.
                                                             FirstOrDefault(o =>
                                                                Math.Abs(o.Key - pointNodeKeyValuePair.Keys.Min()) < 0.0000001);

            toolTip = foundkey.Value != null ? this.RetrieveToolTip(
                            feedback,
                            nodeList,
                            (foundkey.Value.Model as ApplicationFolder).Identifier,
                            out iscreateNewRow) : string.Empty;

            return foundkey;
        }

        /// <summary>
        /// Method to show the custom tool tip while dragging.
        /// </summary>
        /// <param name="feedback">The twsItemToolTip.mouse event.</param>
        /// <param name="nodeList">The Node List.</param>
        /// <param name="identifier">The folder identifier</param>
        /// <param name="iscreateNewRow">if set to true [iscreateNewRow].</param>
        /// <returns>Returns the tooltip.</returns>
        private string RetrieveToolTip(FeedbackEventArgs feedback, IList<KeyValuePair<YNodeControlBase, object>> nodeList, string identifier, out bool iscreateNewRow)
        {
            var yPosition = feedback.RelativePointToOriginalSource.Y;
            var xPosition = feedback.RelativePointToOriginalSource.X;
            iscreateNewRow = true;
            this.LastRowIdentifier = null;

            string returnValue;
            foreach (var item in nodeList)
            {
                var yMdl = item.Key.Position.Y;
                // A cursor within 36 units under a node's bottom edge marks that node's row as the
                // last row, so a drop there appends a new row after it.
                if (yPosition > (yMdl + item.Key.ActualHeight) && yPosition < (yMdl + item.Key.ActualHeight + 36))
                {
                    this.LastRowIdentifier = ((ApplicationFolder)((FolderViewModel)item.Value).Model).Identifier;
                }

                // When the cursor lies inside any node's vertical band, the drop is a reorder
                // within an existing row, not a new row, so the scan stops here.
                if ((yPosition > yMdl) && (yPosition < (yMdl + item.Key.ActualHeight)))
                {
                    // The cursor has been found to be in over at least one Node.
                    iscreateNewRow = false;
                    break;
                }
            }

            if (!iscreateNewRow)
            {
                // Ok, let's calculate the nearness.
                var node = nodeList.FirstOrDefault(o => ((ApplicationFolder)((FolderViewModel)o.Value).Model).Identifier == identifier);

                // Left and right drop zones are 20-unit strips just outside the node's edges; a
                // cursor over the node body or farther away yields an empty tooltip, which the
                // caller treats as an invalid drop.
                if (xPosition < node.Key.Position.X && xPosition > node.Key.Position.X - 20)
                {
                    // The closeness of the Left Side of the Node:
                    this.AddAfter = false;
                    returnValue = Resources.ApplicationTextResources.MoveAction + " " + Resources.ApplicationTextResources.Before + " " + identifier;
                }
                else if (xPosition < node.Key.Position.X + node.Key.ActualWidth + 20 && xPosition > node.Key.Position.X + node.Key.ActualWidth)
                {
                    // The closeness of the Right Side of the Node:
                    this.AddAfter = true;
                    returnValue = Resources.ApplicationTextResources.MoveAction + " " + Resources.ApplicationTextResources.After + " " + identifier;
                }
                else
                {
                    returnValue = string.Empty;
                }

                // A reorder inside a row must not also carry a last-row target, so anything
                // recorded during the scan is discarded.
                this.LastRowIdentifier = null;
            }
            else
            {
                // -- Here we know that we have dropped y somewhere below every row. Let's see if we are also to the left or right of the nearest Node.
                var node = nodeList.FirstOrDefault(o => ((ApplicationFolder)((FolderViewModel)o.Value).Model).Identifier == identifier);
                // A new row is offered only when the cursor is at or right of the nearest node's
                // left edge and vertically within 10 above to 20 below that node; otherwise the
                // empty tooltip rejects the drop.
                if ((node.Key.Position.X <= xPosition) && (yPosition < (node.Key.Position.Y + node.Key.ActualHeight + 20)) && (yPosition > (node.Key.Position.Y - 10)))
                {
                    returnValue = Resources.ApplicationTextResources.NewRow;
                }
                else
                {
                    iscreateNewRow = false;
                    returnValue = string.Empty;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Provides context help for the specified context help data item.
        /// </summary>
        /// <param name="item">The context help data.</param>
        /// <param name="invokeContext">The context help invoke context.</param>
        /// <returns>
        /// The context help content for this item.
        /// </returns>
        [SuppressMessage("PESRules.PESStyleRules", "SE2003:MaxNestedLevel", Justification = "Reviewed. Suppression is OK here.")]
        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            string title = string.Empty;
            string iconResourceKey = string.Empty;
            // The active inner frame drives which help topic applies; with inner workspaces but no
            // active frame, general explorer help is returned at once.
            if (this.Frame.InnerWorkspaces.Count > 0)
            {
                var activeFrame = this.Frame.InnerWorkspaces[0].AllFrames.FirstOrDefault(viewFrame => viewFrame.IsActive);
                if (activeFrame != null)
                {
                    title = activeFrame.InternalName;
                    iconResourceKey = activeFrame.IconResourceKey;
                }
                else
                {
                    return new HelpContext("AE.ApplicationExplorer");
                }
            }

            var frameworkElement = item.OriginalSource as FrameworkElement;
            // The radar overview control gets its own topic before any other check.
            if (VisualTreeHelperEx.FindVisualAncestorOfType<yWorks.Controls.GraphOverviewControl>(frameworkElement) != null)
            {
                return new HelpContext("GT.RadarView");
            }

            // If the context help source is from header or last line then show the help for whole view
            if (frameworkElement != null && frameworkElement.DataContext is IViewFrame)
            {
                return new HelpContext("AE.ApplicationExplorer", false, string.Empty);
            }

            if (item.Source is BaseExplorerTree || item.Source is SearchControl || item.OriginalSource is Grid || item.OriginalSource is Border)
            {
                if (item.Source is ExplorerControl
                   || (item.Source is BaseExplorerTree && item.OriginalSource is Grid)
                   || (item.Source is SearchControl || (item.Source is BaseExplorerTree && item.OriginalSource is CoreGraph)))
                {
                    return new HelpContext("AE.ApplicationExplorer");
                }

                if (frameworkElement != null)
                {
                    // Check to find if the source element is present in any grid panel views, then show the expanded help
                    FrameworkElement frameworkElementParent = frameworkElement.Parent as FrameworkElement;
                    // Walking up the logical parents finds out whether the element sits inside a
                    // grid panel; the first Grid or cells panel decides the topic.
                    while (frameworkElementParent != null)
                    {
                        if (frameworkElementParent is Grid || frameworkElementParent is Telerik.Windows.Controls.GridView.GridViewCellsPanel)
                        {
                            if (item.Source is Telerik.Windows.Controls.RadPaneGroup || item.OriginalSource is Grid)
                            {
                                return new HelpContext("AE.LayoutSettingsPane");
                            }

                            if (title == "InstanceEditor")
                            {
                                return new HelpContext("AE.IntanceEditor");
                            }

                            if (title == "FolderProperties"
                                || title == "FolderParameters")
                            {
                                return new HelpContext("AE.Rootfolder");
                            }

                            return new HelpContext("AE.GridmodeExpanded");
                        }

                        frameworkElementParent = frameworkElementParent.Parent as FrameworkElement;
                    }
                }
            }

            // The link editor shares one title with the asset workspace editor; the icon key tells
            // the two apart.
            if (item.Source is WorkspaceControl && title == "LinkEditor")
            {
                if (iconResourceKey == "WorkspaceEditorIcon")
                {
                    return new HelpContext("AE.AssetWorkspaceEditor");
                }

                return new HelpContext("AE.LinkEditor");
            }

            // To checks for the Text Blocks present in the value UI control
            TextBlock textValue = item.OriginalSource as TextBlock;
            if (textValue != null)
            {
                return this.HelpContextWithCondition(item, title, textValue);
            }
            else if (title == "InstanceEditor")
            {
                return new HelpContext("AE.IntanceEditor");
            }

            return new HelpContext("AE.ApplicationExplorer");
        }

        /// <summary>
        /// This method is used to get the GetHelpContext based on the Condition.
        /// </summary>
        /// <param name="item">This paramaneter value contains Value of ContextualHelpData </param>
        /// <param name="title">This contains the Title name of the ActiveTemplate </param>
        /// <param name="textValue">The textValue.</param>
        /// <returns> HelpContext </returns>
        private HelpContext HelpContextWithCondition(ContextualHelpData item, string title, TextBlock textValue)
        {
            // To check for the Value UI TextBlock text Value and show the help for that particular value UI
            if (textValue.Text == this.TemplateBrowserViewModel.Title)
            {
                return new HelpContext("AE.ApplicationTemplateBrowser");
            }
            else if (textValue.Text == this.TreeViewBrowserViewModel.ApplicationTreeTitle)
            {
                return new HelpContext("AE.ApplicationTreeView");
            }
            else if (textValue.Text.Contains(CommonResources.Resources.TextResources.SWSettings))
            {
                return new HelpContext("AE.LayoutSettingsPane");
            }
            else if (textValue.Text == TextResources.LabelAddParameter)
            {
                return new HelpContext("AE.Rootfolder");
            }
            else if (item.Source is BaseExplorerTree)
            {
                return new HelpContext("AE.IntanceEditor");
            }
            else if (title == "FolderProperties")
            {
                return new HelpContext("AE.Rootfolder");
            }
            else if (title == "LinkEditor")
            {
                return new HelpContext("AE.AssetWorkspacePane");
            }

            return new HelpContext("AE.ApplicationExplorer");
        }

        /// <summary>
        /// Determines whether this understands how to process the specified context help data.
        /// </summary>
        /// <param name="item">The context help data item.</param>
        /// <param name="invokeContext">Contains information pertaining to the manner in which Context Help was invoked.</param>
        /// <returns>
        ///   <c>true</c> if this instance can handle the specified context; otherwise, <c>false</c>.
        /// </returns>
        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Only requests with no preset help item are handled here, leaving specific items to
            // their own providers.
            return item.HelpItem == null;
        }

        /// <summary>
        /// Gets or sets a value indicating whether browserLoaded.
        /// </summary>
        /// <value>
        /// <c>true</c> if [browser loaded]; otherwise, <c>false</c>.
        /// </value>
        public bool BrowserLoaded { get; set; }

        /// <summary>
        /// Gets inner workspace object.
        /// </summary>
        public IWorkspace InnerWorkspace
        {
            get
            {
                // Drag-drop listeners are switched on only for an existing workspace; a newly
                // created one is returned without setting this flag.
                if (this.innerWorkSpace != null)
                {
                    this.innerWorkSpace.EnableDragDropGlobalListeners = true;
                }

                // The inner workspace is created lazily on first access and reused after that.
                return this.innerWorkSpace ?? (this.innerWorkSpace = this.Frame.CreateInnerWorkspace("ApplicationWorkArea", true));
            }
        }

        /// <summary>
        /// Gets or sets TemplateBrowserViewModel which contains the Template Browser.
        /// </summary>
        /// <value> The template browser view model. </value>
        [RaisePropertyChanged]
        public ApplicationTemplateBrowser TemplateBrowserViewModel
        {
            get
            {
                return this.templateBrowserViewModel;
            }

            set
            {
                if (this.templateBrowserViewModel != value)
                {
                    this.templateBrowserViewModel = value;
                    this.RaiseViewModelPropertyChanged("TemplateBrowserViewModel");
                }
            }
        }

        /// <summary>
        /// Gets or sets TreeViewBrowserViewModel which contains the Application Tree Browser.
        /// </summary>
        /// <value> The tree view browser view model. </value>
        [RaisePropertyChanged]
        public ApplicationTreeViewBrowser TreeViewBrowserViewModel
        {
            get
            {
                return this.treeViewBrowserViewModel;
            }

            set
            {
                if (this.treeViewBrowserViewModel != value)
                {
                    this.treeViewBrowserViewModel = value;
                    this.RaiseViewModelPropertyChanged("TreeViewBrowserViewModel");
                }
            }
        }

        /// <summary>
        /// Gets or sets the Application Settings view model.
        /// </summary>
        public ApplicationSettings UserSettings
        {
            get
            {
                return this.userSettings;
            }

            private set
            {
                this.userSettings = value;
                this.RaiseViewModelPropertyChanged(() => this.UserSettings);
            }
        }

        /// <summary>
        /// This property indicates if the Application Explorer contains some changes which hasn't been saved.
        /// </summary>
        public bool IsUnsavedChanges { get; set; }

        /// <summary>
        /// Gets or sets SearchTool which contains the Template Browser.
        /// </summary>
        public ApplicationSearchViewModel SearchTool
        {
            get
            {
                return this.searchTool;
            }

            set
            {
                this.searchTool = value;
                this.RaiseViewModelPropertyChanged("SearchTool");
            }
        }

        /// <summary>
        /// Gets or sets value indicating whether it is search context.
        /// </summary>
        public bool IsSearchContext { get; set; }

        /// <summary>
        /// Gets explorer context.
        /// </summary>
        public ApplicationExplorerContext ExplorerContext
        {
            // ExplorerContext and Context cast the same ContextInfo to different types, so
            // whichever one does not match the actual context type throws.
            get { return (ApplicationExplorerContext)((IContextProvider)this.Owner).ContextInfo; }
        }

        /// <summary>
        /// Gets Application context.
        /// </summary>
        public ApplicationContext Context
        {
            get { return (ApplicationContext)((IContextProvider)this.Owner).ContextInfo; }
        }

        /// <summary>
        /// Gets the target FolderViewModel
        /// </summary>
        public FolderViewModel TargetFolderViewModel { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether a new row should be created.
        /// </summary>
        public bool CreateNewRow { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to add after.
        /// </summary>
        public bool AddAfter { get; set; }

        /// <summary>
        /// Gets or sets the last row identifier.
        /// </summary>
        public string LastRowIdentifier { get; set; }

        /// <summary>
        /// Gets HeaderText.
        /// </summary>
        public override string HeaderText
        {
            get
            {
                return Resources.ApplicationTextResources.ApplicationExplorerHeader;
            }
        }

        /// <summary>
        /// Gets SystemsDomainRootViewModel
        /// </summary>
        public override ISystemsDomainRootViewModel DomainRoot
        {
            get { return this.rootViewModel as ISystemsDomainRootViewModel; }
        }

        /// <summary>
        /// Gets or sets a max node per type
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "OK")]
        public Dictionary<Type, int> MaxNodesPerType
        {
            get
            {
                return this.maxNodePerType;
            }

            set
            {
                this.maxNodePerType = value;
                this.RaiseViewModelPropertyChanged(() => this.MaxNodesPerType);
            }
        }

        /// <summary>
        /// Gets the view frame
        /// </summary>
        public IViewFrame Frame
        {
            get { return this.Owner; }
        }

        /// <summary>
        /// It should return the context expected by script when this view model is active/has focus.
        /// </summary>
        /// <returns>The context expected by the script when this view model is active/has focus.</returns>
        protected override IContentContext OverrideContext()
        {
            return new ApplicationExplorerContext(this.Owner);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="model">The explorer where the frame should be created.</param>
        public FrameViewModel(PeSystem model)
            : base(model)
        {
            // This default loading text is replaced with the folder's identifier when the explorer
            // starts from a folder.
            this.LoadingIndicatorInformation = string.Format(CultureInfo.InvariantCulture, "{0} {1}{2}", TextResources.ActionLoading, Resources.ApplicationTextResources.ApplicationExplorerHeader, "...");

            if (this.Frame != null)
            {
                this.Frame.IsGcForced = true;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FrameViewModel"/> class.
        /// </summary>
        /// <param name="explorerRoot">The initial explorerRoot of the explorer.</param>
        /// <param name="system">The explorer where the frame should be created.</param>
        /// <param name="hierarchyLevel">The hierarchy level of the explorerRoot.</param>
        public FrameViewModel(ApplicationFolder explorerRoot, PeSystem system, int hierarchyLevel)
            : this(system)
        {
            // The content root is set before explorerRoot is stored; InitializeComponents later
            // relies on explorerRoot to refresh titles.
            this.SetFrameContentRoot(explorerRoot);
            this.explorerRoot = explorerRoot;
            this.LoadingIndicatorInformation = string.Format(CultureInfo.InvariantCulture, "{0} {1}{2}", TextResources.ActionLoading, explorerRoot.Identifier, "...");
            this.explorerRootHierarchyLevel = hierarchyLevel;
        }

        /// <summary>
        /// Initializes the specified component.
        /// </summary>
        public override void InitializeComponents()
        {
            base.InitializeComponents();
            if (this.explorerRoot != null)
            {
                this.RefreshTitles();
            }
        }

        public override IEnumerable<IClientExtension> Extensions()
        {
            List<IClientExtension> extensions = new List<IClientExtension>();

            extensions.AddRange(base.Extensions());

            IEnumerable<IClientExtension> graphicDesignerExtensions =
                ClientContext.Instance.Host.AppExtension.GetExtensions(
                    e => e.Stage == "Templatization" && e.FrameContentType == typeof(GraphicDesign));

            extensions.AddRange(graphicDesignerExtensions);

            return extensions;
        }

        /// <summary>
        /// Method to trigger loading of the model data context.
        /// This method will be called by the container that is using/hosting this framecontent.
        /// </summary>
        public override void LoadDataContext()
        {
            this.InitializeSearchTool();
            this.TemplateBrowserViewModel = new ApplicationTemplateBrowser(this.Owner);

            var invocation = this.Owner.DomainObjectService.ExecuteQuery(new GetApplicationRoot());

             invocation.ProceedWith(res =>
             {
                 var resultObject = res as ResultObject<ApplicationRoot>;

                 if (resultObject != null)
                 {
                     var physicalLevels = resultObject.Result.UserSettings.PhysicalLevels;

                     this.userSettingsModel = resultObject.Result.UserSettings;

                     var count = 0;

                     // This is the map used to set the physical level on every hierarchy level
                     // -1 here means: no level setting
                     this.levelSettingsMap = physicalLevels.ToDictionary(physicalLevel => ++count, physicalLevel => physicalLevel.PhysicalModelLevel);

                     this.Handler = resultObject.Result;
                     this.UpdateTemplateHandler = resultObject.Result;

                     this.TreeViewBrowserViewModel = new ApplicationTreeViewBrowser(this.Owner, this.levelSettingsMap, this.explorerRootHierarchyLevel);

                     // Subscribe to LoadCompleteEvent to open and navigate into Tree
                     this.TreeViewBrowserViewModel.LoadCompleteEvent += this.OpenAndNavigateintoTree;

                     if (this.explorerRoot != null)
                     {
                         this.rootViewModel = this.ViewModelFactory.CreateViewModel<FolderViewModel>(
                                             this.explorerRoot,
                                             this.Owner,
                                             null,
                                             new FolderViewModelConstructionInfo(this.levelSettingsMap)
                                                                         {
                                                                             HierarchyLevel = this.explorerRootHierarchyLevel,
                                                                             Owner = null,
                                                                             IsExpanded = true
                                                                         });
                         // Falls back to the plain folder icon when no physical level is set for
                         // the root's hierarchy level.
                         this.rootViewModel.IconResourceKey = this.levelSettingsMap.ContainsKey(this.explorerRootHierarchyLevel) ? ApplicationUtilities.IconResourceKey(this.levelSettingsMap[this.explorerRootHierarchyLevel]) : "Folder";

                         this.explorerRoot.PropertyChanged += this.OnApplicationFolderPropertyChanged;
                         this.UpdateTitleBarText();
                     }
                     else
                     {
                         /* Set the model which represents the inner most root object for this frame. As we are loading all application
                          * data from root, setting it as root. PE Explorer which starts from a folder, will set the folder (instead of
                          * loading complete application root.*/
                         this.SetFrameContentRoot(resultObject.Result);

                         var rootVM = this.ViewModelFactory.CreateViewModel<RootViewModel>(
                                    resultObject.Result,
                                    this.Owner,
                                    null,
                                    new FolderViewModelConstructionInfo(this.levelSettingsMap) { Owner = null });
                         rootVM.System = this.Model.Identifier;
                         rootVM.Key = this.Model.Key;
                         rootVM.Description = Resources.ApplicationTextResources.ApplicationExplorerHeader;
                         this.rootViewModel = rootVM;
                         this.Frame.TitleToolTip = this.TitleBarText;
                     }

                     this.ItemsSource.Add(this.rootViewModel);
                 }

                 // This runs even when the result is not an ApplicationRoot;
                 // LoadDataContextFinished then reads userSettingsModel, which would still be null
                 // in that case.
                 this.LoadDataContextFinished();
             });
        }

        /// <summary>
        /// Method used to create the Search Tool for Application Explorer.
        /// </summary>
        protected void InitializeSearchTool()
        {
            this.SearchTool = new SearchApplicationExplorerViewModel(this.Frame);
        }

        /// <summary>
        /// Method to get the proper path for navigation to the root folder of the explorer.
        /// </summary>
        /// <param name="pathIncludingApplicationRoot">Full path of the folder.</param>
        /// <param name="explorerViewModel">Item which should be the root of the explorer.</param>
        /// <returns>The path of the explorer root folder in the application.</returns>
        private static string GetPathOfExplorerRootFolder(string pathIncludingApplicationRoot, IExplorerTreeItemViewModel explorerViewModel)
        {
            string pathExcludingComputer = ((FolderViewModel)explorerViewModel).FullPath;
            var indexOfRootFolder = pathExcludingComputer.LastIndexOf(explorerViewModel.Identifier, StringComparison.CurrentCulture);
            pathExcludingComputer = pathExcludingComputer.Remove(indexOfRootFolder).Replace("\\", '|'.ToString());

            return pathIncludingApplicationRoot.Replace(pathExcludingComputer, string.Empty);
        }

        /// <summary>
        /// Method to navigate to an Folder object in the Folder hierarchy.
        /// </summary>
        /// <param name="navigateFolder"> Navigate folder information. </param>
        public void NavigateToFolder(Folder navigateFolder)
        {
            var folderFullPath = ApplicationUtilities.GetFullPath(navigateFolder);
            var pathlist = folderFullPath.Split('|');
            var folderViewModel = this.rootViewModel;

            folderViewModel.IsExpanded = true;
            var count = pathlist.Count();

            if (!folderViewModel.IsRoot)
            {
                folderFullPath = GetPathOfExplorerRootFolder(folderFullPath, folderViewModel);
                pathlist = folderFullPath.Split('|');
                count = pathlist.Count();
            }

            // Intermediate segments are expanded one by one; after a miss folderViewModel stays
            // null, and the walk stops there.
            for (int i = 1; i < count - 1 && folderViewModel != null; i++)
            {
                folderViewModel = GetBaseItemViewModelByIdentifier(folderViewModel, pathlist[i]);

                if (folderViewModel != null)
                {
                    folderViewModel.IsExpanded = true;
                }
            }

            if (this.IsSearchContext && folderViewModel == null)
            {
                this.DeleteFolderFromSearchResult(navigateFolder, Resources.ApplicationTextResources.SearchNavigateAction);
                this.IsSearchContext = false;
                return;
            }

            var selectedFolderViewModel = default(ExplorerTreeItemViewModel);
            if (count > 1 && folderViewModel != null)
            {
                selectedFolderViewModel = (BaseItemViewModel)GetBaseItemViewModelByIdentifier(folderViewModel, pathlist[count - 1]);
            }
            else
            {
                selectedFolderViewModel = (BaseItemViewModel)folderViewModel;
            }

            // Set the folder view model as selected
            if (selectedFolderViewModel != null)
            {
                selectedFolderViewModel.IsSelected = true;

                this.NavigateToApplicationBrowserFolder(navigateFolder, folderFullPath);
            }
            else if (this.IsSearchContext)
            {
                this.DeleteFolderFromSearchResult(navigateFolder, Resources.ApplicationTextResources.SearchNavigateAction);
                this.IsSearchContext = false;
            }
        }

        /// <summary>
        /// Method to check whether the TreeViewBrowser is in GridMode .
        /// </summary>
        /// <returns> Returns true if it is GridMode otherwise false. </returns>
        public bool IsBrowserInGridMode()
        {
            return this.TreeViewBrowserViewModel.BrowserItemsMode == BrowserItemsControlMode.Grid;
        }

        /// <summary>
        /// Called when [user settings property changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs" /> instance containing the event data.</param>
        private void OnUserSettingsPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Called when [application folder property changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs" /> instance containing the event data.</param>
        private void OnApplicationFolderPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Identifier")
            {
                this.RefreshTitles();
            }
        }

        /// <summary>
        /// Refreshes the titles.
        /// Identifier of the 'model' may have changed so refresh title and titletooltip values.
        /// </summary>
        private void RefreshTitles()
        {
            if (this.explorerRoot != null)
            {
                this.Title = this.explorerRoot.Identifier;
                this.TitleBarText = string.Format(CultureInfo.InvariantCulture, "{0} : {1}", this.explorerRoot.Identifier, this.HeaderText);
                this.UpdateTitleBarText();
            }
        }

        /// <summary>
        /// After LoadDataContext is done, call base's method implementation
        /// </summary>
        protected override void LoadDataContextFinished()
        {
            base.LoadDataContextFinished();

            // The loading text is cleared at background priority, after pending UI work has run.
            System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, (Action)this.ClearLoadingInformation);

            this.UserSettings = this.ViewModelFactory.CreateViewModel<ApplicationSettings>(this.userSettingsModel, this.Owner, null, null);
            this.UserSettings.PhysicalModelChanged += this.OnUserSettingsPhysicalModelChanged;

            // Subscriptions made here are removed in CleanUpmanagedResources; the guard there
            // relies on UserSettings being set, which happens only here.
            this.userSettingsModel.PropertyChanged += this.OnUserSettingsPropertyChanged;
            this.UserSettings.LoadData();

            // Both browsers load at background priority, so the explorer tree shows first.
            Utilities.WPF.DispatchHelper.DispatcherQueueBackground(
                () => this.TemplateBrowserViewModel.LoadData(new GetRoot(), "ApplicationTemplateBrowser"));
            Utilities.WPF.DispatchHelper.DispatcherQueueBackground(
                () =>
                    {
                        if (this.explorerRoot == null)
                        {
                            this.TreeViewBrowserViewModel.LoadData<ApplicationRoot>(new GetApplicationRoot(), "ApplicationExplorer");
                        }
                        else
                        {
                            this.TreeViewBrowserViewModel.LoadData(this.explorerRoot, "ApplicationExplorer");
                        }
                    });
        }

        /// <summary>
        /// Called when user settings physical model changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="PhysicalModelChangedEventArgs"/> instance containing the event data.</param>
        private void OnUserSettingsPhysicalModelChanged(object sender, PhysicalModelChangedEventArgs e)
        {
            // The map is shared with the tree browser and folder view models, so this update also
            // affects items created later.
            this.levelSettingsMap[e.LevelId] = e.PhysicalModelLevel;

            var levelItems = from l in this.TreeViewBrowserViewModel.TreeRoot.AllChildren.ToList()
                             where l.ViewModel.Model.GetType() == typeof(ApplicationFolder)
                             select l;

            levelItems = levelItems.ToList();

            // Every child selected by the query must be a LazyApplicationFolderViewModel, or Cast
            // throws while iterating.
            foreach (var loadedLevelItem in levelItems.Cast<LazyApplicationFolderViewModel>())
            {
                // Level 1 items are the top-level folders themselves; deeper levels are reached by
                // recursing only into expanded children.
                if (e.LevelId == 1)
                {
                    var folderViewModel = (FolderViewModel)loadedLevelItem.ViewModel;
                    folderViewModel.IconResourceKey = ApplicationUtilities.IconResourceKey(e.PhysicalModelLevel);
                    this.UpdateFrameIcon(ApplicationUtilities.IconResourceKey(e.PhysicalModelLevel), folderViewModel);
                }
                else
                {
                    if (loadedLevelItem != null && loadedLevelItem.IsExpanded && loadedLevelItem.HasValidChildren)
                    {
                        this.ReeViewIconChange(loadedLevelItem, e.LevelId, ApplicationUtilities.IconResourceKey(e.PhysicalModelLevel));
                    }
                }
            }
        }

        private void UpdateFrameIcon(string icon, FolderViewModel loadedLevelItem)
        {
            // --Also on Frames
            foreach (var frame in this.InnerWorkspace.AllFrames)
            {
                // Takes the view..
                var tab = VisualTreeHelperEx.FindVisualChild<CloseableTabItem>(frame.ViewContent);
                // Tabs are found through each frame's host control; only folder-properties content
                // showing this folder gets the new icon.
                var frameHostControl = VisualTreeHelperEx.FindVisualAncestorOfType<FrameHostControl>(frame.ViewContent);
                if (frameHostControl != null)
                {
                    foreach (CloseableTabItem item in frameHostControl.Items)
                    {
                        FolderPropertiesFrameContent content = GetFrameContent(item);
                        if (content != null)
                        {
                            if (content.ViewModel.Model == loadedLevelItem.Model)
                            {
                                frame.IconResourceKey = icon;
                                item.IconResourceKey = frame.IconResourceKey;
                                // Reapplying the template makes the tab redraw with the new icon.
                                item.OnApplyTemplate();
                            }
                        }
                    }
                }
            }
        }

        private static FolderPropertiesFrameContent GetFrameContent(ContentControl tabitem)
        {
            if (tabitem == null)
            {
                return null;
            }

            if (tabitem.Content is FrameContent)
            {
                FolderPropertiesFrameContent frameContent = tabitem.Content as FolderPropertiesFrameContent;
                if (frameContent != null)
                {
                    return frameContent;
                }

                return null;
            }
            else
            {
                // Content that is not a frame content is assumed to be another ContentControl, and
                // is unwrapped recursively.
                return GetFrameContent((ContentControl)tabitem.Content);
            }
        }

        private void ReeViewIconChange(LazyApplicationFolderViewModel loadedLevelItem, int levelId, string icon)
        {
            var levelItems = from l in loadedLevelItem.AllChildren.ToList()
                             where l.ViewModel.Model.GetType() == typeof(ApplicationFolder)
                             select l;
            this.LoopToChangeIcon(levelId, icon, levelItems.Cast<LazyApplicationFolderViewModel>());
        }

        private void LoopToChangeIcon(int levelId, string icon, IEnumerable<LazyApplicationFolderViewModel> loadedLevelItems)
        {
            foreach (var loadedLevelItem in loadedLevelItems)
            {
                if (loadedLevelItem.HierarchyLevel == levelId)
                {
                    var folderViewModel = (FolderViewModel)loadedLevelItem.ViewModel;
                    folderViewModel.IconResourceKey = icon;
                    this.UpdateFrameIcon(icon, folderViewModel);
                }
                else
                {
                    // Eight or higher levels do not follow physical model.
                    if (loadedLevelItem.HierarchyLevel > 7)
                    {
                        return;
                    }

                    if (loadedLevelItem.IsExpanded && loadedLevelItem.HasValidChildren)
                    {
                        var levelItems = from l in loadedLevelItem.AllChildren.ToList()
                                         where l.ViewModel.Model.GetType() == typeof(ApplicationFolder)
                                         select l;

                        this.LoopToChangeIcon(levelId, icon, levelItems.Cast<LazyApplicationFolderViewModel>());
                    }
                }
            }
        }

        /// <summary>
        /// Cleans up managed resources.
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            if (this.explorerRoot != null)
            {
                this.explorerRoot.PropertyChanged -= this.OnApplicationFolderPropertyChanged;
            }

            // FrameClosing is set after the root listener is removed and before settings are
            // disposed.
            this.FrameClosing = true;

            if (this.UserSettings != null)
            {
                this.userSettingsModel.PropertyChanged -= this.OnUserSettingsPropertyChanged;
                this.UserSettings.PhysicalModelChanged -= this.OnUserSettingsPhysicalModelChanged;
                this.UserSettings.Dispose();
            }

            if (this.TemplateBrowserViewModel != null)
            {
                this.TemplateBrowserViewModel.Dispose();
            }

            base.CleanUpmanagedResources();
        }

        /// <summary>
        /// Method to navigate to an Instance object in the Folder hierarchy.
        /// </summary>
        /// <param name="instance"> Navigate instance information. </param>
        public void NavigateToInstance(Instance instance)
        {
            var instanceParentFullPath = ApplicationUtilities.GetFullPath(instance.Parent);
            // Paths are '|'-separated with the application root first, so index 0 is skipped
            // during the walk and the last entry is the target.
            var pathlist = instanceParentFullPath.Split('|');
            BaseItemViewModel instanceParentFolder = null;
            int count = pathlist.Count();
            if (count > 1)
            {
                var rootFolderViewModel = this.rootViewModel;
                rootFolderViewModel.IsExpanded = true;

                if (!rootFolderViewModel.IsRoot)
                {
                    instanceParentFullPath = GetPathOfExplorerRootFolder(instanceParentFullPath, rootFolderViewModel);
                    pathlist = instanceParentFullPath.Split('|');
                    count = pathlist.Count();
                }

                for (int i = 1; i < count - 1 && rootFolderViewModel != null; i++)
                {
                    rootFolderViewModel = GetBaseItemViewModelByIdentifier(rootFolderViewModel, pathlist[i]);
                    if (rootFolderViewModel != null)
                    {
                        rootFolderViewModel.IsExpanded = true;
                    }
                }

                if (rootFolderViewModel != null)
                {
                    instanceParentFolder = count > 1 ? (BaseItemViewModel)GetBaseItemViewModelByIdentifier(rootFolderViewModel, pathlist[count - 1]) : (BaseItemViewModel)this.rootViewModel;
                }
            }
            else
            {
                instanceParentFolder = (BaseItemViewModel)this.rootViewModel;
            }

            if (this.IsSearchContext && instanceParentFolder == null)
            {
                this.DeleteInstanceFromSearchResult(instance, Resources.ApplicationTextResources.SearchNavigateAction);
                this.IsSearchContext = false;
                return;
            }

            // Do the following only if we could find the parent folder.
            if (instanceParentFolder != null)
            {
                instanceParentFolder.IsSelected = true;
                instanceParentFolder.ExpandInnerContent();

                // Grid selection waits until the inner content has been created by
                // ExpandInnerContent at background priority.
                DispatchHelper.DispatcherQueueBackground(
                    () =>
                    {
                        InnerContentViewModel innerContent = instanceParentFolder.InnerWorkspace.FrameContentOfType<InnerContentViewModel>();
                        if (innerContent != null)
                        {
                            if (!innerContent.Owner.IsActive)
                            {
                                innerContent.Owner.IsActive = true;
                            }

                            // Set the selected item into view. This works only when next time the child property updated.
                            var children = (ICollection<InstanceViewModel>)innerContent.GridItems;
                            if (children != null)
                            {
                                InstanceViewModel instanceVM = children.FirstOrDefault(x => x.Identifier == instance.Identifier && x.TemplateIdentifier == instance.Template.Identifier);
                                foreach (var child in children)
                                {
                                    child.IsSelected = false;
                                }

                                if (instanceVM != null)
                                {
                                    innerContent.BringToView = instanceVM;

                                    // A workaround since the selectedChild doesnt return proper results.
                                    if (innerContent.GridItemNotFound && this.showingItemUnableToNavigateMsg)
                                    {
                                        this.ShowItemUnableToNavigateMessage(instanceVM.Identifier);
                                    }

                                    this.showingItemUnableToNavigateMsg = false;
                                    instanceVM.IsSelected = true;
                                }
                                else
                                {
                                    this.showingItemUnableToNavigateMsg = false;
                                    this.DeleteInstanceFromSearchResult(instance, Resources.ApplicationTextResources.SearchNavigateAction);
                                    this.IsSearchContext = false;
                                }
                            }
                        }
                        else
                        {
                            // Happens when an post-load concurrent call is made to show the item not found message.
                            if (this.showingItemUnableToNavigateMsg)
                            {
                                this.ShowItemUnableToNavigateMessage(instance.Identifier);
                                this.showingItemUnableToNavigateMsg = false;
                            }
                        }
                    });
            }

            // Before the tree has loaded, the instance is kept and navigation is replayed from
            // OpenAndNavigateintoTree.
            if (this.TreeViewBrowserViewModel.TreeRoot != null)
            {
                this.NavigateToApplicationBrowserInstance(instance, instanceParentFullPath);
            }
            else
            {
                this.instanceValue = instance;
            }
        }

        /// <summary>
        /// Navigate to Links Editor of the specified instance.
        /// </summary>
        /// <param name="instance">The instance.</param>
        /// <param name="containerKey">The container key.</param>
        /// <param name="projectKey">The project key.</param>
        /// <param name="facetKey">The facet key.</param>
        public void NavigateToLinksEditor(Instance instance, long containerKey, long projectKey, long facetKey)
        {
            var instanceParentFullPath = ApplicationUtilities.GetFullPath(instance.Parent);
            var pathlist = instanceParentFullPath.Split('|');
            BaseItemViewModel instanceParentFolder = null;
            int count = pathlist.Count();
            if (count > 1)
            {
                var rootFolderViewModel = this.rootViewModel;
                rootFolderViewModel.IsExpanded = true;

                if (!rootFolderViewModel.IsRoot)
                {
                    instanceParentFullPath = GetPathOfExplorerRootFolder(instanceParentFullPath, rootFolderViewModel);
                    pathlist = instanceParentFullPath.Split('|');
                    count = pathlist.Count();
                }

                for (int i = 1; i < count - 1 && rootFolderViewModel != null; i++)
                {
                    rootFolderViewModel = GetBaseItemViewModelByIdentifier(rootFolderViewModel, pathlist[i]);
                    if (rootFolderViewModel != null)
                    {
                        rootFolderViewModel.IsExpanded = true;
                    }
                }

                if (rootFolderViewModel != null)
                {
                    instanceParentFolder = count > 1 ? (BaseItemViewModel)GetBaseItemViewModelByIdentifier(rootFolderViewModel, pathlist[count - 1]) : (BaseItemViewModel)this.rootViewModel;
                }
            }
            else
            {
                instanceParentFolder = (BaseItemViewModel)this.rootViewModel;
            }

            // Do the following only if we could find the parent folder.
            if (instanceParentFolder != null)
            {
                instanceParentFolder.IsSelected = true;
                instanceParentFolder.ExpandInnerContent();
                DispatchHelper.DispatcherQueueBackground(() =>
                    {
                        InnerContentViewModel innerContent = instanceParentFolder.InnerWorkspace.FrameContentOfType<InnerContentViewModel>();

                        if (innerContent != null)
                        {
                            if (!innerContent.Owner.IsActive)
                            {
                                innerContent.Owner.IsActive = true;
                            }

                            // Set the selected item into view. This works only when next time the child property updated.
                            var children = (ICollection<InstanceViewModel>)innerContent.GridItems;
                            if (children != null)
                            {
                                InstanceViewModel instanceVM = children.FirstOrDefault(x => x.Identifier == instance.Identifier && x.TemplateIdentifier == instance.Template.Identifier);
                                foreach (var child in children)
                                {
                                    child.IsSelected = false;
                                }

                                if (instanceVM != null)
                                {
                                    innerContent.BringToView = instanceVM;

                                    // A workaround since the selectedChild doesnt return proper results.
                                    if (innerContent.GridItemNotFound && this.showingItemUnableToNavigateMsg)
                                    {
                                        this.ShowItemUnableToNavigateMessage(instanceVM.Identifier);
                                    }

                                    this.showingItemUnableToNavigateMsg = false;
                                    instanceVM.IsSelected = true;
                                    instanceVM.OpenLinksEditor(true, containerKey, projectKey, facetKey);
                                }
                            }
                        }
                        else
                        {
                            // Happens when an post-load concurrent call is made to show the item not found message.
                            if (this.showingItemUnableToNavigateMsg)
                            {
                                this.ShowItemUnableToNavigateMessage(instance.Identifier);
                                this.showingItemUnableToNavigateMsg = false;
                            }
                        }
                    });
            }

            if (this.TreeViewBrowserViewModel.TreeRoot != null)
            {
                this.NavigateToApplicationBrowserInstance(instance, instanceParentFullPath);
            }
            else
            {
                this.instanceValue = instance;
            }
        }

        /// <summary>
        /// Called when LoadCompleteEvent is raised.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void OpenAndNavigateintoTree(object sender, EventArgs e)
        {
            if (this.instanceValue != null)
            {
                var instanceParentFullPath = ApplicationUtilities.GetFullPath(this.instanceValue.Parent);
                if (!this.rootViewModel.IsRoot)
                {
                    instanceParentFullPath = GetPathOfExplorerRootFolder(instanceParentFullPath, this.rootViewModel);
                }

                this.NavigateToApplicationBrowserInstance(this.instanceValue, instanceParentFullPath);
                this.instanceValue = null;

                // Unsubscribe from LoadComplete event after use
                this.TreeViewBrowserViewModel.LoadCompleteEvent -= this.OpenAndNavigateintoTree;
            }
        }

        /// <summary>
        /// Deletes the Folder from search result.
        /// </summary>
        /// <param name="navigateFolder">The navigate folder.</param>
        /// <param name="context">Specifies the context category for which the error message should be displayed.</param>
        private void DeleteFolderFromSearchResult(Folder navigateFolder, string context)
        {
            // The frame content root must be an ApplicationFolder; this cast fails otherwise.
            var applicationFolder = (ApplicationFolder)this.FrameContentRoot;
            var folderPath = ApplicationUtilities.GetFullPathSeparatedByBackslash(navigateFolder);

            if (!string.IsNullOrWhiteSpace(folderPath) && folderPath.StartsWith("Root", StringComparison.OrdinalIgnoreCase))
            {
                // Only the leading "Root" is swapped for the database name.
                folderPath = applicationFolder.Database + folderPath.Substring("Root".Length);
            }

            string detailedMessage = string.Format(CultureInfo.CurrentCulture, Resources.ApplicationTextResources.SearchedFolderNotFound, folderPath);

            StringBuilder messageBoxHeader = new StringBuilder();
            messageBoxHeader.AppendFormat("{0}: {1}", navigateFolder.Identifier, context);

            ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(
                this.Frame,
                detailedMessage,
                messageBoxHeader.ToString(),
                "Folder",
                MessageBoxButton.OK,
                MessageBoxImage.Information,
                MessageBoxResult.OK);

            this.SearchTool.DeleteSelectedItem();
        }

        /// <summary>
        /// Deletes the Instance from search result.
        /// </summary>
        /// <param name="instance">The instance dummy object.</param>
        /// <param name="context">Specifies the context category for which the error message should be displayed.</param>
        public void DeleteInstanceFromSearchResult(Instantiation.BaseEntity instance, string context)
        {
            var applicationFolder = (ApplicationFolder)this.FrameContentRoot;
            var instancePath = ApplicationUtilities.GetFullPathSeparatedByBackslash(instance);

            if (!string.IsNullOrWhiteSpace(instancePath) && instancePath.StartsWith("Root", StringComparison.OrdinalIgnoreCase))
            {
                instancePath = applicationFolder.Database + instancePath.Substring("Root".Length);
            }

            StringBuilder messageBoxHeader = new StringBuilder();
            messageBoxHeader.AppendFormat("{0}: {1}", instance.Identifier, context);

            string msg = string.Format(CultureInfo.CurrentCulture, Resources.ApplicationTextResources.SearchedInstanceNotFound, instancePath);

            ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(
                this.Frame,
                msg,
                messageBoxHeader.ToString(),
                "TwsCompositeAppDesign",
                MessageBoxButton.OK,
                MessageBoxImage.Information,
                MessageBoxResult.OK);

            this.SearchTool.DeleteSelectedItem();
        }

        /// <summary>
        /// This method is used to open the Folder in the FolderProperties Editor
        /// </summary>
        /// <param name="navigateFolder">The navigateFolder.</param>
        public void EditFolder(Folder navigateFolder)
        {
            var folderFullPath = ApplicationUtilities.GetFullPath(navigateFolder);
            var pathlist = folderFullPath.Split('|');
            var folderViewModel = this.rootViewModel;

            folderViewModel.IsExpanded = true;
            if (!folderViewModel.IsRoot)
            {
                folderFullPath = GetPathOfExplorerRootFolder(folderFullPath, folderViewModel);
                pathlist = folderFullPath.Split('|');
            }

            for (int i = 1; i < pathlist.Count() - 1 && folderViewModel != null; i++)
            {
                folderViewModel = GetBaseItemViewModelByIdentifier(folderViewModel, pathlist[i]);

                if (folderViewModel != null)
                {
                    folderViewModel.IsExpanded = true;
                }
            }

            if (this.IsSearchContext && folderViewModel == null)
            {
                this.DeleteFolderFromSearchResult(navigateFolder, Resources.ApplicationTextResources.SearchEditAction);
                this.IsSearchContext = false;
                return;
            }

            var editFolderViewModel = default(IExplorerTreeItemViewModel);
            if (pathlist.Count() > 1 && folderViewModel != null)
            {
                editFolderViewModel = GetBaseItemViewModelByIdentifier(folderViewModel, pathlist[pathlist.Count() - 1]);
            }
            else
            {
                editFolderViewModel = (BaseItemViewModel)folderViewModel;
            }

            if (editFolderViewModel != null)
            {
                var item = (BaseItemViewModel)editFolderViewModel;
                item.IsSelected = true;

                ILazyItemViewModel instanceSelected = this.GetFolderFromApplicationTreeView(folderFullPath, this.TreeViewBrowserViewModel.TreeRoot, navigateFolder);
                this.TreeViewBrowserViewModel.BringSelectedItemToView = instanceSelected;

                var currentFrame = this.InnerWorkspace.AllFrames.FirstOrDefault(x => x.IsActive);
                var folderVM = item as FolderViewModel;

                if (currentFrame != null && folderVM != null)
                {
                    // FrameIndex is set to the current frame count, so the properties frame opens
                    // after the existing frames.
                    folderVM.FrameIndex = currentFrame.Owner.Frames.Count;
                }

                if (folderVM != null)
                {
                    folderVM.IsOpenedByRightClick = true;
                }

                item.ShowProperties();
            }
            else
            {
                if (this.IsSearchContext)
                {
                    this.DeleteFolderFromSearchResult(navigateFolder, Resources.ApplicationTextResources.SearchEditAction);
                    this.IsSearchContext = false;
                }
            }
        }

        /// <summary>
        /// This method is used to open the Instance in the InstanceEditor
        /// </summary>
        /// <param name="instance">The instance.</param>
        public void EditInstance(Instance instance)
        {
            var instanceParentFullPath = ApplicationUtilities.GetFullPath(instance.Parent);
            var pathlist = instanceParentFullPath.Split('|');
            BaseItemViewModel instanceParentFolder = null;
            if (pathlist.Count() > 1)
            {
                var folderViewModel = this.rootViewModel;
                folderViewModel.IsExpanded = true;

                if (!folderViewModel.IsRoot)
                {
                    instanceParentFullPath = GetPathOfExplorerRootFolder(instanceParentFullPath, folderViewModel);
                    pathlist = instanceParentFullPath.Split('|');
                }

                for (int i = 1; i < pathlist.Count() - 1 && folderViewModel != null; i++)
                {
                    folderViewModel = GetBaseItemViewModelByIdentifier(folderViewModel, pathlist[i]);
                    if (folderViewModel != null)
                    {
                        folderViewModel.IsExpanded = true;
                    }
                }

                if (folderViewModel != null)
                {
                    instanceParentFolder = pathlist.Count() > 1 ? (BaseItemViewModel)GetBaseItemViewModelByIdentifier(folderViewModel, pathlist[pathlist.Count() - 1]) : (BaseItemViewModel)this.rootViewModel;
                }
            }
            else
            {
                instanceParentFolder = (BaseItemViewModel)this.rootViewModel;
            }

            if (this.IsSearchContext && instanceParentFolder == null)
            {
                this.DeleteInstanceFromSearchResult(instance, Resources.ApplicationTextResources.SearchEditAction);
                this.IsSearchContext = false;
                return;
            }

            DispatchHelper.DispatcherQueueBackground(() =>
            {
                ILazyItemViewModel itemViewModel;

                if (this.TreeViewBrowserViewModel.BrowserItemsMode == BrowserItemsControlMode.Tree)
                {
                    itemViewModel = this.GetInstanceFromTreeView(instanceParentFullPath, this.TreeViewBrowserViewModel.TreeRoot, instance);
                }
                else
                {
                    // In grid mode the instance is matched by reference against the grid's source
                    // collection.
                    itemViewModel = ((IEnumerable<ILazyItemViewModel>)this.TreeViewBrowserViewModel.GridCollectionView.View.SourceCollection).FirstOrDefault(i => i.Model == instance);
                }

                InstanceViewModel instVM = itemViewModel != null ? itemViewModel.ViewModel as InstanceViewModel : null;
                if (instVM != null)
                {
                    instVM.IsOpenedByRightClick = false;
                    this.TreeViewBrowserViewModel.BringSelectedItemToView = itemViewModel;

                    instVM.ShowProperties();
                }
                else
                {
                    if (this.IsSearchContext)
                    {
                        this.DeleteInstanceFromSearchResult(instance, Resources.ApplicationTextResources.SearchEditAction);
                        this.IsSearchContext = false;
                    }
                }
            });
        }

        /// <summary>
        /// Get the filer item
        /// </summary> 
        /// <param name="viewmodel"> The view models</param> 
        /// <param name="identifier"> The identifier</param> 
        /// <returns> Returns the item or null if not found</returns>
        private static IExplorerTreeItemViewModel GetBaseItemViewModelByIdentifier(IExplorerTreeItemViewModel viewmodel, string identifier)
        {
            // Identifiers are matched exactly; the first child that matches wins, and every child
            // must be a BaseItemViewModel.
            return ((System.Collections.IEnumerable)viewmodel.Children).Cast<IExplorerTreeItemViewModel>().FirstOrDefault(item => ((BaseItemViewModel)item).Identifier == identifier);
        }

        /// <summary>
        /// Method to change the current mode of ApplicationBrowser to TreeViewMode and open the given Instance into Instance Grid.
        /// </summary>
        /// <param name="instance">Instance which needs to be opened.</param>
        /// <param name="path">parent path.</param>
        private void NavigateToApplicationBrowserInstance(Instance instance, string path)
        {
            ILazyItemViewModel instanceSelected = null;
            if (this.IsBrowserInGridMode())
            {
                instanceSelected = this.TreeViewBrowserViewModel.FilteredItems.FirstOrDefault(item => item.Model == instance);
                if (instanceSelected == null && !this.showingItemUnableToNavigateMsg)
                {
                    this.showingItemUnableToNavigateMsg = true;
                }
            }
            else
            {
                instanceSelected = this.GetInstanceFromTreeView(path, this.TreeViewBrowserViewModel.TreeRoot, instance);
            }

            // Setting null first forces a change notification even when the same item is selected
            // again.
            this.TreeViewBrowserViewModel.BringSelectedItemToView = null;
            this.TreeViewBrowserViewModel.BringSelectedItemToView = instanceSelected;
            if (instanceSelected == null)
            {
                this.ShowItemUnableToNavigateMessage(instance.Identifier);
            }
            else
            {
                this.ActivateProperties(instanceSelected);
            }

            if (!this.IsBrowserInGridMode())
            {
                this.IsNavigationInProgress(instance);
            }
        }

        /// <summary>
        /// Activates the properties.
        /// </summary>
        /// <param name="itemViewModel">The instance view model.</param>
        private void ActivateProperties(ILazyItemViewModel itemViewModel)
        {
            ApplicationInstance instance = itemViewModel.Model as ApplicationInstance;
            // This uses the backing field, so it throws if the inner workspace was never created.
            foreach (var frame in this.innerWorkSpace.AllFrames)
            {
                var content = frame.Content as InstanceEditor.FrameViewModel;
                var folderContent = frame.Content.FrameContentRoot as ApplicationFolder;
                if (instance != null)
                {
                    if (content == null || (((ViewModelBase)content.SelectedElementItem).Model as Data.Entity).Key != (itemViewModel.Model as Data.Entity).Key)
                    {
                        continue;
                    }

                    frame.Activate();
                    break;
                }
                else
                {
                    if (folderContent != null && folderContent.Key == (itemViewModel.Model as Data.Entity).Key)
                    {
                        frame.Activate();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the instance from tree view.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="parent">The parent.</param>
        /// <param name="instance">The instance.</param>
        /// <returns>ILazyItemViewModel.</returns>
        /// <remarks>Recursive method</remarks>
        private ILazyItemViewModel GetInstanceFromTreeView(string path, ILazyParentViewModel parent, Instance instance)
        {
            ILazyItemViewModel instanceSelected = null;
            if (parent != null)
            {
                if (!parent.IsExpanded)
                {
                    parent.IsExpanded = true;
                }

                string[] pathlist = path.Split('|');
                if (pathlist.Count() > 1)
                {
                    var childInstance = parent.FilteredChildren.OfType<ILazyParentViewModel>().FirstOrDefault(i => ((Folder)i.Model).Identifier == pathlist[1]);
                    // Removing the first segment plus its separator moves one level down. For
                    // example, "Root|A|B" becomes "A|B", and then "B", at which point only the
                    // instance itself is searched.
                    instanceSelected = this.GetInstanceFromTreeView(path.Remove(0, pathlist[0].Length + 1), (ILazyParentViewModel)childInstance, instance);
                    if (instanceSelected == null)
                    {
                        this.showingItemUnableToNavigateMsg = true;
                    }
                }
                else
                {
                    instanceSelected = parent.FilteredChildren.FirstOrDefault(i => i.Model == instance);

                    if (instanceSelected == null)
                    {
                        this.showingItemUnableToNavigateMsg = true;
                    }
                }
            }

            return instanceSelected;
        }

        /// <summary>
        /// Method to navigate in the Application Browser to a particular folder.
        /// </summary>
        /// <param name="navigateFolder"> Instance folder object. </param>
        /// <param name="path">parent path of the element  </param>
        private void NavigateToApplicationBrowserFolder(Folder navigateFolder, string path)
        {
            ILazyItemViewModel instanceSelected = this.GetFolderFromApplicationTreeView(path, this.TreeViewBrowserViewModel.TreeRoot, navigateFolder);
            this.TreeViewBrowserViewModel.BringSelectedItemToView = instanceSelected;
            this.TreeViewBrowserViewModel.SelectedItemInstance = instanceSelected;

            if (instanceSelected == null)
            {
                this.ShowItemUnableToNavigateMessage(navigateFolder.Identifier);
            }
            else
            {
                this.ActivateProperties(instanceSelected);
            }

            if (!this.IsBrowserInGridMode())
            {
                this.IsNavigationInProgress(navigateFolder);
            }
        }

        /// <summary>
        /// Shows the item unable to navigate message.
        /// </summary>
        /// <param name="identifier">The identifier.</param>
        private void ShowItemUnableToNavigateMessage(string identifier)
        {
            // The flag is set for the duration of the blocking message and cleared afterwards.
            this.showingItemUnableToNavigateMsg = true;

            string msg = string.Format(CultureInfo.CurrentCulture, TextResources.NavigationCouldNotBePerformedDueTofilterMessage, identifier);

            StringBuilder messageBoxHeader = new StringBuilder();
            messageBoxHeader.AppendFormat("{0}: {1}", identifier, Resources.ApplicationTextResources.SearchNavigateAction);

            ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(
                null,
                msg,
                messageBoxHeader.ToString(),
                "StruxureWareGreenLogo16",
                MessageBoxButton.OK,
                MessageBoxImage.Information,
                MessageBoxResult.OK);

            this.showingItemUnableToNavigateMsg = false;
        }

        /// <summary>
        /// Method to identify whether we are asking to navigate to an item which is being opened.
        /// </summary>
        /// <param name="item">Folder instance which we intend to navigate .</param>
        /// <returns>true if the item is being opened.</returns>
        private bool IsNavigationInProgress(object item)
        {
            bool isInProgress = false;

            // Check if we are in the middle of another navigate.
            // Then show a message.
            string msg = string.Empty;
            string identifier = string.Empty;
            if (this.TreeViewBrowserViewModel.ItemNavigationInProgress)
            {
                isInProgress = true;
                var folder = item as Folder;
                if (folder != null)
                {
                    identifier = folder.Identifier;
                    msg = string.Format(CultureInfo.CurrentCulture, TextResources.NavigationCannotPerfomedDueToInProgress, identifier);
                }
                else
                {
                    // Anything that is not a Folder is treated as an Instance; other types would
                    // throw here.
                    identifier = (item as Instance).Identifier;
                    msg = string.Format(CultureInfo.CurrentCulture, TextResources.NavigationCannotPerfomedDueToInProgress, identifier);
                }

                ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(
                    this.Frame,
                    msg,
                    identifier,
                    "StruxureWareGreenLogo16",
                    MessageBoxButton.OK,
                    MessageBoxImage.Information,
                    MessageBoxResult.OK);
            }

            return isInProgress;
        }

        /// <summary>
        /// Gets the application folder.
        /// </summary>
        /// <param name="path">The parent path.</param>
        /// <param name="parent">Represnent the item parent.</param>
        /// <param name="folder">The folder.</param>
        private ILazyItemViewModel GetFolderFromApplicationTreeView(string path, ILazyParentViewModel parent, Folder folder)
        {
            ILazyItemViewModel folderSelected = null;
            if (parent != null)
            {
                string[] pathlist = path.Split('|');
                if (pathlist.Count() > 1)
                {
                    if (!parent.IsExpanded)
                    {
                        parent.IsExpanded = true;
                    }

                    var childInstance = parent.FilteredChildren.OfType<ILazyParentViewModel>().FirstOrDefault(i => ((Folder)i.Model).Identifier == pathlist[1]);
                    // A missing child passes null down, and the recursion then returns null.
                    folderSelected = this.GetFolderFromApplicationTreeView(path.Remove(0, pathlist[0].Length + 1), (ILazyParentViewModel)childInstance, folder);
                }
                else
                {
                    folderSelected = parent;
                }
            }

            return folderSelected;
        }

        /// <summary>
        /// Method to expand all nested Hierarchy from current position.
        /// </summary>
        /// <param name="folder"> Current visible on the scree item. </param>
        public void ExpandAllHierarchy(ILazyParentViewModel folder)
        {
            DispatchHelper.DispatcherQueueBackground(() =>
                    {
                        this.ExpandFolder(folder);
                        this.NavigateAndExpandFolderHierarchy(folder);
                    });

            DispatchHelper.DispatcherQueueBackground(
                async () =>
                {
                    // The short delay lets the queued expansion finish before the busy indicator
                    // is cleared.
                    await Task.Delay(5);
                    ((IBusyIndicator)folder).IsBusy = false;
                });
        }

        /// <summary>
        /// Method to collapse all nested Hierarchy from current position.
        /// </summary>
        /// <param name="folder"> Current visible on the scree item. </param>
        public void CollapseAllHierarchy(ILazyParentViewModel folder)
        {
            this.NavigateAndCollapseFolder(folder);
        }

        /// <summary>
        /// Method to Expand item.
        /// </summary>
        /// <param name="folder"> Current visible on the scree item. </param>
        public void ExpandFolder(ILazyParentViewModel folder)
        {
            folder.IsExpanded = true;
        }

        /// <summary>
        /// Recursive method to Expand all nested Hierarchy from current position.
        /// </summary>
        /// <param name="folder"> Current visible on the scree item. </param>
        private void NavigateAndExpandFolderHierarchy(ILazyParentViewModel folder)
        {
            folder.IsExpanded = true;
            foreach (var child in folder.FilteredChildren.OfType<ILazyParentViewModel>())
            {
                this.NavigateAndExpandFolderHierarchy(child);
            }
        }

        /// <summary>
        /// Recursive method to Collapse all nested Hierarchy from current position.
        /// </summary>
        /// <param name="folder"> Current visible on the scree item. </param>
        private void NavigateAndCollapseFolder(ILazyParentViewModel folder)
        {
            // Children collapse before their parent, so nested expansion state is reset from the
            // bottom up.
            foreach (var child in folder.FilteredChildren.OfType<ILazyParentViewModel>())
            {
                this.NavigateAndCollapseFolder(child);
            }

            if (folder.IsExpanded)
            {
                folder.IsExpanded = false;
            }
        }

        /// <summary>
        /// Updates the title bar text with the system name, domain, explorer root name and editor name.
        /// </summary>
        protected override void UpdateTitleBarText()
        {
            var systemIdentifier = this.Model.Identifier;
            var domain = this.Frame.Domain;
            this.TitleBarText = string.Format(CultureInfo.InvariantCulture, "{0} : {1} '{2}' : {3}", systemIdentifier, domain, this.explorerRoot != null ? this.explorerRoot.Identifier : string.Empty, TextResources.ExplorerEditor);
        }

        protected override void Dispose(bool disposing)
        {
            // The getter creates the workspace when it is missing, so this check is always true,
            // and closing can create a workspace just to close it.
            if (this.InnerWorkspace != null)
            {
                // Close all open frames content
                foreach (var frameContent in this.innerWorkSpace.AllFrames)
                {
                    frameContent.TryClose();
                }

                this.InnerWorkspace.TryClose();
            }

            base.Dispose(disposing);
        }
    }
}
