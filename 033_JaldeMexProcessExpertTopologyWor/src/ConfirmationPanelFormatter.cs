using System;
using System.Linq;
using System.Globalization;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.Topology;
using JaldeMex.ProcessExpert.TopologyWorkArea.Explorer;
using JaldeMex.ProcessExpert.TopologyWorkArea.Resources;

namespace JaldeMex.ProcessExpert.TopologyWorkArea
{
    /// <summary>
    /// Every formatter only writes to the view model it is given. AllowOperation, WarningMessage,
    /// ToolTipInformation and the ValidateEngineStatus text are set from EngineState for the
    /// primary and SecondaryEngineState for the standby. A branch that leaves a property alone
    /// keeps whatever value it already had.
    /// </summary>
    public static class ConfirmationPanelFormatter
    {
        /// <summary>
        /// Method to format the confirmation panel. 
        /// </summary>
        /// <param name="operation">Engine Operation</param>
        /// <param name="confirmationViewModel">The view model for the confirmation panel</param>
        public static void FormatConfirmationPanel(EngineOperation operation, ConfirmationViewModel confirmationViewModel)
        {
            // deal with non HSBY related scenarios first
            switch (operation)
            {
                case EngineOperation.Deploy:
                    HandleDeployFormatting(confirmationViewModel, operation);
                    break;

                case EngineOperation.ReDeploy:
                    HandleDeployFormatting(confirmationViewModel, operation);
                    break;

                case EngineOperation.Start:
                    HandleStartFormatting(confirmationViewModel);
                    break;

                case EngineOperation.Stop:
                    HandleStopFormatting(confirmationViewModel);
                    break;

                case EngineOperation.RefineOnline:
                    HandleRefineOnlineFormatting(confirmationViewModel);
                    break;

                case EngineOperation.DeployChanges:
                case EngineOperation.DeployChangesOnly:
                    HandleDeployChangeFormatting(confirmationViewModel, operation);
                    break;

                case EngineOperation.UpdateControlProject:
                case EngineOperation.Synchronization:
                    HandleSynchronizationFormatting(operation, confirmationViewModel);
                    break;

                case EngineOperation.BackupData:
                    HandleBackupDataFormatting(confirmationViewModel, operation);
                    break;

                case EngineOperation.RestoreData:
                    HandleRestoreDataFormatting(confirmationViewModel, operation);
                    break;
            }

            // for HSBY related operations
            if (confirmationViewModel.IsHotStandbyOperationMode && operation != EngineOperation.Synchronization)
            {
                HandleFormattingForHotStandby(confirmationViewModel);
            }
        }

        private static void HandleBackupDataFormatting(ConfirmationViewModel confirmationViewModel, EngineOperation operation)
        {
            string engineStateForHotStandbyMode = ConstructEngineStateForHotStandbyMode(confirmationViewModel);

            confirmationViewModel.HandleFormatting(engineStateForHotStandbyMode, operation);
        }

        private static void HandleRestoreDataFormatting(ConfirmationViewModel confirmationViewModel, EngineOperation operation)
        {
            string engineStateForHotStandbyMode = ConstructEngineStateForHotStandbyMode(confirmationViewModel);

            confirmationViewModel.HandleFormatting(engineStateForHotStandbyMode, operation);
        }


