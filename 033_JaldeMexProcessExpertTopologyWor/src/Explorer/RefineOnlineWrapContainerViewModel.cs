/*
 * Drives the window for an online refine session of one participant. The constructor subscribes to
 * disconnect notifications. LoadDataContext builds the functional tree on a background worker.
 * HandleFault and Notify show blocking messages on the UI dispatcher and, for deployment faults or
 * a disconnect of this frame, tell the owning engine view model to end editing or close.
 * OnVmDisconnection disables saving and all commands. CommandCompleted swaps the lock/unlock and
 * safety/maintenance toolbar commands after a successful run. Most methods cast OwnerViewModel to
 * EngineViewModel.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.InstantiationWorkArea.Common.Explorer.ViewModels;
using JaldeMex.ProcessExpert.InstantiationWorkArea.FunctionalView;
using JaldeMex.ProcessExpert.Topology;
using JaldeMex.ProcessExpert.Topology.Commands;
using JaldeMex.ProcessExpert.Topology.Commands.Notifications;
using JaldeMex.ProcessExpert.TopologyWorkArea.Explorer;
using JaldeMex.ProcessExpert.Utilities;
using JaldeMex.ProcessExpert.TopologyWorkArea;
using JaldeMex.ProcessExpert.Core.Exceptions;
using JaldeMex.ProcessExpert.Topology.Transient;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using JaldeMex.ProcessExpert.TopologyWorkArea.Resources;
using JaldeMex.ProcessExpert.Core.FaultContracts;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.Csv;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;
using BaseWindow=JaldeMex.ProcessExpert.ClientEssentials.UIFramework.BaseWindow;
using JaldeMex.ProcessExpert.CommonResources.Resources;

namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer
{
    using Application = System.Windows.Application;

    public class RefineOnlineWrapContainerViewModel : WrapContainerViewModel, INavigateToSectionEditor, IContextualHelpProvider
    {
        private BackgroundWorker worker;
        private FunctionalTreeViewModel functionalTreeViewModel;
		private bool isPinned;

		public string ParticipantName { get; set; }
        public string ControlProjectIdentifier { get; set; }
        public ExecutionContext Deploymentcontext { get; set; }

        /// <summary>
        /// The setter raises a change notification only when the value actually differs.
        /// </summary>
        [RaisePropertyChanged]
        public bool IsPinned
        {
            get
            {
                return this.isPinned;
            }

            set
            {
                if (this.isPinned != value)
                {
                    this.isPinned = value;
                    RaiseViewModelPropertyChanged(() => this.IsPinned);
                }
            }
        }

        public WrapParameters WrapParameters
        {
            get
            {
                return Parameters;
            }
        }

        public FunctionalTreeViewModel FunctionalTreeViewModel
        {
            get
            {
                return this.functionalTreeViewModel;
            }

            // Unlike IsPinned, this setter notifies even when the same instance is assigned again;
            // LoadTreeView calls it from the background worker.
            set
            {
                this.functionalTreeViewModel = value;
                RaiseViewModelPropertyChanged(() => this.FunctionalTreeViewModel);
            }
        }

        /// <summary>
        /// The subscription routes DisconnectNotification messages to Notify for the lifetime of
        /// this object.
        /// </summary>
        public RefineOnlineWrapContainerViewModel()
        {
            HideRetractButton = true;
            ClientContext.Instance.Host.CommunicationObject.NotificationPublisher.Subscribe<DisconnectNotification>(this);
        }

        /// <summary>
        /// Picks a dialog by fault type and runs it through Dispatcher.Invoke, which blocks the
        /// calling thread until the message is shown on the UI thread. The default caption joins
        /// title, refine-online text and participant, e.g. "Station1: &lt;refine text&gt; P1".
        /// Fault types not matched here fall through to the base handler.
        /// </summary>
        protected override void HandleFault(FoundationEssentials.DataContracts.Result commandResult)
        {
            string caption = string.Format(CultureInfo.InvariantCulture, "{0}: {1} {2}", Title, TopologyTextResources.RefineOnline, this.ParticipantName);

            if (commandResult.Fault is AbortOperationFault)
            {
                Application.Current.Dispatcher.Invoke(() =>
                    ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(OwnerViewModel.Frame, commandResult.Fault.Message,
                    caption, "Topology", MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK));
            }
            else if (commandResult.Fault is ResourceFault)
            {
                Application.Current.Dispatcher.Invoke(() => ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(
                                                                        OwnerViewModel.Frame, commandResult.Fault.Message, caption, "Topology",
                                                                        MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK));
            }
            else if (commandResult.Fault is DeploymentExecutionFault)
            {
                var operationName = (commandResult.Fault as DeploymentExecutionFault).Operation;
                // A fault without an operation name is reported under the refine-online text
                // instead.
                if (string.IsNullOrEmpty(operationName))
                {
                    operationName = TopologyTextResources.RefineOnline;
                }

                caption = string.Format(CultureInfo.InvariantCulture, "{0}: {1} {2}", Title, operationName, ParticipantName);

                Application.Current.Dispatcher.Invoke(() => ClientContext.Instance.Host.MessageService
                    .ShowDetailedMessageBlockingAll(OwnerViewModel.Frame, string.Format(CultureInfo.CurrentCulture, JaldeMex.ProcessExpert.CommonResources.Resources.TextResources.ActionNotSucessful, operationName),
                    commandResult.Fault.Message, caption, Parameters.IconResourceKey, MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK));

                // Only deployment faults report a save failure and clear the owner's editing flag;
                // analyze faults below only show the message.
                Parameters.OnSaveFailure(commandResult);
                ((EngineViewModel)OwnerViewModel).EditionInProgress = false;
            }
            else if (commandResult.Fault is AnalyzeExecutionExceptionFault)
            {
                var operationName = (commandResult.Fault as AnalyzeExecutionExceptionFault).Operation;
                if (string.IsNullOrEmpty(operationName))
                {
                    operationName = TopologyTextResources.RefineOnline;
                }

                caption = string.Format(CultureInfo.InvariantCulture, "{0}: {1} {2}", Title, operationName, ParticipantName);

                Application.Current.Dispatcher.Invoke(() => ClientContext.Instance.Host.MessageService
                    .ShowDetailedMessageBlockingAll(OwnerViewModel.Frame, string.Format(CultureInfo.CurrentCulture, JaldeMex.ProcessExpert.CommonResources.Resources.TextResources.ActionNotSucessful, operationName),
                    commandResult.Fault.Message, caption, Parameters.IconResourceKey, MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK));
            }
            else if (commandResult.Fault is VerifySafetyPasswordFault)
            {
                // For password faults, the operation text becomes the message header and the
                // caption uses the verify-password text instead of the participant.
                var operation = (commandResult.Fault as VerifySafetyPasswordFault).Operation;

                Application.Current.Dispatcher.Invoke(() => ClientContext.Instance.Host.MessageService
                        .ShowDetailedMessageBlockingAll(OwnerViewModel.Frame, operation, commandResult.Fault.Message,
                        string.Format(CultureInfo.CurrentCulture, "{0}: {1}", Title, JaldeMex.ProcessExpert.CommonResources.Resources.TextResources.VerifyPassword),
                        Parameters.IconResourceKey, MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK));
            }
            else
            {
                base.HandleFault(commandResult);
            }
        }

        public override void Notify(NotificationItemBase message)
        {
            string caption, title;
            var disconnectNotification = message as DisconnectNotification;
            if (disconnectNotification != null)
            {
                // Disconnects from other frames are ignored here and only passed on to the base
                // class.
                if (disconnectNotification.FrameId == Owner.FrameId)
                {
                    caption = string.Format(CultureInfo.InvariantCulture, "{0}: {1}", Parameters.Identifier, TopologyTextResources.DisconnectionMessage);
                    title = string.Format(CultureInfo.CurrentCulture, "{0}: {1} {2}", Title, TopologyTextResources.RefineOnline, this.ParticipantName);
                    var result = Owner.DomainObjectService.ExecuteQuery(Parameters.IsDirtyQuery).Result;
                    Application.Current.Dispatcher.Invoke(() => ClientContext.Instance.Host.MessageService
                        .ShowDetailedMessageBlockingAll(OwnerViewModel.Frame, TopologyTextResources.DisconnectHeader, caption, title, Parameters.IconResourceKey, MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK));

                    StationNodeViewModel stationNodeViewModel = OwnerViewModel as StationNodeViewModel;
                    // A station node with more than one service handler entry closes just this
                    // window by its title; otherwise the engine view model closes refine online.
                    if (stationNodeViewModel != null && stationNodeViewModel.ServiceHandlersData.Count > 1)
                    {
                        stationNodeViewModel.CloseRefineOnlineOnDiscard(true, Title);
                    }
                    else
                    {
                        ((EngineViewModel)OwnerViewModel).CloseRefineOnlineOnDiscard(true);
                    }
                }
            }

            // The base class always receives the message, whether or not it was handled above.
            base.Notify(message);
        }

        public override string ErrorMessageForVmConnectionLostDialog()
        {
            return TextResources.PesVmConnectionInterruptOnlineMessage;
        }

        public override void OwnerClosing(object sender, CancellableEventArgs e)
        {
            IViewFrame viewFrame = sender as IViewFrame;
            if (viewFrame != null)
            {
                ((EngineViewModel)OwnerViewModel).OnWrapWindowClosing(viewFrame.ViewTitle);
            }

            base.OwnerClosing(sender, e);
        }

        /// <summary>
        /// Clearing SaveCommand and IsDirtyQuery stops later saves or dirty checks from reaching
        /// the lost connection; a pending operation is also cancelled and its tool slot released.
        /// </summary>
        public override void OnVmDisconnection()
        {
            Parameters.SaveCommand = null;
            Parameters.IsDirtyQuery = null;
            if (IsOperationInProgress)
            {
                IsOperationInProgress = false;
                WrapViewModel.ToolSlotIdentity = null;
            }

            Toolbarenabled = false;
            CopyPasteCommandsEnabled = false;
            DisableExtractedButton = false;
            LoadingIndicatorInformation = string.Empty;

            // Custom command lists may be null, so each is checked before its commands are
            // disabled.
            if (Parameters.CustomCommands != null)
            {
                foreach (var command in Parameters.CustomCommands)
                {
                    command.IsEnabled = false;
                }
            }

            if (Parameters.CustomGroupedCommands != null)
            {
                foreach (var command in Parameters.CustomGroupedCommands)
                {
                    command.IsEnabled = false;
                }
            }

            // The base disconnection logic runs only after this class has disabled its own state.
            base.OnVmDisconnection();
        }

        /// <summary>
        /// The tree is built off the UI thread; the worker is kept so CleanUpmanagedResources can
        /// dispose it.
        /// </summary>
        public override void LoadDataContext()
        {
            this.worker = new BackgroundWorker();
            this.worker.DoWork += (sender, args) => LoadTreeView(); 
            this.worker.RunWorkerAsync();
        }

        public void InvokeUserCommand(string sectionName, string sectionType)
        {
            ((EngineViewModel)OwnerViewModel).OpenSectionEditor(sectionName, sectionType, Owner);
        }

        /// <summary>
        /// The section icon comes with its graphic resource key through the out parameter; both
        /// feed the new tree together with the owner's container hierarchy and this view model.
        /// </summary>
        public void LoadTreeView()
        {
            string graphicResourceKey;
            Geometry sectionIcon = ((EngineViewModel)OwnerViewModel).GetSectionIcon(out graphicResourceKey);
            FunctionalTreeViewModel = new FunctionalTreeViewModel(((EngineViewModel)OwnerViewModel).FetchContainerHierarchyData(Owner), sectionIcon, graphicResourceKey, this);
            FunctionalTreeViewModel.SetContextualHelpKey("TE.StationNodeRefineOnline");
        }

        /// <summary>
        /// The worker and tree are disposed before the base cleanup, and each only if it was
        /// created.
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            if (worker != null)
            {
                worker.Dispose();
            }

            if (FunctionalTreeViewModel != null)
            {
                FunctionalTreeViewModel.Dispose();
            }

            base.CleanUpmanagedResources();
        }

        public Func<string,System.Windows.Media.Geometry> GetGeometryFunc { get; set; }

        /// <summary>
        /// After a successful lock, the executed command is passed along with a new unlock command
        /// on the same model, and the reverse after an unlock. Results of other types, or
        /// unsuccessful ones, leave the toolbar as it is.
        /// </summary>
        protected override void CommandCompleted(CommandInvocation commandInvocation)
        {
            LockOrUnlockSafetyApplicationResult safetyResult = commandInvocation.Result as LockOrUnlockSafetyApplicationResult;
            if (safetyResult != null && safetyResult.IsSuccess)
            {
                if (safetyResult.IsLockResult)
                {
                    UpdateToolBarMenuIcon(ResourceKeys.ToolbarMenuIconUnLockKey,
                        TopologyTextResources.UnlockSafetyProtection,
                        commandInvocation.CommandExecuted as LockOrUnlockSafety,
                        new LockOrUnlockSafety { IsEnabled = true, Target = WrapViewModel.Model, IsLockOperation = false });
                }
                else
                {
                    UpdateToolBarMenuIcon(ResourceKeys.ToolbarMenuIconLockKey, TopologyTextResources.LockSafetyProtection,
                        commandInvocation.CommandExecuted as LockOrUnlockSafety,
                        new LockOrUnlockSafety { IsEnabled = true, Target = WrapViewModel.Model, IsLockOperation = true });
                }
            }
            else
            {
                // This is reached only when the result is not a successful lock/unlock result. It
                // mirrors that logic: after switching to safety mode a maintenance-mode command is
                // offered, and a safety-mode command after the reverse.
                SwitchToSafetyOrMaintenanceModeResult safetyModelChangeResult = commandInvocation.Result as SwitchToSafetyOrMaintenanceModeResult;
                if (safetyModelChangeResult != null && safetyModelChangeResult.IsSuccess)
                {
                    if (safetyModelChangeResult.IsSwitchToSafetyResult)
                    {
                        UpdateToolBarMenuIcon(ResourceKeys.ToolbarMenuIconMaintenanceMode,
                        TopologyTextResources.SwitchToMaintinenanceMode,
                        commandInvocation.CommandExecuted as SwitchToSafetyOrMaintenance,
                        new SwitchToSafetyOrMaintenance
                        {
                            IsEnabled = true,
                            Target = WrapViewModel.Model,
                            IsSwitchToSafety = false
                        });
                    }
                    else
                    {
                        UpdateToolBarMenuIcon(ResourceKeys.ToolbarMenuIconSafetyMode,
                            TopologyTextResources.SwitchToSafetyMode,
                            commandInvocation.CommandExecuted as SwitchToSafetyOrMaintenance,
                            new SwitchToSafetyOrMaintenance
                            {
                                IsEnabled = true,
                                Target = WrapViewModel.Model,
                                IsSwitchToSafety = true
                            });
                    }
                }
            }
        }

        /// <summary>
        /// Clicks on an Image get a warning-level context saying no topic exists; everything else
        /// maps to the refine-online help key.
        /// </summary>
        public override HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        { 
            if(item.OriginalSource is Image)
            {
               return new HelpContext("Relevant help topic not available",Data.TrailSeverity.Warning);
            }
            return new HelpContext("TE.StationNodeRefineOnline" , false, "");
        }

        public override bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return true;
        }

        /// <summary>
        /// Returns the same key that GetHelpContext uses for non-image sources.
        /// </summary>
        public override string GetContextualhelpinfo()
        {
            return "TE.StationNodeRefineOnline";
        }
    }
}
