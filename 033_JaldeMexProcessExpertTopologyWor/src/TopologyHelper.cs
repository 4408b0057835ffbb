using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security;
using System.Windows;
using System.Xml.Linq;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBox;
using JaldeMex.ProcessExpert.Controls;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.Core.Commands;
using JaldeMex.ProcessExpert.Core.DataObjects;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.TopologyWorkArea.Explorer;
using JaldeMex.ProcessExpert.TopologyWorkArea.Resources;
using JaldeMex.ProcessExpert.Topology;
using JaldeMex.ProcessExpert.Topology.Transient;

namespace JaldeMex.ProcessExpert.TopologyWorkArea
{
    using Application = System.Windows.Application;
    /// <summary>
    /// class for helper methods
    /// </summary>
    public static class TopologyHelper
    {
        /// <summary>
        /// Gets the localized display name for the enum <see cref="EngineOperation"/>
        /// </summary>
        /// <param name="value">the enum whose display name is fetched</param>
        /// <returns>the display name</returns>
        public static string GetDisplayName(this EngineOperation value)
        {
            // Operations without a case here return an empty string.
            var operationName = string.Empty;
            switch (value)
            {
                case EngineOperation.Deploy:
                    operationName = JaldeMex.ProcessExpert.TopologyWorkArea.Resources.TopologyTextResources.DeployBuiltProject;
                    break;
                case EngineOperation.ReDeploy:
                    operationName = JaldeMex.ProcessExpert.TopologyWorkArea.Resources.TopologyTextResources.ReDeployLastProject;
                    break;
                case EngineOperation.Start:
                    operationName = JaldeMex.ProcessExpert.TopologyWorkArea.Resources.TopologyTextResources.StartEngine;
                    break;
                case EngineOperation.Stop:
                    operationName = JaldeMex.ProcessExpert.TopologyWorkArea.Resources.TopologyTextResources.StopEngine;
                    break;
                case EngineOperation.RefineOnline:
                    operationName = JaldeMex.ProcessExpert.TopologyWorkArea.Resources.TopologyTextResources.RefineOnline;
                    break;
                case EngineOperation.DeployChanges:
                    operationName = JaldeMex.ProcessExpert.TopologyWorkArea.Resources.TopologyTextResources.DeployChanges;
                    break;
                case EngineOperation.DeployChangesOnly:
                    operationName = JaldeMex.ProcessExpert.TopologyWorkArea.Resources.TopologyTextResources.DeployChangesOnly;
                    break;
                case EngineOperation.UpdateControlProject:
                    operationName = JaldeMex.ProcessExpert.TopologyWorkArea.Resources.TopologyTextResources.UpdateProject;
                    break;
                case EngineOperation.Synchronization:
                    operationName = JaldeMex.ProcessExpert.TopologyWorkArea.Resources.TopologyTextResources.Synchronize;
                    break;
                case EngineOperation.BackupData:
                    operationName = JaldeMex.ProcessExpert.TopologyWorkArea.Resources.TopologyTextResources.BackUpData;
                    break;
                case EngineOperation.RestoreData:
                    operationName = JaldeMex.ProcessExpert.TopologyWorkArea.Resources.TopologyTextResources.DeployData;
                    break;
                case EngineOperation.ManagePassword:
                    operationName = TextResources.ManagePassword;
                    break;
                case EngineOperation.ForgotPassword:
                    operationName = TopologyTextResources.ForgotPasswordCaption; 
                    break;
                case EngineOperation.ClearPassword:
                    operationName = TextResources.ClearPassword;
                    break;

            }

            return operationName;
        }