        private static void HandleSynchronizationFormatting(EngineOperation operation, ConfirmationViewModel confirmationViewModel)
        {
            // All three conditions are checked on purpose. When several hold, each later block
            // overwrites the status and tooltip, so a standby that is not detected wins over a
            // primary that is not detected, which wins over one that is not reachable. The standby
            // check assumes SecondaryEngineState is not null.
            if (confirmationViewModel.SecondaryEngineState == "Not Detected" || confirmationViewModel.EngineState == "Not Detected" || confirmationViewModel.EngineState == "Not Reachable")
            {
                confirmationViewModel.AllowOperation = false;
                if (confirmationViewModel.EngineState == "Not Reachable")
                {
                    confirmationViewModel.ValidateEngineStatus(TopologyTextResources.EngineNotReachable);
                    confirmationViewModel.ToolTipInformation = TopologyTextResources.EngineNotReachable;
                }
                if (confirmationViewModel.EngineState == "Not Detected")
                {
                    confirmationViewModel.ValidateEngineStatus(TopologyTextResources.EngineNotDetectedState);
                    confirmationViewModel.ToolTipInformation = TopologyTextResources.EngineNotDetectedState;
                }
                // in some cases, we check both primary and standby here
                if (confirmationViewModel.SecondaryEngineState == "Not Detected")
                {
                    confirmationViewModel.ValidateEngineStatus(TopologyTextResources.StandbyNotDetectedMessage);
                    confirmationViewModel.ToolTipInformation = TopologyTextResources.StandbyNotDetectedMessage;
                }
            }
            else
            {
                confirmationViewModel.AllowOperation = true;
                confirmationViewModel.WarningMessage =
                    string.Format(CultureInfo.CurrentCulture, TextResources.ConfirmMessage,
                     TopologyHelper.GetDisplayName(operation));
                confirmationViewModel.ToolTipInformation =
                    string.Format(CultureInfo.CurrentCulture,
                        TextResources.ConfirmMessage,
                        TopologyHelper.GetDisplayName(operation));
                confirmationViewModel.ValidateEngineStatus("");
            }

            // then we handle the synchronization specific cases
            if (confirmationViewModel.IsHotStandbyOperationMode &&
                confirmationViewModel.SecondaryEngineState.Contains("Stopped"))
            {
                switch (confirmationViewModel.EngineState)
                {
                    case "Running Wait":
                        confirmationViewModel.WarningMessage =
                            TopologyTextResources.
                                PrimaryEngineWaitSynchronize;
                        confirmationViewModel.ToolTipInformation =
                            TopologyTextResources.
                                PrimaryEngineWaitSynchronize;
                        confirmationViewModel.AllowOperation = false;
                        confirmationViewModel.ValidateEngineStatus(
                            TopologyTextResources.PrimaryEngineWaitSynchronize);

                        break;

                    case "Running Offline":
                        confirmationViewModel.WarningMessage =
                            TopologyTextResources.
                                PrimaryEngineOfflineSynchronize;
                        confirmationViewModel.ToolTipInformation =
                            TopologyTextResources.
                                PrimaryEngineOfflineSynchronize;
                        confirmationViewModel.AllowOperation = false;
                        confirmationViewModel.ValidateEngineStatus(
                            TopologyTextResources.PrimaryEngineOfflineSynchronize);
                        break;
                }
            }
        }

        private static void HandleDeployChangeFormatting(ConfirmationViewModel confirmViewModel, EngineOperation operation)
        {
            string engineStateForHotStandbyMode = ConstructEngineStateForHotStandbyMode(confirmViewModel);
            // "Running" and "Stopped" fall through to the shared message below. The blocking and
            // default cases return early, so that message is never written over them.
            switch (engineStateForHotStandbyMode)
            {
                case "Running":            
                case "Stopped":
                    confirmViewModel.AllowOperation = true;
                    break;

                case "Not Reachable":
                    confirmViewModel.AllowOperation = false;
                    confirmViewModel.ToolTipInformation =
                        TopologyTextResources.EngineNotReachable;
                    confirmViewModel.ValidateEngineStatus(
                        TopologyTextResources.EngineNotReachable);
                    return;

                case "Not Detected":
                    confirmViewModel.AllowOperation = false;
                    confirmViewModel.ToolTipInformation =
                        TopologyTextResources.EngineNotDetectedState;
                    confirmViewModel.ValidateEngineStatus(TopologyTextResources.
                        EngineNotDetectedState);
                    return;

                // Any other state, such as "No Configuration", allows the operation with no
                // warning, and the tooltip is the bare operation name.
                default:
                    confirmViewModel.AllowOperation = true;
                    confirmViewModel.WarningMessage = string.Empty;
                    confirmViewModel.ToolTipInformation = TopologyHelper.GetDisplayName(operation);
                    confirmViewModel.ValidateEngineStatus("");
                    return;
            }

            // The hot standby text is used whenever the mode is on, whatever the standby state is.
            // The resource is used as a format string with the operation name as its only
            // argument.
            var warningMessage = confirmViewModel.IsHotStandbyOperationMode
                ? TopologyTextResources.HotStandbyDeployChanges
                : TextResources.ConfirmMessage;              

            confirmViewModel.WarningMessage =
           string.Format(CultureInfo.CurrentCulture, warningMessage,
               TopologyHelper.GetDisplayName(operation));
            confirmViewModel.ToolTipInformation =
                    string.Format(CultureInfo.CurrentCulture, warningMessage,
               TopologyHelper.GetDisplayName(operation));
            confirmViewModel.ValidateEngineStatus("");
        }

