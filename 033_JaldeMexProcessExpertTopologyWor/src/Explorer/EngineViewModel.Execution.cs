/*
 * Each Perform method asks for a second confirmation through ShowDoubleConfirmationDialog and,
 * only on OK, fills or builds a command (ExecuteEngine with a start or stop status, Synchronize,
 * or Deploy) and hands it to ExecuteEngineCommand. Every Perform method returns the dialog result,
 * so callers can tell whether anything was sent. ExecuteEngineCommand sends the command through
 * the frame session's DomainObjectService and attaches feedback, fault and completion handlers. It
 * keeps IsBusy set until completion and disposes the session only then.
 * CompareAndResolveTargetSignatureMismatch is a separate path: the caller passes the operation to
 * run as a delegate, and this method runs it only when the user accepts the mismatch.
 */
namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer
{
    using System;
    using System.Globalization;
    using System.Windows;

    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.Topology;
    using JaldeMex.ProcessExpert.Topology.Commands;
    using JaldeMex.ProcessExpert.Topology.Commands.Execution;
    using JaldeMex.ProcessExpert.Topology.Transient;
    using DeploymentBroker = TopologyWorkArea.DeploymentBroker;
    using TopologyResources = TopologyWorkArea.Resources.TopologyTextResources;

    /// <summary>
    /// The engine operations the confirmation panel runs (start, stop, synchronization, deployment),
    /// each after its second confirmation, and the answer to a target signature mismatch.
    /// </summary>
    public partial class EngineViewModel
    {
        /// <summary>
        /// Asks the user to go on although the engine's target signature differs from the last
        /// deployed one; OK runs the operation in the panel's frame session, Cancel cancels it.
        /// Without a mismatch the panel has already run the operation and nothing is done.
        /// </summary>
        public void CompareAndResolveTargetSignatureMismatch(ConfirmationViewModel confirmationViewModel, EngineOperation operation, IDeploymentExecutionService deploymentService, Action<ViewFrameSession> executeOperation, bool cancelOnDecline)
        {
            if (!confirmationViewModel.IsTargetSignatureMismatch)
            {
                return;
            }

            // The frame session comes from the confirmation package, so the delegate and the
            // cancel path both act on the session the panel was built with.
            var frameSession = confirmationViewModel.ConfirmationConstructionPackage.FrameSession;
            // The text joins the engine identifier, the operation's display name and the
            // participant name in the form "{0}: {1} {2}", and Cancel is passed as the default
            // result.
            var result = ViewModelMessageServiceHelper.ShowMessageBlockingAll(
                    this,
                    TopologyResources.TargetSignatureMismatch,
                    string.Format(CultureInfo.CurrentCulture, "{0}: {1} {2}", this.Identifier, TopologyHelper.GetDisplayName(operation), confirmationViewModel.ConfirmationConstructionPackage.ParticipantName),
                    this.IconResourceKey,
                    MessageBoxButton.OKCancel,
                    MessageBoxImage.Warning,
                    MessageBoxResult.Cancel);

            if (result == MessageBoxResult.OK)
            {
                executeOperation(frameSession);
            }
            else if (cancelOnDecline)
            {
                // When the user declines and cancelOnDecline is false, nothing is done with the
                // frame session here; it is neither used nor cancelled.
                this.ProcessCancelResult(frameSession);
            }
        }

        private MessageBoxResult PerformStart(ViewFrameSession frameSession, string ipAddress, ExecuteEngine innerCommand, string participantName)
        {
            // The status is written to the caller's command before the confirmation, so the
            // command carries it even when the user declines.
            innerCommand.EngineExecution = EngineStatus.Start;
            return this.PerformExecution(frameSession, ipAddress, innerCommand, EngineOperation.Start, participantName);
        }

        private MessageBoxResult PerformStop(ViewFrameSession frameSession, string ipAddress, ExecuteEngine innerCommand, string participantName)
        {
            innerCommand.EngineExecution = EngineStatus.Stop;
            return this.PerformExecution(frameSession, ipAddress, innerCommand, EngineOperation.Stop, participantName);
        }

        private MessageBoxResult PerformExecution(ViewFrameSession frameSession, string ipAddress, ExecuteEngine innerCommand, EngineOperation operation, string participantName)
        {
            var result = this.ShowDoubleConfirmationDialog(operation, participantName);
            if (result == MessageBoxResult.OK)
            {
                // The IP address is set only after OK, so a declined command keeps whatever
                // address it had.
                innerCommand.IPAddress = ipAddress;
                this.ExecuteEngineCommand(frameSession, innerCommand, operation, participantName);
            }

            return result;
        }

        private MessageBoxResult PerformSynchronization(ExecutionContext context, string ipAddress, ViewFrameSession frameSession)
        {
            // The participant name is looked up only when ShowParticipantName is set; otherwise
            // the confirmation and the fault handling get an empty string.
            var participantName = this.ShowParticipantName ? DeploymentBroker.Instance.RetrieveParticipantName(context.ExecutionService) : string.Empty;
            var result = this.ShowDoubleConfirmationDialog(EngineOperation.Synchronization, participantName);
            if (result == MessageBoxResult.OK)
            {
                var synchronize = new Synchronize { Target = this.Model, ExecutionContext = context, ConnectionIpAddress = ipAddress };
                this.ExecuteEngineCommand(frameSession, synchronize, EngineOperation.Synchronization, participantName);
            }

            return result;
        }

        private MessageBoxResult PerformDeployment(DeploymentContext deploymentContext, string ipAddress, bool startAfterDeploy, ViewFrameSession frameSession, bool isReDeploy)
        {
            // The chosen operation serves the participant lookup, the confirmation text and the
            // fault handling, so a redeploy is labelled ReDeploy everywhere.
            var operation = isReDeploy ? EngineOperation.ReDeploy : EngineOperation.Deploy;
            var participantName = this.ShowParticipantName ? DeploymentBroker.Instance.RetrieveParticipantName(deploymentContext.DeploymentService, operation) : string.Empty;
            var result = this.ShowDoubleConfirmationDialog(operation, participantName);
            if (result == MessageBoxResult.OK)
            {
                // The Deploy command targets this engine's model and carries the
                // start-after-deployment choice.
                var deploy = new Deploy
                {
                    Target = this.Model,
                    DeploymentContext = deploymentContext,
                    IsReDeploy = isReDeploy,
                    ConnectionIpAddress = ipAddress,
                    StartEngineAfterDeployment = startAfterDeploy
                };
                this.ExecuteEngineCommand(frameSession, deploy, operation, participantName);
            }

            return result;
        }

        /// <summary>
        /// Runs the command in the frame session, answers its feedback requests, shows its faults,
        /// and disposes the session when it completes; the panel is closed right away.
        /// </summary>
        private void ExecuteEngineCommand(ViewFrameSession frameSession, UserCommand command, EngineOperation operation, string participantName)
        {
            // IsBusy stays true from here until the completion callback clears it, however long
            // the command runs.
            this.IsBusy = true;
            var invocation = frameSession.DomainObjectService.ExecuteCommand(command);
            invocation.Subscribe(this.ProcessCommandFeedback);
            invocation.HandleFaults(result => this.HandleDeployExecutionFault(result, operation, participantName));
            invocation.OnInvocationCompleted(
                () =>
                {
                    this.IsBusy = false;
                    // The session is disposed only when the invocation completes, so callers must
                    // not dispose it after handing it over; on the declined paths of the Perform
                    // methods it is not disposed here.
                    frameSession.Dispose();
                });
            // The panel is closed and disposed without waiting for the command; the callbacks
            // above touch only this view model and the frame session, not the panel.
            this.viewModel.Close = true;
            this.viewModel.Dispose();
        }
    }
}