        /// <summary>
        /// Gets the localized display name for the enum <see cref="EngineStatus"/>
        /// </summary>
        /// <param name="status">the enum whose display name is fetched</param>
        /// <returns>the display name</returns>
        public static string GetEngineStatusDisplayName(this EngineStatus status)
        {
            // Statuses without a case here return an empty string.
            var statusDisplay = string.Empty;
            switch (status)
            {
                case EngineStatus.Start:
                    statusDisplay = TextResources.RunningState;
                    break;
                case EngineStatus.Stop:
                    statusDisplay = TextResources.StoppedState;
                    break;
                case EngineStatus.NotReachable:
                    statusDisplay = TextResources.NotReachableState;
                    break;
                case EngineStatus.NoConfiguration:
                    statusDisplay = TextResources.NoConf;
                    break;
                case EngineStatus.Halt:
                    statusDisplay = TextResources.Halt;
                    break;
                case EngineStatus.NotDetected:
                    statusDisplay = TextResources.NotDetectedState;
                    break;
                case EngineStatus.Reachable:
                    statusDisplay = TextResources.ReachableState;
                    break;
            }

            return statusDisplay;
        }

        /// <summary>
        /// Gets the localized display name for the enum <see cref="EngineStatus"/> with
        /// hotstandby status.
        /// </summary>
        /// <param name="status">the engine status for which status has to be fetched</param>
        /// <param name="engineRoleAndState">the enum for which display name to be fetched</param>
        /// <returns>the display name</returns>
        public static string GetHotStandbyEngineStatusDisplayName(this EngineStatus status, EngineRoleAndState engineRoleAndState)
        {
            var statusDisplay = string.Empty;

            // Only Start and Stop add the redundancy role state to the text. Reachable has no
            // case here and gives an empty string, unlike GetEngineStatusDisplayName.
            switch (status)
            {
                case EngineStatus.Start:
                    statusDisplay = string.Format(System.Globalization.CultureInfo.CurrentCulture, TopologyTextResources.HotStandbyEngineStartState, engineRoleAndState.EngineState);
                    break;
                case EngineStatus.Stop:
                    statusDisplay = string.Format(System.Globalization.CultureInfo.CurrentCulture, TopologyTextResources.HotStandbyEngineStopState, engineRoleAndState.EngineState);
                    break;
                case EngineStatus.NotReachable:
                    statusDisplay = TextResources.NotReachableState;
                    break;
                case EngineStatus.NoConfiguration:
                    statusDisplay = TextResources.NoConf;
                    break;
                case EngineStatus.Halt:
                    statusDisplay = TextResources.Halt;
                    break;
                case EngineStatus.NotDetected:
                    statusDisplay = TextResources.NotDetectedState;
                    break;
            }

            return statusDisplay;
        }

        /// <summary>
        /// Helper function to form ipAddress.
        /// </summary>
        /// <param name="communicationModuleName">Name of the communication module</param>
        /// <param name="address">Ip address</param>
        /// <returns>formatted IPAddress.</returns>
        public static string FormatIpAddress(string communicationModuleName, string address)
        {
            string[] parts = communicationModuleName.Split(' ');
            // A name with more than four space-separated words is treated as carrying extra text,
            // and only its fifth word is used as the slot. For "a b c d X" the slot is "X". Names
            // with four words or fewer are used whole.
            if (parts.Length > 4)
            {
                // if communication module name contains extra text or text has spaces
                return string.Format(CultureInfo.InvariantCulture, TopologyTextResources.SlotPrefix + " " + TopologyTextResources.IpAddressFormat, parts.GetValue(4), address);
            }
            else
            {
                // The invariant culture keeps the address text free of local number formatting.
                return string.Format(CultureInfo.InvariantCulture, TopologyTextResources.SlotPrefix + " " + TopologyTextResources.IpAddressFormat, communicationModuleName, address);
            }
        }

