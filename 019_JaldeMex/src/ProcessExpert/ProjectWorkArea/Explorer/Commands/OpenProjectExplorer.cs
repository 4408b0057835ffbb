/*
 * Opens the project explorer for a system selected in the systems explorer through a chain of
 * asynchronous steps. Execute first runs the offline security password check with a callback. The
 * callback queries the system's lock details and, once that query proceeds, asks a namespace-level
 * service whether the project explorer may open. On success the explorer frame is opened and
 * loaded; otherwise the returned reason and details appear in an error dialog.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using FoundationEssentials = JaldeMex.ProcessExpert.FoundationEssentials;
using System;
using System.Linq;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using Helpers = JaldeMex.ProcessExpert.SystemsWorkArea.Explorer.Helper;
using JaldeMex.ProcessExpert.Project.Queries;

using JaldeMex.ProcessExpert.SystemsWorkArea.Explorer;

namespace JaldeMex.ProcessExpert.ProjectWorkArea.Explorer.Commands
{
    using ClientEssentials.UIFramework;
    using FoundationEssentials.Commands;
    using FoundationEssentials.DataContracts;
    using FoundationEssentials.Services;
    using FoundationEssentials.Queries;
    using Systems;
    using Project;

    using PeSystemViewModel = SystemsWorkArea.Explorer.PeSystemViewModel;

    /// <summary>
    /// Represents Command to Open the Project Explorer
    /// </summary>
    [CommandBinding(typeof(PeSystemViewModel),
        FoundationEssentials.Commands.CommandTriggers.Menu,
        FoundationEssentials.Commands.CommandInvokingEnvironments.Client,
        "SystemsExplorer",
        DisplayOrder = 3,
        DisplayCategory = (int)DisplayCategoryList.Open)]
    public class OpenProjectExplorer : StaticTargetCommand
    {
        #region public methods

        /// <summary>
        /// Returns result of the execute method.
        /// </summary>
        /// <returns>Returns result of the query</returns>
        public override Result Execute()
        {
            PeSystemViewModel systemViewModel = (PeSystemViewModel)Target;
            // A system view model without a model is reported as success, and nothing is opened.
            if (systemViewModel.Model == null) return new Result { IsSuccess = true };
            // This service is scoped to the frame's system and domain with a fresh Guid; the
            // password check receives it and passes it back to the first OpenExplorer overload.
            var service = new DomainObjectService(systemViewModel.Frame.System, systemViewModel.Frame.Domain, Guid.NewGuid(), string.Empty,
                               CommandInvokingEnvironments.None);

            Helpers.Helper.ValidateSystemOfflineSecurityPassword(systemViewModel, service, (viewModel, objectService) => OpenExplorer(viewModel, objectService), true, null);
            // Success is returned at once; whether the explorer opens depends on the callbacks,
            // not on this result.
            return new Result { IsSuccess = true };
        }

        private void OpenExplorer(PeSystemViewModel systemViewModel, DomainObjectService objectService)
        {
            // The lock details result is not inspected; the query only has to proceed before the
            // explorer check runs.
            objectService.ExecuteQuery(new Systems.Queries.GetSystemLockDetails { Target = systemViewModel.Model }).ProceedWith(x => OpenExplorer(systemViewModel));
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Legacy code")]
        private void OpenExplorer(PeSystemViewModel systemViewModel)
        {
            PeSystem system = systemViewModel.Model;
            // A second service is created on the system's namespace, with an empty domain and
            // Guid.Empty, for the CanOpenProjectExplorer query.
            var service = new DomainObjectService(system.Namespace, string.Empty, Guid.Empty,
                               string.Empty,
                               CommandInvokingEnvironments.None);

            service.ExecuteQuery(new CanOpenProjectExplorer()).ProceedWith(
                result =>
                {
                    ResultObject<CanOpenProjectExplorerResult> explorerResult =
                        result as ResultObject<CanOpenProjectExplorerResult>;
                    // A result of any other type is ignored, so neither the explorer nor a message
                    // appears.
                    if (explorerResult != null)
                    {
                        if (explorerResult.Result.IsSuccess)
                        {
                            IViewFrame frame = OpenFrameHelper.OpenProjectExplorer(system, systemViewModel.Frame.Owner);
                            // OpenFrameHelper may return null, in which case no data is loaded.
                            if (frame != null)
                                frame.LoadData();
                        }
                        else
                        {
                            DisplayMessageBox(explorerResult.Result);
                        }
                    }
                });
        }

        private static void DisplayMessageBox(CanOpenProjectExplorerResult result)
        {
            // Dispatcher.Invoke runs the dialog on the application's UI thread, and the calling
            // thread waits until that delegate has finished.
            System.Windows.Application.Current.Dispatcher.Invoke(
                    (Action)(() => ClientContext.Instance.Host.MessageService.
                                       ShowDetailedMessageBlockingAll(null,
                                       result.Reason,
                                       result.Details,
                                       TextResources.LicenseManagement,
                                       "StruxureWareGreenLogo16",
                                       MessageBoxButton.OK,
                                       MessageBoxImage.Error,
                                       MessageBoxResult.OK))
                                      );
        }

        /// <summary>
        /// Check whether the command can be executed
        /// </summary>
        /// <returns>Returns True</returns>
        public override bool CanExecute()
        {
            // The command is available only to users whose action list contains the exact string
            // "Projects Explorer".
            return ClientContext.Instance.Host.LogonService.LoggedInUser.Actions.Contains("Projects Explorer");
        }

        /// <summary>
        /// Initializes the command.
        /// </summary>
        public override void Initialize()
        {
            DisplayName = TextResources.ProjectExplorerHeader;
            AdditionalInfo = TextResources.ProjectExplorerHeader;
        }
        #endregion public methods
    }
}