        /// <summary>
        /// Collapses any state containing "Running" to "Running" and any containing "Stopped" to
        /// "Stopped", so "Running Wait" and "Running Offline" both become "Running". Any other
        /// state, such as "Not Reachable", "Not Detected" or "No Configuration", is returned
        /// unchanged. "Running" is tested first, so a state containing both words counts as
        /// running. A null EngineState throws on Contains.
        /// </summary>
        private static string ConstructEngineStateForHotStandbyMode(ConfirmationViewModel confirmViewModel)
        {
            string engineStateForHotStandbyMode = confirmViewModel.EngineState;

            if ((engineStateForHotStandbyMode).Contains("Running"))

            {
                engineStateForHotStandbyMode = "Running";
            }
            else if ((engineStateForHotStandbyMode).Contains("Stopped"))
            {
                engineStateForHotStandbyMode = "Stopped";
            }
            return engineStateForHotStandbyMode;
        }

        private static void HandleFormattingForHotStandby(ConfirmationViewModel confirmViewModel)
        {
            switch (confirmViewModel.SecondaryEngineState)
            {
                case "Not Reachable":

                    confirmViewModel.AllowOperation = false;
                    confirmViewModel.ToolTipInformation =
                        TopologyTextResources.StandbyEngineNotReachable;
                    confirmViewModel.ValidateEngineStatus(
                        TopologyTextResources.StandbyEngineNotReachable);
                    break;

                case "Not Detected":

                    confirmViewModel.AllowOperation = false;
                    confirmViewModel.ToolTipInformation =
                        TopologyTextResources.StandbyNotDetectedMessage;
                    confirmViewModel.ValidateEngineStatus(
                        TopologyTextResources.StandbyNotDetectedMessage);
                    break;
            }
        }

        private static void HandleDeployFormatting(ConfirmationViewModel confirmationViewModel, EngineOperation operation)
        {
            string engineStateForHotStandbyMode = ConstructEngineStateForHotStandbyMode(confirmationViewModel);

            switch (engineStateForHotStandbyMode)
            {
                case "Running":
                    // Deploy stays blocked while a safe signature is still being calculated. The
                    // same rule applies in every branch that allows deploy.
                    confirmationViewModel.AllowOperation = !confirmationViewModel.IsCalculatingSafeSignature;
                    string secondaryState = confirmationViewModel.SecondaryEngineState;
                    string warningMessage = string.Empty;
                    if (operation == EngineOperation.ReDeploy)
                    {
                        // A running standby takes precedence over the mode flag. For example, with
                        // the primary "Running Wait" and the standby "Running", a redeploy picks
                        // HotStandbyStopAndReDeployStandby even when IsHotStandbyOperationMode is
                        // false.
                        warningMessage = secondaryState.Contains("Running")
                            ? TopologyTextResources.
                                HotStandbyStopAndReDeployStandby
                            : confirmationViewModel.IsHotStandbyOperationMode
                                ? TopologyTextResources.
                                    HotStandbyStopAndReDeployMessage
                                : TopologyTextResources.
                                    StopAndReDeployMessage;
                    }
                    else
                    {
                        warningMessage = secondaryState.Contains("Running")
                            ? TopologyTextResources.
                                HotStandbyStopAndDeloyStandby
                            : confirmationViewModel.IsHotStandbyOperationMode
                                ? TopologyTextResources.
                                    HotStandbyStopAndDeployMessage
                                : TopologyTextResources.
                                    StopAndDeployMessage;
                    }

                    confirmationViewModel.WarningMessage = warningMessage;
                    confirmationViewModel.ToolTipInformation = warningMessage;
                    confirmationViewModel.ValidateEngineStatus("");

                    break;
                case "Stopped":
                    confirmationViewModel.AllowOperation = !confirmationViewModel.IsCalculatingSafeSignature;
                    confirmationViewModel.WarningMessage = operation == EngineOperation.ReDeploy
                        ? confirmationViewModel.IsHotStandbyOperationMode
                            ? TopologyTextResources.HotStandbyRedeployConfirmationMessage
                            : TopologyTextResources.RedeployConfirmationMessage
                        : confirmationViewModel.IsHotStandbyOperationMode
                            ? TopologyTextResources.HotstandbyDeployConfirmationMessage
                            : TopologyTextResources.DeployConfirmationMessage;
                    // Unlike the default case, this tests for Deploy, so any other operation gets
                    // the ReDeploy name. Only Deploy and ReDeploy reach this handler, so both
                    // tests give the same result.
                    confirmationViewModel.ToolTipInformation = operation == EngineOperation.Deploy
                        ? TopologyHelper.GetDisplayName(EngineOperation.Deploy)
                        : TopologyHelper.GetDisplayName(EngineOperation.ReDeploy);
                    confirmationViewModel.ValidateEngineStatus("");
                    break;

                case "Not Reachable":
                    confirmationViewModel.AllowOperation = false;
                    confirmationViewModel.ToolTipInformation =
                        TopologyTextResources.EngineNotReachable;
                    confirmationViewModel.ValidateEngineStatus(
                        TopologyTextResources.EngineNotReachable);
                    break;

                case "Not Detected":
                    confirmationViewModel.AllowOperation = false;
                    confirmationViewModel.ToolTipInformation =
                        TopologyTextResources.EngineNotDetectedState;
                    confirmationViewModel.ValidateEngineStatus(
                        TopologyTextResources.EngineNotDetectedState);
                    break;
                case "No Configuration":
                    confirmationViewModel.AllowOperation = !confirmationViewModel.IsCalculatingSafeSignature;
                    // The controller mode warning shows only for a hot standby engine that is not
                    // in hot standby operation mode. Otherwise WarningMessage keeps its earlier
                    // value.
                    if (confirmationViewModel.IsHotStandbyEngine && !confirmationViewModel.IsHotStandbyOperationMode)
                    {
                        confirmationViewModel.WarningMessage = TopologyTextResources.ControllerModeWarning;
                    }
                    confirmationViewModel.ToolTipInformation = operation == EngineOperation.Deploy
                        ? TopologyHelper.GetDisplayName(EngineOperation.Deploy)
                        : TopologyHelper.GetDisplayName(EngineOperation.ReDeploy);
                    confirmationViewModel.ValidateEngineStatus("");
                    break;

                default:
                    confirmationViewModel.AllowOperation = !confirmationViewModel.IsCalculatingSafeSignature;
                    confirmationViewModel.WarningMessage = string.Empty;
                    confirmationViewModel.ToolTipInformation = operation == EngineOperation.ReDeploy ?
                    TopologyHelper.GetDisplayName(EngineOperation.ReDeploy) :
                    TopologyHelper.GetDisplayName(EngineOperation.Deploy);
                    confirmationViewModel.ValidateEngineStatus("");
                    break;

            }
        }

