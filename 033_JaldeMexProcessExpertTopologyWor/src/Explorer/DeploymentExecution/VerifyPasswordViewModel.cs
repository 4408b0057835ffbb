namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer.DeploymentExecution
{
    using System;
    using System.Globalization;
    using System.Linq.Expressions;
    using System.Security;
    using System.Windows;
    using System.Windows.Shapes;

    using JaldeMex.ProcessExpert.Core.Feedbacks;
    using JaldeMex.ProcessExpert.CommonResources.Resources;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationUtils;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.Topology;
    using JaldeMex.ProcessExpert.Utilities.MVVM;

    /// <summary>
    /// Represents the view model of verify password dialog
    /// </summary>
    public class VerifyPasswordViewModel : FeedbackRequestHandlerDialog, IContextualHelpProvider
    {
        private bool showLatestPassword;
        private bool hideLastPasswordCheckBox;
        private string participantName = string.Empty;
        private string verifyPassword = string.Empty;
        private RelayCommand verifypasswordCommand;
        /// <summary>
        /// True means the current VerifyPassword failed the mandatory or length rule. The derived
        /// dialog reads it to decide whether the application password is valid.
        /// </summary>
        protected bool validateVerifyPassword = false;
        private RelayCommand closeRelayCommand;

        /// <summary>
        /// Gets or sets the password to verify
        /// </summary>
        public string VerifyPassword
        {
            get
            {
                return this.verifyPassword;
            }

            set
            {
                // The same rules apply as for the safety password: required, and 8 to 16
                // characters long.
                if (string.IsNullOrWhiteSpace(value))
                {
                    var passwordResult = new Result() { IsSuccess = false, ReasonForFailure = TextResources.PasswordMandatoryRule };
                    this.ValidateObject(passwordResult, "VerifyPassword");
                    this.validateVerifyPassword = true;
                }
                else if (value.Length < 8 || value.Length > 16)
                {
                    var passwordResult = new Result() { IsSuccess = false, ReasonForFailure = TextResources.PasswordBaseRule };
                    this.ValidateObject(passwordResult, "VerifyPassword");
                    this.validateVerifyPassword = true;
                }
                else
                {
                    this.RemoveValidationErrors("VerifyPassword");
                    this.validateVerifyPassword = false;
                }

                this.verifyPassword = value;
                this.RaiseViewModelPropertyChanged("VerifyPassword");
            }
        }

        /// <summary>
        /// Gets or sets the ViewFramesession
        /// </summary>
        public ViewFrameSession FrameSession
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets GetUserPasswordFeedback
        /// </summary>
        public GetUserPasswordFeedback ServerFeedback
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is abort.
        /// </summary>
        public bool IsAbort
        {
            get; set;
        }

        /// <summary> Gets or sets the latest password. </summary>
        public static SecureString LatestPassword
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating if the hide password checkbox is to be hidden or not in UI
        /// </summary>
        [RaisePropertyChanged]
        public bool HideLastPasswordCheckBox
        {
            get { return this.hideLastPasswordCheckBox; }
            set
            {
                // The event is raised only on a real change.
                if (this.hideLastPasswordCheckBox != value)
                {
                    this.hideLastPasswordCheckBox = value;
                    this.RaiseViewModelPropertyChanged("HideLastPasswordCheckBox");
                }
            }
        }

        /// <summary>
        /// Gets the verify password message
        /// </summary>
        public string VerifyPasswordMessage
        {
            get { return TextResources.PasswordDescription; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance can execute verify password.
        /// </summary>
        public bool CanExecuteVerifyPassword
        {
            // Always true, so the command is never disabled by this property.
            get { return true;  }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VerifyPasswordViewModel"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="feedbackRequestContext">The feedback request context.</param>
        public VerifyPasswordViewModel(object model, FeedbackRequestContext feedbackRequestContext, string participantName)
            : base(model, feedbackRequestContext)
        {
            this.participantName = participantName;
        }

        /// <summary>
        /// Takes a null model. Members that cast Model, such as WrongPassword or ShowLatestPassword
        /// with no stored password, need a real model.
        /// </summary>
        public VerifyPasswordViewModel() : base(null)
        {
        }

        #region ShowLatestPassword

        /// <summary>
        /// Gets or sets a value indicating whether the Latest Password should be displayed in the PasswordBox
        /// </summary>
        public bool ShowLatestPassword
        {
            get
            {
                return this.showLatestPassword;
            }

            set
            {
                // The event is raised only on a real change.
                if (this.showLatestPassword != value)
                {
                    this.showLatestPassword = value;
                    if (this.showLatestPassword)
                    {
                        var password = EncryptorRsa.SecureStringToString(VerifyPasswordViewModel.LatestPassword);
                        // When no password is stored, the checkbox is reset and a warning is shown
                        // instead of filling the field.
                        if (!string.IsNullOrEmpty(password))
                        {
                            this.VerifyPassword = password;
                        }
                        else
                        {
                            // The backing field is reset directly. The event is still raised
                            // below, so the view unticks the box.
                            this.showLatestPassword = false;
                            // Model must implement IEngine here, or the cast throws.
                            var title = string.Format(CultureInfo.CurrentUICulture, "{0}: {1} {2}", ((IEngine)Model).Identifier, TextResources.VerifyPassword, this.participantName);
                            // The icon depends on the model type: station nodes get the station
                            // icon, everything else the controller icon.
                            Path iconData = Model is StationNode ? Application.Current.TryFindResource("IxStationNode") as Path : Application.Current.TryFindResource("IxController") as Path;
                            ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(Frame, TextResources.NoPasswordAvailableMessage, title, iconData, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK, null, null, false, double.NaN, double.NaN, false);
                        }
                    }
                    else
                    {
                        // Unticking clears the field through the setter, which then shows the
                        // mandatory rule error.
                        this.VerifyPassword = string.Empty;
                    }

                    this.RaiseViewModelPropertyChanged(() => ShowLatestPassword);
                }
            }
        }
        #endregion ShowLatestPassword

        /// <summary>
        /// Gets the close relay command which closes the password box
        /// </summary>
        public RelayCommand CloseRelayCommand
        {
            get
            {
                this.closeRelayCommand = this.closeRelayCommand ?? new RelayCommand(CloseRelayCommandAction);
                return this.closeRelayCommand;
            }
        }

        /// <summary>
        /// Gets the cancel relay command which closes the password box
        /// </summary>
        public RelayCommand CancelRelayCommand
        {
            get
            {
                // A new command is built on every read. It only closes the dialog and posts no
                // reply to the server.
                return new RelayCommand(() =>
                {
                    this.Close = true;
                });
            }
        }

        /// <summary>
        /// Closes the verify password window action
        /// </summary>
        private void CloseRelayCommandAction()
        {
            // This clears the field before the reply is built, so the cancel reply always carries
            // an empty password.
            this.VerifyPassword = string.Empty;
            var passwordFeedback = new GetUserPasswordFeedbackReply() { RequestGuid = this.ServerFeedback.RequestGuid, Password = this.VerifyPassword, IsCancel = true };
            this.FrameSession.DomainObjectService.PostFeedback(passwordFeedback);
        }

        /// <summary>
        /// Gets the Verify Password Relay Command 
        /// </summary>
        /// <value>Verifies the Password.</value>
        public virtual RelayCommand VerifyPasswordCommand
        {
            get
            {
                // Created once and cached. Subclasses override the property to swap in their own
                // validation.
                this.verifypasswordCommand = this.verifypasswordCommand ?? new RelayCommand(this.ValidatePassword);
                return this.verifypasswordCommand;
            }
        }

        /// <summary>
        /// Verify and validate the password provided
        /// </summary>
        protected void ValidatePassword()
        {
            // Setting null runs the setter and shows the mandatory error. Nothing is posted.
            if (string.IsNullOrWhiteSpace(this.VerifyPassword))
            {
                this.VerifyPassword = null;
                return;
            }

            // A value that fails the length rule is not sent.
            if (!this.validateVerifyPassword)
            {
                var passwordFeedback = new GetUserPasswordFeedbackReply() { RequestGuid = this.ServerFeedback.RequestGuid, Password = this.VerifyPassword, IsAbort = this.IsAbort };
                this.FrameSession.DomainObjectService.PostFeedback(passwordFeedback);
                // The server flag is read straight after posting. The dialog closes and the
                // password is cached only when the flag is not set.
                if (!this.ServerFeedback.IsPasswordWrong)
                {
                    VerifyPasswordViewModel.LatestPassword = EncryptorRsa.StringToSecureString(this.VerifyPassword);
                    this.Close = true;
                }
            }
        }

        /// <summary>
        /// Wrong Password Action for VerifyPassword
        /// </summary>
        public void WrongPassword()
        {
            // The model must implement IEngine, or the cast throws.
            IEngine engine = (IEngine)Model;
            var title = string.Format(CultureInfo.CurrentUICulture, "{0}: {1} {2}", engine.Identifier, TextResources.VerifyPassword, this.participantName);
            // The message box is shown on the UI thread and blocks until it is dismissed, so the
            // retry reply is posted only after that.
            Application.Current.Dispatcher.Invoke(
                  new Action(
                  () =>
                  {
                      Path iconData = engine is StationNode ? Application.Current.TryFindResource("IxStationNode") as Path : Application.Current.TryFindResource("IxController") as Path;
                      ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(Frame, TextResources.WrongPasswordMessage, title, iconData, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK, null, null, false, double.NaN, double.NaN, false);
                  }));

            // This reply asks the server to prompt again for the same request guid.
            var passwordFeedback = new GetUserPasswordFeedbackReply() { RequestGuid = this.ServerFeedback.RequestGuid, Retry = true };
            this.FrameSession.DomainObjectService.PostFeedback(passwordFeedback);
        }

        #region IContextualHelpProvider Members

        /// <summary>
        /// Gets the help context.
        /// </summary>
        /// <param name="item">The ContextualHelpData</param>
        /// <param name="invokeContext">The ContextualHelpInvokeContext</param>
        /// <returns> HelpContext instance </returns>
        public virtual HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
           return new HelpContext("ForgotPassword", false, string.Empty);
        }

        /// <summary>
        /// Determines whether this instance [can handle] the specified item.
        /// </summary>
        /// <param name="item">The ContextualHelpData</param>
        /// <param name="invokeContext">The ContextualHelpInvokeContext</param>
        /// <returns>
        ///   <c>true</c> if this instance can handle the specified item; otherwise, <c>false</c>.
        /// </returns>
        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Always claims the help request, so this dialog's topic is used for any item.
            return true;
        }
        #endregion
    }
}
