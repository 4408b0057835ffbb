/*
 * Dialog view model that collects passwords for each protected service handler of an engine and
 * validates them together with one ValidateMultiplePasswords server command. The constructor
 * builds one EntityPasswordInfo per protected handler. ValidatePassword blanks out whitespace-only
 * entries and sends only entries not yet verified. For each handler the server accepts, it sets
 * the base class's OldPassword, NewPassword and TargetServiceHandler and calls
 * ExecuteModifyPassword. Rejected entries show a wrong-password error and switch the dialog into
 * retry mode. The dialog closes once every entry is verified. CanExecutePassword is false while a
 * validation command is in flight.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Resources;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Events;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Presentation;
using JaldeMex.ProcessExpert.Topology;
using JaldeMex.ProcessExpert.Topology.Commands;
using JaldeMex.ProcessExpert.TopologyWorkArea.Resources;
using RelayCommand = JaldeMex.ProcessExpert.Utilities.MVVM.RelayCommand;

namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer
{
    public class MultipleSimulatorClearPasswordViewModel : ManagePasswordViewModel
    {
        #region Private fields

        /// <summary>
        /// Backing field for CanExecutePassword; it is cleared when a validation command is sent
        /// and set again when that invocation completes.
        /// </summary>
        private bool _canExecutePassword;

        private bool _isRetry;

        #endregion Private fields

        #region Public properties

        /// <summary>
        /// Holds one entry per protected service handler, in the order of
        /// engine.ServiceHandlersData. Identifiers are matched against server results by the first
        /// entry found.
        /// </summary>
        public List<EntityPasswordInfo> EntityPasswordInfoList { get; set; }

        [RaisePropertyChanged]
        public bool CanExecutePassword
        {
            get { return _canExecutePassword; }
            // Notifies only on an actual change, so setting the same value twice raises no event.
            set
            {
                if (_canExecutePassword != value)
                {
                    _canExecutePassword = value;
                    RaiseViewModelPropertyChanged("CanExecutePassword");
                }
            }
        }

        [RaisePropertyChanged]
        public bool IsRetry
        {
            get { return _isRetry; }
            // Set to true when any handler's password is rejected, which selects the retry message
            // in the view.
            set
            {
                if (_isRetry != value)
                {
                    _isRetry = value;
                    RaiseViewModelPropertyChanged("IsRetry");
                }
            }
        }

        #endregion Public properties

        #region Construction

        public MultipleSimulatorClearPasswordViewModel(IViewFrame viewFrame,
            EngineViewModel engine, string participantName)
            : base(viewFrame, engine, true, true, participantName)
        {
            CanExecutePassword = true;
            IsRetry = false;
            EntityPasswordInfoList = new List<EntityPasswordInfo>();
            // Unprotected handlers get no entry. If no handler is protected the list is empty,
            // TrueForAll in ValidatePassword is then true and the command goes out with no
            // password entries.
            foreach (var serviceHandler in engine.ServiceHandlersData)
            {
                if (serviceHandler.IsProtected)
                {
                    var entityPasswordInfo = new EntityPasswordInfo()
                    {
                        Identifier = serviceHandler.ServiceHandler.Identifier
                    };
                    EntityPasswordInfoList.Add(entityPasswordInfo);
                }
            }
        }

        #endregion Construction

        #region Localized properties

        public string SafetyPasswordMessage
        {
            get { return TopologyTextResources.MultipleControlServicesClearPasswordMessage; }
        }

        public string SafetyRetryPasswordMessage
        {
            get { return TopologyTextResources.MultipleControlServicesClearPasswordRetryMessage; }
        }

        #endregion Localized properties

        #region ICommand

        private RelayCommand verifyPasswordsCommand;

        public RelayCommand VerifyPasswordsCommand
        {
            get
            {
                // Created lazily on first access and reused afterwards, so bindings always receive
                // the same command instance.
                verifyPasswordsCommand = verifyPasswordsCommand ?? new RelayCommand((Action)ValidatePassword);

                return verifyPasswordsCommand;
            }
        }

        private void ValidatePassword()
        {
            // password is sent to the simulator only if not NULL
            EntityPasswordInfoList.ForEach(x =>
            {
                // Whitespace-only input such as "   " becomes null before the validity check and
                // the send.
                if (string.IsNullOrWhiteSpace(x.Password))
                {
                    x.Password = null;
                }
            });

            // If any entry reports an invalid password, nothing is sent and the button state is
            // left as it was.
            if (EntityPasswordInfoList.TrueForAll(x => x.IsPasswordValid == true))
            {
                this.CanExecutePassword = false;
                var validateServiceHandlerPasswordCommand = new ValidateMultiplePasswords
                {
                    Engine = (IEngine)this.EngineViewModel.Model
                };
                // Already verified entries are skipped, so a retry resends only the handlers that
                // failed. A password longer than 16 characters, for example 20 characters, is
                // flagged as temporary.
                validateServiceHandlerPasswordCommand.ServiceHandlersPasswordInfo =
                    EntityPasswordInfoList.Where(x => !x.IsPasswordVerified).Select(x => new JaldeMex.ProcessExpert.Topology.Transient.ServiceHandlerPasswordInfo
                    {
                        ServiceHandlerIdentifier = x.Identifier,
                        OldPassword = x.Password,
                        IsTemporaryPassword = x.Password.Length > 16
                    }).ToList();
                // The session is created once and kept in FrameSession, so later validations reuse
                // it.
                FrameSession = FrameSession ?? new ViewFrameSession(this.EngineViewModel.GetRootEntity.UId.System,
                       "Topology",
                       "Logical Frame",
                       CommandInvokingEnvironments.Topology);
                CommandInvocation invocation = FrameSession.DomainObjectService.ExecuteCommand(validateServiceHandlerPasswordCommand);
                invocation.OnInvocationCompleted(() =>
                {
                    // Re-enables the command after the invocation completes, whether it succeeded
                    // or not.
                    CanExecutePassword = true;
                });
                // The reported operation is a clear when NewPassword is null or empty and a change
                // otherwise. A participant name, taken from the first service handler, is added
                // only when ShowParticipantName is set.
                invocation.HandleFaults(res => EngineViewModel.HandleDeployExecutionFault(res, string.IsNullOrEmpty(NewPassword) ? EngineOperation.SimulatorClearSafetyPassword : EngineOperation.SimulatorChangeSafetyPassword,
                        EngineViewModel.ShowParticipantName ? DeploymentBroker.Instance.RetrieveParticipantName(EngineViewModel.ServiceHandlersData.FirstOrDefault()?.ServiceHandler) : string.Empty));
                invocation.ProceedWith(() =>
                {
                    // Results are matched to entries by ServiceHandlerIdentifier. A valid result
                    // marks the entry verified, so the next retry will not resend it.
                    foreach (var serviceHandlerPassword in (invocation.Result as JaldeMex.ProcessExpert.Topology.Commands.ValidateMultiplePasswordResult)
                                                                .ServiceHandlersPasswordResult)
                    {
                        EntityPasswordInfo entityPasswordInfo = EntityPasswordInfoList.FirstOrDefault(x => x.Identifier == serviceHandlerPassword.ServiceHandlerIdentifier);
                        if (serviceHandlerPassword.IsValidPassword)
                        {
                            entityPasswordInfo.IsPasswordVerified = true;
                            // These base-class values are overwritten for each accepted handler
                            // just before ExecuteModifyPassword, so each call runs with that
                            // handler's password and target.
                            OldPassword = entityPasswordInfo.Password;
                            NewPassword = "";
                            TargetServiceHandler = (EngineViewModel.ServiceHandlersData.FirstOrDefault(x => x.ServiceHandler.Identifier == serviceHandlerPassword.ServiceHandlerIdentifier)).ServiceHandler;
                            // since the valid password is sent in OldPassword, this is a safety password clear scenario
                            ExecuteModifyPassword(serviceHandlerPassword.IsTemporaryPassword, false);
                        }
                        else
                        {
                            IsRetry = true;
                            Result res = new Result() { IsSuccess = false, ReasonForFailure = TextResources.WrongPassword };
                            entityPasswordInfo.ShowValidationError(res);
                        }
                    }
                    // Closes only when every entry, including ones verified in earlier attempts,
                    // is verified. A single rejection keeps the dialog open for retry.
                    if (EntityPasswordInfoList.All(x => x.IsPasswordVerified == true))
                    {
                        Close = true;
                    }
                });
            }
        }

        private RelayCommand closeRelayCommand;

        public RelayCommand CloseRelayCommand
        {
            get
            {
                closeRelayCommand = closeRelayCommand ?? new RelayCommand(CloseRelayCommandAction);

                return closeRelayCommand;
            }
        }

        public RelayCommand CancelRelayCommand
        {
            // Returns a new command instance on every read; executing any of them simply sets
            // Close.
            get { return new RelayCommand(() => { Close = true; }); }
        }

        private void CloseRelayCommandAction()
        {
            Close = true;
        }

        #endregion ICommand

        /// <summary>
        /// Always returns the ForgotPassword topic, whatever the selection or invoke context.
        /// </summary>
        public override HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return new HelpContext("ForgotPassword", false, "");
        }
    }
}