        /// <summary>
        /// Receives the current hotstandby ip address and gives the
        /// next hostname.
        /// </summary>
        /// <param name="ipAddress">Current Ip address</param>
        /// <returns>Next Host Ip Address</returns>
        public static string GetHotStandbyIP(string ipAddress)
        {
            string nextHotStandbyIP = string.Empty;
            
           // Increment the hotstandby IP Address for the Secondary IP Address prediction
            IPAddress convertedIPAddress;
            if (IPAddress.TryParse(ipAddress, out convertedIPAddress))
            {
                // Convert the IP address to IP
                byte[] bytes = convertedIPAddress.GetAddressBytes();
                Int32 formattedIP = (bytes[0] << 24) + (bytes[1] << 16) + (bytes[2] << 8) + bytes[3];

                // Increment Operation
                formattedIP = formattedIP + 1;
                bytes = new byte[4];

                // Add and Convert the IP Address to real IP Address
                bytes[0] = (byte)(formattedIP >> 24 & 0xFF);
                bytes[1] = (byte)(formattedIP >> 16 & 0xFF);
                bytes[2] = (byte)(formattedIP >> 8 & 0xFF);
                bytes[3] = (byte)(formattedIP & 0xFF);
                // The address is rebuilt from exactly four bytes, so the result is always in IPv4
                // form.
                nextHotStandbyIP = new IPAddress(bytes).ToString();
            }

            // Text that does not parse as an address yields an empty string rather than an
            // exception.
            return nextHotStandbyIP;
        }

        /// <summary>
        /// Checks if its selected from the hierarchical root folder.
        /// </summary>
        /// <param name="draggedFolder">Dragged Folder.</param>
        /// <param name="targetFolder">Target Folder.</param>
        /// <returns>true if its selected from the hierarchical root folder </returns>
        public static bool IsHierarchicalParentSelected(ExplorerNodeViewModel draggedFolder, IExplorerTreeItemViewModel targetFolder)
        {
            // This walks up the ancestors of the target and returns true when the dragged folder
            // is the target itself or any ancestor below the root. The walk stops at a node whose
            // parent is the root view model, so the root is never compared.
            return draggedFolder == targetFolder || (targetFolder.Parent is RootViewModel ? false : IsHierarchicalParentSelected(draggedFolder, targetFolder.Parent));
        }

        /// <summary>
        /// Set the drop result as parameter for the targetViewModel.
        /// </summary>
        /// <param name="viewModel">Instance of the targetViewModel.</param>
        /// <param name="draggedData">Actual data to drop with.</param>
        public static void SetValueOnDrop(this IExplorerTreeItemViewModel viewModel, System.Windows.IDataObject draggedData)
        {
            EntityMoveDragDropContext nodeEntityMoveDragDropContext = draggedData.GetData(typeof(EntityMoveDragDropContext)) as EntityMoveDragDropContext;
            if (nodeEntityMoveDragDropContext != null)
            {
                // Tree nodes are tried first. Grid items are moved only when the context holds no
                // tree nodes, because MoveNodeEntity returns false only for a null or empty list.
                if (!viewModel.MoveNodeEntity(nodeEntityMoveDragDropContext.NodeItems))
                {
                    viewModel.MoveGridEntity(nodeEntityMoveDragDropContext.Items);
                }
            }
        }

        /// <summary>
        /// Moving the task as per the specified condition & updating the entity accordingly.
        /// </summary>
        /// <param name="droppedtarget">Drop location view model.</param>
        /// <param name="droppedItems">Items which are dragged.</param>
        private static void MoveGridEntity(this IExplorerTreeItemViewModel droppedtarget, IList<GridEntityViewModel> droppedItems)
        {
            if (droppedItems != null && droppedItems.Count > 0)
            {
                // The system of the first item stands for the whole selection. A drop onto a
                // different system moves nothing, but the grid workspace is still opened below.
                if (droppedItems.First().Frame.System == droppedtarget.Frame.System)
                {
                    MoveArgs moveArgs = GridEntityMoveOperation(droppedtarget, droppedItems);
                    
                    // fire the cross reference command only when the items are moved
                    if (moveArgs.MovedItem.Count > 0)
                    {
                        ExecuteMoveCommand(droppedtarget, moveArgs);
                    }
                }

                // This runs whether or not anything moved, so the target always ends up showing
                // its grid entities.
                OpenGridEntitiesWorkspace(droppedtarget);
            }
        }