        private static void HandleStartFormatting(ConfirmationViewModel confirmViewModel)
        {
            string engineStateForHotStandbyMode = ConstructEngineStateForHotStandbyMode(confirmViewModel);

            switch (engineStateForHotStandbyMode)
            {
                // consider our ctoe switchover scenario, in tihs scenario, the primary state will
                // be "Wait * ", standby state = "Stopped", here we need to disable the Start confirmation panel
                case "Running":
                {
                    // Every branch below assigns warningmessage, which C# definite assignment
                    // requires before it is used.
                    string warningmessage;

                        if (confirmViewModel.IsHotStandbyOperationMode &&
                            confirmViewModel.SecondaryEngineState.Contains("Stopped"))
                        {
                            switch (confirmViewModel.EngineState)
                            {
                                case "Running Wait":
                                    warningmessage =
                                        String.Format(CultureInfo.CurrentCulture,
                                            TopologyTextResources.PrimaryEngineWait);
                                    confirmViewModel.AllowOperation = false;
                                    break;

                                case "Running Offline":
                                    warningmessage =
                                        String.Format(CultureInfo.CurrentCulture,
                                            TopologyTextResources.PrimaryEngineOffline);
                                    confirmViewModel.AllowOperation = false;
                                    break;
                                
                                default:
                                    warningmessage = TopologyTextResources.
                                        ConfirmationToStartStandbyEngine;
                                    confirmViewModel.AllowOperation = true;
                                    break;
                            }
                        }
                        else
                        {
                            warningmessage = confirmViewModel.IsHotStandbyOperationMode ? 
                                TopologyTextResources.HotStandbyEngineAlreadyRunningMessage : 
                                TopologyTextResources.EngineAlreadyRunningMessage;
                            confirmViewModel.AllowOperation = false;
                        }

                    confirmViewModel.WarningMessage = warningmessage;
                    confirmViewModel.ToolTipInformation = warningmessage;
                    // The message is only pushed as a status error when Start is blocked, so an
                    // allowed standby start shows its text without marking the panel invalid.
                    if (!confirmViewModel.AllowOperation)
                    {
                        confirmViewModel.ValidateEngineStatus(warningmessage);
                    }
                    else
                    {
                        confirmViewModel.ValidateEngineStatus("");
                    }
                    break;
                }

                // The format string takes the operation name as its only argument.
                case "Stopped":
                    confirmViewModel.AllowOperation = true;
                    string warningMessage = confirmViewModel.IsHotStandbyOperationMode
                        ? TopologyTextResources.HotStandbyConfirmMessage
                        : TextResources.ConfirmMessage;
                    confirmViewModel.WarningMessage =
                        string.Format(CultureInfo.CurrentCulture, warningMessage,
                            TopologyHelper.GetDisplayName(EngineOperation.Start));
                    confirmViewModel.ToolTipInformation = TopologyHelper.GetDisplayName(EngineOperation.Start);
                    confirmViewModel.ValidateEngineStatus("");
                    break;

                case "Not Reachable":
                    confirmViewModel.AllowOperation = false;
                    confirmViewModel.ToolTipInformation =
                        TopologyTextResources.EngineNotReachable;
                    confirmViewModel.ValidateEngineStatus(
                        TopologyTextResources.EngineNotReachable);
                    break;

                case "Not Detected":
                    confirmViewModel.AllowOperation = false;
                    confirmViewModel.ToolTipInformation =
                        TopologyTextResources.EngineNotDetectedState;
                    confirmViewModel.ValidateEngineStatus(
                        TopologyTextResources.EngineNotDetectedState);
                    break;

                default:
                    confirmViewModel.AllowOperation = true;
                    confirmViewModel.WarningMessage = string.Empty;
                    confirmViewModel.ToolTipInformation = TopologyHelper.GetDisplayName(EngineOperation.Start);
                    confirmViewModel.ValidateEngineStatus("");

                    break;
            }
        }

