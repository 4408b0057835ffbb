/*
 * Base view model for a dialog that sets, changes or clears an offline password through a domain
 * command. SetPasswordCommand runs ExecuteSetPassword, which validates the bound fields, sends the
 * command from GetManageOfflineSecurityPasswordCommand, and attaches handlers for results,
 * confirmation requests, completion and faults. Results are judged through virtual hooks that do
 * nothing here, so derived classes supply the real behavior. CanExecuteManagePassword is cleared
 * while a command runs and set back on each failing or retryable path. Close is set to true once
 * the dialog's work is finished.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using JaldeMex.ProcessExpert.ClientEssentials;
using JaldeMex.ProcessExpert.ClientEssentials.CommandAPI.ManageOfflineSecurityPassword.Command;
using JaldeMex.ProcessExpert.Core.Feedbacks;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.Utilities.MVVM;
using JaldeMex.ProcessExpert.Utilities.WPF;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    public class ManageOfflinePasswordViewModel : ViewModelBase, IContextualHelpProvider, IManagePasswordViewModel
    {
        #region Member Variables

        /// <summary>
        /// Supplies error dialogs and the Identifier shown in the confirmation message.
        /// </summary>
        private IManageOfflinePassword parentViewModel;

        #endregion

        #region Properties

        /// <summary>
        /// Defaults to false. When true, a change requires the old password, and the server's
        /// confirmation request is shown to the user.
        /// </summary>
        public bool ProtectionStatus { get; set; }

        #endregion

        #region Notifiable Properties

        private bool canDisplayNotification;

        [RaisePropertyChanged]
        public bool CanDisplayNotification
        {
            get
            {
                return canDisplayNotification;
            }

            set
            {
                if (canDisplayNotification != value)
                {
                    canDisplayNotification = value;
                    RaiseViewModelPropertyChanged("CanDisplayNotification");
                }
            }
        }

        public bool CanDisplayApplicationPasswordNotification
        {
            get { return true; }
        }

        /// <summary>
        /// Also serves as the busy flag: IsExecutionInProgress returns its negation.
        /// </summary>
        private bool canExecuteManagePassword;

        [RaisePropertyChanged]
        public bool CanExecuteManagePassword
        {
            get
            {
                return canExecuteManagePassword;
            }
            set
            {
                if (canExecuteManagePassword != value)
                {
                    canExecuteManagePassword = value;
                    RaiseViewModelPropertyChanged("CanExecuteManagePassword");
                }
            }
        }

        /// <summary>
        /// When true, Validate checks only OldPassword, and titles and messages use the
        /// clear-password texts.
        /// </summary>
        private bool clearPassword;

        [RaisePropertyChanged]
        public bool ClearPassword
        {
            get
            {
                return clearPassword;
            }
            set
            {
                if (clearPassword != value)
                {
                    clearPassword = value;
                    RaiseViewModelPropertyChanged("ClearPassword");
                }
            }
        }

        public RelayCommand SetPasswordCommand { get; private set; }

        private bool close;

        [RaisePropertyChanged]
        public bool Close
        {
            get
            {
                return close;
            }
            set
            {
                if (close != value)
                {
                    close = value;
                    RaiseViewModelPropertyChanged("Close");
                }
            }
        }

        public string Description { get; protected set; }

        #endregion

        private string oldPassword = string.Empty;

        /// <summary>
        /// Old password as entered in the Manage Password dialog box. 
        /// </summary>
        public string OldPassword
        {
            get
            {
                return oldPassword;
            }
            // Every set clears the field's validation errors and raises a change, even for the
            // same value. Validate assigns null through this setter when the entry is blank.
            set
            {
                RemoveValidationErrors("OldPassword"); 
                oldPassword = value;
                RaiseViewModelPropertyChanged("OldPassword");
            }
        }

        private string newPassword = string.Empty;

        /// <summary>
        /// New password as entered in the Manage Password dialog box. 
        /// </summary>
        public string NewPassword
        {
            get
            {
                return newPassword;
            }
            set
            {
                RemoveValidationErrors("NewPassword"); 
                newPassword = value;
                RaiseViewModelPropertyChanged("NewPassword");
            }
        }
        
        private string confirmPassword = string.Empty;

        /// <summary>
        /// Confirm password as entered in the Manage Password dialog box. 
        /// </summary>
        public string ConfirmPassword
        {
            get
            {
                return confirmPassword;
            }
            set
            {
                RemoveValidationErrors("ConfirmPassword");
                confirmPassword = value;
                RaiseViewModelPropertyChanged("ConfirmPassword");
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public ManageOfflinePasswordViewModel(IManageOfflinePassword parentViewModel, object model, IViewFrame frame,bool isClearPassword)
            : base(model, frame)
        {
            this.ClearPassword = isClearPassword;
            this.parentViewModel = parentViewModel;
            this.CanExecuteManagePassword = true;
            this.SetPasswordCommand = new RelayCommand(this.ExecuteSetPassword);
            // Called last, so overrides see the parent, mode and command already set. Because it
            // runs from the base constructor, an override executes before the derived constructor
            // body.
            this.UpdateDialogDescription();
        }

        private void ExecuteSetPassword()
        {
            if (!this.Validate())
            {
                return;
            }

            // The icon key is read before sending, for use in the confirmation box.
            string iconPath = Frame.IconResourceKey;
            this.CanExecuteManagePassword = false;

            var command = Frame.DomainObjectService.ExecuteCommand(this.GetManageOfflineSecurityPasswordCommand());
            // If ValidatePassword returns true, the command is only re-enabled. Otherwise a blank
            // OldPassword closes the dialog. With an old password, the command is re-enabled, and
            // the dialog stays open on a clear-mode error or an aborted result; in any other case
            // it closes.
            command.ProceedWith(result =>
            {
                if (!this.ValidatePassword(result))
                {
                    if (!string.IsNullOrWhiteSpace(OldPassword))
                    {
                        this.CanExecuteManagePassword = true;
                        // For example, a clear that fails with the wrong-password text skips this
                        // branch and goes on to the IsAborted check. Any other non-blank reason
                        // shows an error dialog and flags OldPassword.
                        if (ClearPassword && !string.IsNullOrWhiteSpace(result.ReasonForFailure) && !result.ReasonForFailure.Equals(CommonResources.Resources.TextResources.WrongPassword))
                        {
                            this.parentViewModel.ShowErrorDialog(result.ReasonForFailure, CommonResources.Resources.TextResources.ClearPassword);
                            // A new failing Result carrying the same reason is validated against
                            // OldPassword, so the error is shown on that field.
                            Result validationResult = new Result()
                            {
                                IsSuccess = false,
                                ReasonForFailure = result.ReasonForFailure
                            };
                            ValidateObject(validationResult, "OldPassword");
                            return;
                        }

                        if (this.IsAborted(result))
                        {
                            this.CanExecuteManagePassword = true;
                            return;
                        }

                        this.Close = true;
                    }
                    else
                    {
                        this.Close = true;
                    }
                }
                else
                {
                    this.CanExecuteManagePassword = true;
                }
            });

            // A missing result, a fault or a failure only re-enables the command. A successful
            // result that ValidatePassword rejects is passed to OnInvocationCompleted.
            command.OnInvocationCompleted(() =>
            {
                if (command.Result == null || command.Result.Fault != null || !command.Result.IsSuccess)
                {
                    this.CanExecuteManagePassword = true;
                    return;
                }

                if (!this.ValidatePassword(command.Result))
                {
                    this.OnInvocationCompleted(command.Result);
                }
            });


            // Handles only the confirmation feedback. The reply defaults to confirmed and is
            // changed only when ProtectionStatus is true and the user picks Cancel.
            command.Subscribe((FeedbackRequest request) =>
            {
                var feedback = request as GetManageOfflinePasswordConfimationFeedback;
                if (feedback == null)
                {
                    return;
                }

                // deciding result
                var reply = new GetManageOfflinePasswordConfimationReply { IsConfirmed = true, RequestGuid = feedback.RequestGuid };

                // Invoke blocks until the user answers, so PostFeedback sends the final decision.
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    // talking to user
                    if (this.ProtectionStatus)
                    {
                        // The title names the action (clear or change) and the message includes
                        // the parent's Identifier. Cancel is the default button.
                        if (MessageBoxResult.Cancel ==
                            ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(Frame,
                                string.Format(CultureInfo.CurrentCulture, CommonResources.Resources.TextResources.ConfirmMessage,  this.ClearPassword ?CommonResources.Resources.TextResources.ClearPassword:CommonResources.Resources.TextResources.ChangePassword),
                                string.Format(CultureInfo.CurrentCulture, this.ClearPassword ? CommonResources.Resources.TextResources.ConfirmClearPassword : CommonResources.Resources.TextResources.ConfirmChangePassword, this.parentViewModel.Identifier),
                                iconPath,
                                MessageBoxButton.OKCancel,
                                MessageBoxImage.Warning,
                                MessageBoxResult.Cancel))
                        {
                            reply.IsConfirmed = false;
                        }
                    }
                });
                // responding back
                Frame.DomainObjectService.PostFeedback(reply);
            });

            // Every fault re-enables the command. An error dialog is shown only when the fault
            // message is not blank.
            command.HandleFaults(result =>
            {
                this.CanExecuteManagePassword = true;

                // show an error dialog in case of a fault
                if (result != null && result.Fault != null && !string.IsNullOrWhiteSpace(result.Fault.Message))
                {
                    this.parentViewModel.ShowErrorDialog(result.Fault.Message, this.ClearPassword ? CommonResources.Resources.TextResources.ClearPassword : CommonResources.Resources.TextResources.ManagePassword);
                }
            });
        }

        /// <summary>
        /// In clear mode, only a non-blank old password is required. Otherwise blank fields are set
        /// to null, the old password only when ProtectionStatus is true, and the check fails if a
        /// required field is blank or HasErrors is true. For example, with ProtectionStatus false,
        /// NewPassword "x" and ConfirmPassword " ", ConfirmPassword becomes null and the method
        /// returns false.
        /// </summary>
        private bool Validate()
        {
            if (this.ClearPassword)
            {
                if (string.IsNullOrWhiteSpace(this.OldPassword))
                {
                    this.OldPassword = null;
                    return false;
                }
            }
            else
            {
                if (this.ProtectionStatus && string.IsNullOrWhiteSpace(this.OldPassword))
                {
                    this.OldPassword = null;
                }

                if (string.IsNullOrWhiteSpace(this.NewPassword))
                {
                    this.NewPassword = null;
                }

                if (string.IsNullOrWhiteSpace(this.ConfirmPassword))
                {
                    this.ConfirmPassword = null;
                }

                if ((this.ProtectionStatus && string.IsNullOrWhiteSpace(this.OldPassword))
                    || (string.IsNullOrWhiteSpace(this.NewPassword))
                    || (string.IsNullOrWhiteSpace(this.ConfirmPassword) || this.HasErrors))
                {
                    return false;
                }
            }
            
            return true;
        }

        /// <summary>
        /// True only between disabling the command in ExecuteSetPassword and re-enabling it in a
        /// handler.
        /// </summary>
        public bool IsExecutionInProgress()
        {
            return !this.CanExecuteManagePassword;
        }
        
        /// <summary>
        /// Accepts every help request, while GetHelpContext returns null unless overridden.
        /// </summary>
        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return true;
        }

        public virtual HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return null;
        }
        
        /// <summary>
        /// ExecuteSetPassword passes whatever this returns straight to ExecuteCommand.
        /// </summary>
        protected virtual CommandInfo GetManageOfflineSecurityPasswordCommand()
        {
            return null;
        }

        protected virtual bool IsResultPasswordInValid(Result result)
        {
            return false;
        }

        protected virtual void OnInvocationCompleted(Result result)
        {
        }

        protected virtual bool IsAborted(Result result)
        {
            return false;
        }

        /// <summary>
        /// Returning false here sends results in ProceedWith down the close-or-retry branch, and
        /// sends successful completions to OnInvocationCompleted.
        /// </summary>
        protected virtual bool ValidatePassword(Result result)
        {
            return false;
        }

        protected virtual void UpdateDialogDescription()
        {
        }
    }
}