        /// <summary>
        /// Fills the parameter used in cross reference management service.
        /// </summary>
        /// <param name="droppedTarget">dropped target view model.</param>
        /// <param name="droppedItems">dragged items.</param>
        /// <returns>Returns arguments used for cross reference management service.</returns>
        private static MoveArgs GridEntityMoveOperation(this IExplorerTreeItemViewModel droppedTarget, IEnumerable<GridEntityViewModel> droppedItems)
        {
            MoveArgs commandMovableArguments = new MoveArgs();
            // Items already under the target are left out, so the service never receives a move
            // onto the same parent.
            List<MoveOperationItem> movedIdsWithTarget =
                droppedItems.Where(draggedInstance => draggedInstance.ParentItemViewModel != droppedTarget).Select(draggedInstance => new MoveOperationItem() { MovedEntity = (Data.Entity)(draggedInstance as ViewModelBase).Model, LatestParent = (Data.Entity)(droppedTarget as IViewModel).Model }).ToList();
            commandMovableArguments.MovedItem = movedIdsWithTarget;
            return commandMovableArguments;
        }

        /// <summary>
        /// Moving the projectNode as per the specified condition & updating the entity accordingly.
        /// </summary>
        /// <param name="droppedtarget">Drop location view model.</param>
        /// <param name="droppedItems">Items which are dragged.</param>
        /// <returns>true if the dropped items are folder or program.</returns>
        private static bool MoveNodeEntity(this IExplorerTreeItemViewModel droppedtarget, IList<ExplorerNodeViewModel> droppedItems)
        {
            if (droppedItems != null && droppedItems.Count > 0)
            {
                // When folder is moved then close workspace , item might be
                // moved into different engine.
                foreach (var item in droppedItems)
                { 
                    // close Workspace
                    if (item is TopologyFolderViewModel)
                    {
                        if (item.InnerWorkspace != null)
                        {
                            item.TryChangeInnerContent(null, item.HasInnerContentItemsToExpand());
                        }
                    }
                }

                if (droppedItems.First().Frame.System == droppedtarget.Frame.System)
                {
                    MoveArgs commandMovableArguments = NodeEntityMoveOperation(droppedtarget, droppedItems);
                    if (commandMovableArguments.MovedItem.Count > 0)
                    {
                        ExecuteMoveCommand(droppedtarget, commandMovableArguments);
                    }
                }

                // True is returned for any non-empty list, moved or not, so the caller never falls
                // back to the grid move.
                return true;
            }

            return false;
        }

        /// <summary>
        /// Fills the parameter used in cross reference management service.
        /// </summary>
        /// <param name="viewModel">drop target view model.</param>
        /// <param name="droppedItems">dragged items.</param>
        /// <returns>Returns arguments used for cross reference management service.</returns>
        private static MoveArgs NodeEntityMoveOperation(this IExplorerTreeItemViewModel viewModel, IEnumerable<ExplorerNodeViewModel> droppedItems)
        {
            MoveArgs commandMovableArguments = new MoveArgs();
            List<MoveOperationItem> movedIdsWithTarget = new List<MoveOperationItem>();
            // Unlike the grid move, no item is filtered out here. Every dragged node is sent, even
            // one already under the target.
            foreach (ExplorerNodeViewModel draggedInstance in droppedItems)
            {
                MoveOperationItem moveOperation = new MoveOperationItem();
                moveOperation.MovedEntity = (Data.Entity)(draggedInstance as ViewModelBase).Model;
                moveOperation.LatestParent = (Data.Entity)(viewModel as IViewModel).Model;
                movedIdsWithTarget.Add(moveOperation);
            }

            commandMovableArguments.MovedItem = movedIdsWithTarget;
            return commandMovableArguments;
        }