        private static void HandleStopFormatting(ConfirmationViewModel confirmViewModel)
        {
            string engineStateForHotStandbyMode = ConstructEngineStateForHotStandbyMode(confirmViewModel);

            switch (engineStateForHotStandbyMode)
            {
                case "Running":
                    confirmViewModel.AllowOperation = true;
                    string warningMessage = confirmViewModel.IsHotStandbyOperationMode
                        ? TopologyTextResources.HotStandbyConfirmMessage
                        : TextResources.ConfirmMessage;
                    confirmViewModel.WarningMessage =
                        string.Format(CultureInfo.CurrentCulture, warningMessage,
                            TopologyHelper.GetDisplayName(EngineOperation.Stop));
                    confirmViewModel.ToolTipInformation = TopologyHelper.GetDisplayName(EngineOperation.Stop);
                    confirmViewModel.ValidateEngineStatus("");
                    break;

                // Stopping an engine that is already stopped is blocked, and the message goes both
                // to the warning and to the status check.
                case "Stopped":
                    confirmViewModel.AllowOperation = false;
                    var warningStatus = confirmViewModel.IsHotStandbyOperationMode
                        ? TopologyTextResources.HotStandbyEngineAlreadyStoppedMessage
                        : TopologyTextResources.EngineAlreadyStoppedMessage;
                    confirmViewModel.WarningMessage = warningStatus;
                    confirmViewModel.ToolTipInformation = warningStatus;            
                    confirmViewModel.ValidateEngineStatus(warningStatus);


                    break;

                case "Not Reachable":
                    confirmViewModel.AllowOperation = false;
                    confirmViewModel.ToolTipInformation =
                        TopologyTextResources.EngineNotReachable;
                    confirmViewModel.ValidateEngineStatus(
                        TopologyTextResources.EngineNotReachable);
                    break;

                case "Not Detected":
                    confirmViewModel.AllowOperation = false;
                    confirmViewModel.ToolTipInformation =
                        TopologyTextResources.EngineNotDetectedState;
                    confirmViewModel.ValidateEngineStatus(
                        TopologyTextResources.EngineNotDetectedState);
                    break;

                default:
                    confirmViewModel.AllowOperation = true;
                    confirmViewModel.WarningMessage = string.Empty;
                    confirmViewModel.ToolTipInformation = TopologyHelper.GetDisplayName(EngineOperation.Stop);
                    confirmViewModel.ValidateEngineStatus("");
                    break;
            }
        }

