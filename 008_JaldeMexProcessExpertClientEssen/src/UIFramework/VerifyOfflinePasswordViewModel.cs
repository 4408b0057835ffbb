namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    using JaldeMex.ProcessExpert.CommonResources.Resources;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.Utilities.MVVM;

    /// <summary>
    /// Verify Offline Password ViewModel
    /// </summary>
    public class VerifyOfflinePasswordViewModel : ViewModelBase, IContextualHelpProvider
    {
        private RelayCommand verifypasswordCommand;
        /// <summary>
        /// Reset whenever the password text changes; while it is true, ValidatePassword returns
        /// without sending another check.
        /// </summary>
        protected bool validateVerifyPassword;
        private string verifyPassword = string.Empty;

        private bool close;
        /// <summary>
        /// Gets or sets a value indicating whether [Close]
        /// </summary>
        [RaisePropertyChanged]
        public bool Close
        {
            get
            {
                return close;
            }

            set
            {
                if( close != value )
                {
                    close = value;
                    this.RaiseViewModelPropertyChanged("Close");
                }                
            }
        }

        /// <summary>
        /// Gets Cancel Relay Command
        /// </summary>
        public RelayCommand CancelRelayCommand
        {
            get
            {
                // A new command is built on every get; each one only sets Close, so the instance
                // is not cached.
                RelayCommand cancel = new RelayCommand(() =>
                {
                    this.Close = true;
                });
                return cancel;
            }
        }

        /// <summary>
        /// Gets Verify Password Command
        /// </summary>
        public virtual RelayCommand VerifyPasswordCommand
        {
            get
            {
                this.verifypasswordCommand = this.verifypasswordCommand ?? new RelayCommand(ValidatePassword);
                return this.verifypasswordCommand;
            }
        }

        /// <summary>
        /// Gets or sets Verify Password
        /// </summary>
        public string VerifyPassword
        {
            get
            {
                return this.verifyPassword;
            }

            set
            {
                // Editing the password clears the previous error and allows a fresh verification.
                this.RemoveValidationErrors("VerifyPassword");
                this.validateVerifyPassword = false;
                this.verifyPassword = value;
                this.RaiseViewModelPropertyChanged("VerifyPassword");
            }
        }

        private bool hideLastPasswordCheckBox;
        /// <summary>
        /// Gets or sets Hide Last Password Check Box
        /// </summary>
        [RaisePropertyChanged]
        public bool HideLastPasswordCheckBox
        {
            get
            {
                return hideLastPasswordCheckBox;
            }

            set
            {
                if( hideLastPasswordCheckBox != value )
                {
                    hideLastPasswordCheckBox = value;
                    this.RaiseViewModelPropertyChanged("HideLastPasswordCheckBox");
                }
            }
        }

        public virtual string VerifyPasswordMessage
        {
            get
            {
                return "Enter the password used to protect Template Application.";
            }
        }

        private bool canExecuteVerifyPassword;
        /// <summary>
        /// Gets or sets a value indicating whether the password verification can be executed.
        /// </summary>
        [RaisePropertyChanged]
        public bool CanExecuteVerifyPassword
        {
            get
            {
                return canExecuteVerifyPassword;
            }

            set
            {
                if( canExecuteVerifyPassword != value )
                {
                    canExecuteVerifyPassword = value;
                    this.RaiseViewModelPropertyChanged("CanExecuteVerifyPassword");
                }                
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VerifyOfflinePasswordViewModel" /> class.
        /// </summary>
        /// <param name="model">The the model object.</param>
        /// <param name="frame">The the view frame.</param>
        public VerifyOfflinePasswordViewModel(object model, IViewFrame frame)
            : base(model, frame)
        {
            this.HideLastPasswordCheckBox = true;
            this.CanExecuteVerifyPassword = true;
        }

        /// <summary>
        /// Validatse the password.
        /// </summary>
        protected void ValidatePassword()
        {
            if (string.IsNullOrWhiteSpace(this.VerifyPassword))
            {
                // A blank entry is stored as null, which also clears any earlier validation error,
                // and nothing is sent.
                this.VerifyPassword = null;
                return;
            }

            if (this.validateVerifyPassword)
            {
                return;
            }

            // The command is disabled until one of the callbacks below re-enables it, which blocks
            // double submission while the request runs.
            this.CanExecuteVerifyPassword = false;
            // GetValidationCommand returns null in this class, so derived classes supply the
            // actual command.
            CommandInvocation command = this.Frame.DomainObjectService.ExecuteCommand(this.GetValidationCommand());
            command.ProceedWith(result =>
            {
                // Only a boolean result is treated as a verdict; other result types leave the
                // dialog as it is.
                ResultValue<bool> verificationResult = result as ResultValue<bool>;

                if (verificationResult != null)
                {
                    if (verificationResult.Result)
                    {
                        this.Close = true;
                    }
                    else
                    {
                        // The server's reason is shown inline when present, otherwise the standard
                        // wrong-password text.
                        Result errorResult = new Result
                                                 {
                                                     IsSuccess = false,
                                                     ReasonForFailure =
                                                         !string.IsNullOrWhiteSpace(result.ReasonForFailure)
                                                             ? result.ReasonForFailure
                                                             : TextResources.WrongPassword
                                                 };
                        this.ValidateObject(errorResult, "VerifyPassword");
                        this.CanExecuteVerifyPassword = true;
                        // A reason that differs from the wrong-password text is also raised as a
                        // dialog, since it points to something other than a bad entry.
                        if (!string.IsNullOrWhiteSpace(result.ReasonForFailure) && !result.ReasonForFailure.Equals(TextResources.WrongPassword))
                        {
                            this.ShowErrorDialog(result.ReasonForFailure);
                        }
                    }
                }
            });

            command.OnInvocationCompleted(() =>
            {
                // Re-enables the command when the call ended without a successful result, so the
                // user can retry.
                if ((command.Result == null) || (command.Result.Fault != null) || !command.Result.IsSuccess)
                {
                    this.CanExecuteVerifyPassword = true;
                }
            });

            // Faults always re-enable the command; a dialog appears only when the fault carries a
            // message.
            command.HandleFaults(result =>
            {
                this.CanExecuteVerifyPassword = true;
                if ((result != null) && (result.Fault != null) && !string.IsNullOrWhiteSpace(result.Fault.Message))
                {
                    this.ShowErrorDialog(result.Fault.Message);
                }
            });
        }

        /// <summary>
        /// Shows the error dialog.
        /// </summary>
        /// <param name="errorMessage">The error message.</param>
        protected virtual void ShowErrorDialog(string errorMessage)
        {
        }

        /// <summary>
        /// Calls the methode that can be implemented in the derived class to set the help context.
        /// </summary>
        /// <param name="item">currently focus item</param>
        /// <param name="invokeContext">invokes the context</param>
        /// <returns>contigues help data</returns>
        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return true;
        }

        /// <summary>
        /// Calls the methode that can be implemented in the derived class to set the help context.
        /// </summary>
        /// <param name="item">currently focus item</param>
        /// <param name="invokeContext">invokes the context</param>
        /// <returns>context help data </returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "May not require in the base class.")]
        public virtual HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Gets the Validation command
        /// </summary>
        /// <returns>command info</returns>
        protected virtual CommandInfo GetValidationCommand()
        {
            return null;
        }
    }
}