        /// <summary>
        /// Executes the move command asynchronously.
        /// </summary>
        /// <param name="viewModel">View model for current workspace.</param>
        /// <param name="moveArguments">object containing the necessary information about the items to be moved.</param>
        private static void ExecuteMoveCommand(IExplorerTreeItemViewModel viewModel, MoveArgs moveArguments)
        {
            // The busy flag is set before the asynchronous command starts. It is cleared only when
            // the invocation completes, so the view stays marked busy while the move summary is
            // shown.
            viewModel.IsBusy = true;
            CommandInvocation invocation = viewModel.Frame.DomainObjectService.TryExecuteCommandUsingTrigger(viewModel.Model, CommandTriggers.MoveItems, moveArguments);
            invocation.ProceedWith(res => { ShowMoveSummary(viewModel, (ResultObject<XElement>)res); });
            invocation.OnInvocationCompleted(() => viewModel.IsBusy = false);
        }

        /// <summary>
        /// Shows the move summary dialog with while moving grids/nodes.
        /// </summary>
        /// <param name="viewModel">View model for current workspace.</param>
        /// <param name="resultObject">Service result object containing the service response.</param>
        private static void ShowMoveSummary(IExplorerTreeItemViewModel viewModel, ResultObject<XElement> resultObject)
        {
            // The dialog is shown only when the service result has child elements. An empty result
            // shows nothing.
            if (resultObject.Result.HasElements)
            {
                MoveSummary moveSummaryChildWindow = new MoveSummary()
                {
                    DataContext = resultObject.Result
                };
                string title = string.Format(CultureInfo.CurrentCulture, TextResources.MoveSummaryTitle);
                moveSummaryChildWindow.Title = title;
                moveSummaryChildWindow.IconPath = Application.Current.TryFindResource("IxTopology") as System.Windows.Shapes.Path;
                // The summary blocks all other windows until the user closes it.
                viewModel.ShowDialogBlockingAll(moveSummaryChildWindow, false);
            }
        }

        /// <summary>
        /// Makes the shows the grid entities work space for a node.
        /// </summary>
        /// <param name="viewModel">View model for the current workspace.</param>
        private static void OpenGridEntitiesWorkspace(IExplorerTreeItemViewModel viewModel)
        {
            ExplorerNodeViewModel nodeViewModel = viewModel as ExplorerNodeViewModel;
            if (nodeViewModel != null)
            {
                // The grid workspace is switched in when there is no inner content, or when the
                // open inner workspace holds no inner content view model. A closed workspace with
                // content is left as it is.
                if (nodeViewModel.InnerContent == null || (!nodeViewModel.IsInnerWorkspaceClosed && nodeViewModel.InnerWorkspace.FrameContentOfType<InnerContentViewModel>() == null))
                {
                    nodeViewModel.ChangeInnerContentToGridEntitiesWorkspace();
                }
            }
        }