        private static void HandleRefineOnlineFormatting(ConfirmationViewModel confirmationViewModel)
        {
            string engineStateForHotStandbyMode = ConstructEngineStateForHotStandbyMode(confirmationViewModel);

            switch (engineStateForHotStandbyMode)
            {
                // An online change is offered whether the engine runs or is stopped. Only
                // unreachable or undetected engines block it.
                case "Running":
                case "Stopped":
                    confirmationViewModel.AllowOperation = true;
                    confirmationViewModel.WarningMessage = confirmationViewModel.IsHotStandbyOperationMode
                        ? TopologyTextResources.HotStandbyRefineOnlineConfirmation
                        : TopologyTextResources.RefineOnlineConfirmationMessage;
                    confirmationViewModel.ToolTipInformation =
                        TopologyHelper.GetDisplayName(EngineOperation.RefineOnline);
                    confirmationViewModel.ValidateEngineStatus("");
                    break;

                case "Not Reachable":
                    confirmationViewModel.AllowOperation = false;
                    confirmationViewModel.ToolTipInformation =
                        TopologyTextResources.EngineNotReachable;
                    confirmationViewModel.ValidateEngineStatus(
                        TopologyTextResources.EngineNotReachable);
                    break;

                case "Not Detected":
                    confirmationViewModel.AllowOperation = false;
                    confirmationViewModel.ToolTipInformation =
                        TopologyTextResources.EngineNotDetectedState;
                    confirmationViewModel.ValidateEngineStatus(
                        TopologyTextResources.EngineNotDetectedState);
                    break;

                default:
                    confirmationViewModel.AllowOperation = true;
                    confirmationViewModel.WarningMessage = string.Empty;
                    confirmationViewModel.ToolTipInformation =
                        TopologyHelper.GetDisplayName(EngineOperation.RefineOnline);
                    confirmationViewModel.ValidateEngineStatus("");
                    break;
            }
        }

        /// <summary>
        /// Appends rows to ProjectDetails and never clears it, so calling this twice on the same
        /// view model duplicates the rows. Each row passes a title followed by three value columns;
        /// from their arguments these appear to be the target, primary and standby values.
        /// BackupData, RestoreData and DeployChangesOnly add no operation rows, and only the hot
        /// standby sync row below applies to them.
        /// </summary>
        public static void FillInformation(
            ConfirmationViewModel confirmationViewModel,
            IDeployable lastDeployablePrimary,
            IDeployable lastDeployableStandby,
            ConfirmationConstructionPackage confirmationConstructionPackage)
        {
            DeploymentInfo lastDeployedDataStandby =
                 confirmationConstructionPackage.StandbyDeploymentInfo;

            switch (confirmationConstructionPackage.EngineOperation)
            {
                case EngineOperation.Deploy:
                case EngineOperation.ReDeploy:
                case EngineOperation.DeployChanges:
                    FillInformationForDeployment(confirmationViewModel, lastDeployablePrimary, lastDeployableStandby, confirmationConstructionPackage,
                        lastDeployedDataStandby);
                    break;

                case EngineOperation.Start:
                case EngineOperation.Stop:
                case EngineOperation.Synchronization:
                    FillInformationForStartStopSync(confirmationViewModel, confirmationConstructionPackage.DeploymentInfo, lastDeployedDataStandby);
                    break;

                case EngineOperation.RefineOnline:
                    FillInformationForRefineOnline(confirmationViewModel, confirmationConstructionPackage.DeploymentInfo, lastDeployedDataStandby);
                    break;
                case EngineOperation.UpdateControlProject:
                    FillInformationForUpdateControlProject(confirmationViewModel, lastDeployablePrimary, confirmationConstructionPackage.DeploymentInfo);
                    break;
            }


            // The sync row is added after the operation rows, so it is always last. A date whose
            // day is DateTime.MinValue counts as never synced and shows empty. The standby column
            // shows NotApplicable only when standby deployment data exists.
            if (confirmationViewModel.IsHotStandbyEngine)
            {
                confirmationViewModel.ProjectDetails.Add(new DeployProjectDetailViewModel(
                    confirmationViewModel.ShowStandbyDeployInfoNotApplicable,
                    TopologyTextResources.LastSyncPerformedOn,
                    TopologyTextResources.NotApplicable,
                    confirmationConstructionPackage.DeploymentInfo != null ?
                        (confirmationConstructionPackage.DeploymentInfo.SyncDateTime.Date == DateTime.MinValue
                            ? string.Empty
                            : DataTimeHelper.Value(confirmationConstructionPackage.DeploymentInfo.SyncDateTime)) : string.Empty,
                    lastDeployedDataStandby != null
                        ? TopologyTextResources.NotApplicable
                        : string.Empty));
            }
        }

        /// <summary>
        /// Assumes CurrentDeploymentTarget is not null. Its build time is read without a check,
        /// unlike the two previous deployables.
        /// </summary>
        private static void FillInformationForDeployment(
            ConfirmationViewModel confirmationViewModel,
            IDeployable lastDeployablePrimary,
            IDeployable lastDeployableStandby,
            ConfirmationConstructionPackage confirmationConstructionPackage,
            DeploymentInfo standbyDeploymentInfo)
        {
            IDeployable currentTarget = confirmationConstructionPackage.CurrentDeploymentTarget;
            DeploymentInfo lastDeployedData = confirmationConstructionPackage.DeploymentInfo;

            confirmationViewModel.ProjectDetails.Add(new DeployProjectDetailViewModel(
                confirmationViewModel.ShowStandbyDeployInfoNotApplicable,
                TopologyTextResources.
                    LastBuiltOnTitle,
                DataTimeHelper.Value(currentTarget.LastBuiltTime),
                lastDeployablePrimary != null ? DataTimeHelper.Value(
                    lastDeployablePrimary.LastBuiltTime) : string.Empty,
                lastDeployableStandby != null
                    ? DataTimeHelper.Value(lastDeployableStandby.LastBuiltTime)
                    : string.Empty));

            confirmationViewModel.ProjectDetails.Add(new DeployProjectDetailViewModel(
                confirmationViewModel.ShowStandbyDeployInfoNotApplicable,
                TopologyTextResources.
                    LastDeployedOnTitle,
                TopologyTextResources.NotApplicable,
                lastDeployedData != null
                    ? DataTimeHelper.Value(lastDeployedData.DeploymentDateTime)
                    : string.Empty,
                standbyDeploymentInfo != null
                    ? DataTimeHelper.Value(standbyDeploymentInfo.DeploymentDateTime)
                    : string.Empty));

            // A default (MinValue) online change date means none happened, so it shows empty
            // instead of formatting the minimum date.
            confirmationViewModel.ProjectDetails.Add(new DeployProjectDetailViewModel(
                confirmationViewModel.ShowStandbyDeployInfoNotApplicable,
                TopologyTextResources.
                    LastOnlineChangeOnTitle,
                TopologyTextResources.NotApplicable,
                lastDeployedData != null
                    ? lastDeployedData.EditOnlineDateTime.Date == DateTime.MinValue
                        ? string.Empty
                        : DataTimeHelper.Value(lastDeployedData.EditOnlineDateTime)
                    : string.Empty,
                standbyDeploymentInfo != null
                    ? standbyDeploymentInfo.EditOnlineDateTime.Date == DateTime.MinValue
                        ? string.Empty
                        : DataTimeHelper.Value(standbyDeploymentInfo.EditOnlineDateTime)
                    : string.Empty));
        }

        private static void FillInformationForStartStopSync(
            ConfirmationViewModel confirmationViewModel,
            DeploymentInfo lastDeployedData,
            DeploymentInfo standbyDeploymentInfo)
        {
            confirmationViewModel.ProjectDetails.Add(new DeployProjectDetailViewModel(
                confirmationViewModel.ShowStandbyDeployInfoNotApplicable,
                TopologyTextResources.
                    LastDeployedOnTitle,
                string.Empty,
                lastDeployedData != null
                    ? DataTimeHelper.Value(lastDeployedData.DeploymentDateTime)
                    : string.Empty,
                standbyDeploymentInfo != null
                    ? DataTimeHelper.Value(standbyDeploymentInfo.DeploymentDateTime)
                    : string.Empty));

            // The primary execution date fills both the target column and the primary column.
            confirmationViewModel.ProjectDetails.Add(new DeployProjectDetailViewModel(
                confirmationViewModel.ShowStandbyDeployInfoNotApplicable,
                TopologyTextResources.
                    LastStartStopPerformedOn,
                lastDeployedData != null
                    ? lastDeployedData.ExecutionDateTime.Date == DateTime.MinValue
                        ? string.Empty
                        : DataTimeHelper.Value(lastDeployedData.ExecutionDateTime)
                    : string.Empty,
                lastDeployedData != null
                    ? lastDeployedData.ExecutionDateTime.Date == DateTime.MinValue
                        ? string.Empty
                        : DataTimeHelper.Value(lastDeployedData.ExecutionDateTime)
                    : string.Empty,
                standbyDeploymentInfo != null
                    ? standbyDeploymentInfo.ExecutionDateTime.Date == DateTime.MinValue
                        ? string.Empty
                        : DataTimeHelper.Value(standbyDeploymentInfo.ExecutionDateTime)
                    : string.Empty));

            confirmationViewModel.ProjectDetails.Add(new DeployProjectDetailViewModel(
                confirmationViewModel.ShowStandbyDeployInfoNotApplicable,
                TopologyTextResources.
                    LastOnlineChangeOnTitle,
                string.Empty,
                lastDeployedData != null
                    ? lastDeployedData.EditOnlineDateTime.Date == DateTime.MinValue
                        ? string.Empty
                        : DataTimeHelper.Value(lastDeployedData.EditOnlineDateTime)
                    : string.Empty,
                standbyDeploymentInfo != null
                    ? standbyDeploymentInfo.EditOnlineDateTime.Date == DateTime.MinValue
                        ? string.Empty
                        : DataTimeHelper.Value(standbyDeploymentInfo.EditOnlineDateTime)
                    : string.Empty));
        }