        /// <summary>
        /// Create a file with correct password data, share the file for all connecting engines.
        /// </summary>
        /// <param name="filePath">path for source file</param>
        /// <param name="connectionAddress">engine network address</param>
        /// <returns>return error message</returns>
        public static string UpdatePasswordProtectedFile(string filePath, string connectionAddress)
        {
            string errorMessage = string.Empty;
            try
            {
                // Only an address that resolves to this machine can have its password file
                // replaced. Any other address gets a failure message and no file is touched.
                if (IsLocalAddress(connectionAddress))
                {
                    CopyArchiveFileLocal(filePath);
                }
                else
                {
                    errorMessage = string.Format(CultureInfo.CurrentCulture, TopologyTextResources.FailureMessageUpdatePassword);
                }            
            }            
            catch (UnauthorizedAccessException ex)
            {
                errorMessage = string.Format(System.Globalization.CultureInfo.CurrentCulture, JaldeMex.ProcessExpert.TopologyWorkArea.Resources.TopologyTextResources.FailureMessage, ex.Message);
            }
            catch (ArgumentException ex)
            {
                errorMessage = string.Format(System.Globalization.CultureInfo.CurrentCulture, JaldeMex.ProcessExpert.TopologyWorkArea.Resources.TopologyTextResources.FailureMessage, ex.Message);
            }
            catch (IOException ex)
            {
                errorMessage = string.Format(System.Globalization.CultureInfo.CurrentCulture, JaldeMex.ProcessExpert.TopologyWorkArea.Resources.TopologyTextResources.FailureMessage, ex.Message);
            }
            catch (NotSupportedException ex)
            {
                errorMessage = string.Format(System.Globalization.CultureInfo.CurrentCulture, JaldeMex.ProcessExpert.TopologyWorkArea.Resources.TopologyTextResources.FailureMessage, ex.Message);
            }
            catch (SecurityException ex)
            {
                errorMessage = string.Format(System.Globalization.CultureInfo.CurrentCulture, JaldeMex.ProcessExpert.TopologyWorkArea.Resources.TopologyTextResources.FailureMessage, ex.Message);
            }
            catch (FormatException ex)
            {
                errorMessage = string.Format(System.Globalization.CultureInfo.CurrentCulture, JaldeMex.ProcessExpert.TopologyWorkArea.Resources.TopologyTextResources.FailureMessage, ex.Message);
            }
            catch (SocketException ex)
            {
                errorMessage = string.Format(System.Globalization.CultureInfo.CurrentCulture, JaldeMex.ProcessExpert.TopologyWorkArea.Resources.TopologyTextResources.FailureMessage, ex.Message);
            }
            // An empty string means success; any other value is a message ready to show.
            return errorMessage;
        }

        /// <summary>
        /// Replace the local engine device password information, using the archive file generated from target engine,. 
        /// </summary>
        /// <param name="filePath">archive file path</param>
        private static void CopyArchiveFileLocal(string filePath)
        {
            // Get the LocalMachine device password file path.
            Microsoft.Win32.RegistryKey regkeyEngineFolder = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"SOFTWARE\JaldeMex\PLC-Simulator\ProductVersion0\Settings", true);

            if (regkeyEngineFolder != null)
            {
                // The registry value holds the full path of the password file itself, not a
                // folder, which is why its file name is taken from it below.
                string engineDevicePasswordDirectory = (string)regkeyEngineFolder.GetValue("StaFilePath");
                string engineDevicePasswordDataFileName = Path.GetFileName(engineDevicePasswordDirectory);

                // Replace the local engine device password information, using the archive file generated from target engine,   
                if (File.Exists(engineDevicePasswordDirectory) && engineDevicePasswordDataFileName != null && File.Exists(filePath))
                {
                    // Each call gets its own new GUID-named folder under the temp path, so the
                    // first copy never meets an existing file and never needs to overwrite. The
                    // staged copy takes the simulator file's own name, so it has that name before
                    // it replaces the target.
                    var destinationPath = Path.Combine(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName, engineDevicePasswordDataFileName);
                    File.Copy(filePath, destinationPath);
                    // Overwrite is allowed here because the simulator's password file must already
                    // exist; the check above only lets an existing file be replaced, never
                    // created.
                    File.Copy(destinationPath, engineDevicePasswordDirectory, true);
                }
            }
        }

        /// <summary>
        /// Checks for connection address validation.
        /// </summary>
        /// <param name="connectionAddress">network address.</param>
        /// <returns>true if local address.</returns>
        private static bool IsLocalAddress(string connectionAddress)
        {            
            // Checks the IP address of localhost
            IPAddress[] addressList = Dns.GetHostAddresses(Dns.GetHostName());
            IPAddress ipaddress = IPAddress.Parse(connectionAddress);
            bool result = false;
            if (IPAddress.IsLoopback(ipaddress))
            {
                result = true;
            }
            else if (addressList.Contains(ipaddress))
            {
                result = true;
            }

            return result;
        }
    }
}