        private static void FillInformationForRefineOnline(
            ConfirmationViewModel confirmationViewModel,
            DeploymentInfo lastDeployedData,
            DeploymentInfo standbyDeploymentInfo)
        {
            confirmationViewModel.ProjectDetails.Add(new DeployProjectDetailViewModel(
                confirmationViewModel.ShowStandbyDeployInfoNotApplicable,
                TopologyTextResources.
                    LastDeployedOnTitle,
                string.Empty,
                lastDeployedData != null
                    ? DataTimeHelper.Value(lastDeployedData.DeploymentDateTime)
                    : string.Empty,
                standbyDeploymentInfo != null
                    ? DataTimeHelper.Value(standbyDeploymentInfo.DeploymentDateTime)
                    : string.Empty));

            confirmationViewModel.ProjectDetails.Add(new DeployProjectDetailViewModel(
                confirmationViewModel.ShowStandbyDeployInfoNotApplicable,
                TopologyTextResources.
                    LastOnlineChangeOnTitle,
                string.Empty,
                lastDeployedData != null
                    ? lastDeployedData.EditOnlineDateTime.Date == DateTime.MinValue
                        ? string.Empty
                        : DataTimeHelper.Value(lastDeployedData.EditOnlineDateTime)
                    : string.Empty,
                standbyDeploymentInfo != null
                    ? standbyDeploymentInfo.EditOnlineDateTime.Date == DateTime.MinValue
                        ? string.Empty
                        : DataTimeHelper.Value(standbyDeploymentInfo.EditOnlineDateTime)
                    : string.Empty));
        }

        /// <summary>
        /// Only the first value column is filled. The other two are always empty, since this
        /// operation has no primary or standby comparison.
        /// </summary>
        private static void FillInformationForUpdateControlProject(
            ConfirmationViewModel confirmationViewModel,
            IDeployable lastDeployable,
            DeploymentInfo lastDeployedData)
        {
            confirmationViewModel.ProjectDetails.Add(new DeployProjectDetailViewModel(
                confirmationViewModel.ShowStandbyDeployInfoNotApplicable,
                TopologyTextResources.LastDeployedOnTitle,
                lastDeployedData != null ? DataTimeHelper.Value(
                    lastDeployedData.DeploymentDateTime) : string.Empty, string.Empty, string.Empty));

            confirmationViewModel.ProjectDetails.Add(new DeployProjectDetailViewModel(
                confirmationViewModel.ShowStandbyDeployInfoNotApplicable,
                TopologyTextResources.LastOnlineChangeOnTitle,
                lastDeployedData != null
                    ? lastDeployedData.EditOnlineDateTime.Date == DateTime.MinValue
                        ? string.Empty
                        : DataTimeHelper.Value(lastDeployedData.EditOnlineDateTime)
                    : string.Empty, string.Empty, string.Empty));

            confirmationViewModel.ProjectDetails.Add(new DeployProjectDetailViewModel(
                confirmationViewModel.ShowStandbyDeployInfoNotApplicable,
                TopologyTextResources.LastControlProjectModifiedOn,
                lastDeployable != null ? DataTimeHelper.Value(
                    lastDeployable.LastProjectModifiedTime) : string.Empty, string.Empty, string.Empty));
        }
    }
}
