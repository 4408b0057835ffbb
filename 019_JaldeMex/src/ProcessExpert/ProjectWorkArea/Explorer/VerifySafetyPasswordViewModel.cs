using System.Windows;
using System.Windows.Media;

using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Feedbacks;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.ProjectWorkArea.Explorer;
using JaldeMex.ProcessExpert.Repository;
using JaldeMex.ProcessExpert.Utilities.MVVM;

using ProjectTextResources = JaldeMex.ProcessExpert.ProjectWorkArea.Resources.ProjectTextResources;

namespace JaldeMex.ProcessExpert.ProjectWorkArea.Explorer
{
    /// <summary>
    /// Verify safety password view model class
    /// </summary>
    public class VerifySafetyPasswordViewModel : FeedbackRequestHandlerDialog, IContextualHelpProvider
    {
        #region Member Variable

        /// <summary>
        /// Holds the last value given to SafetyPassword even when it failed validation, so it can
        /// be blank, null or the wrong length.
        /// </summary>
        private string safetyPassword = string.Empty;

        /// <summary>
        /// Set only by the SafetyPassword setter; ValidatePassword posts the password only while
        /// this is true.
        /// </summary>
        private bool isSafetyPasswordValid;

        #endregion
        #region Public properties

        /// <summary>
        /// Property to get or set the safety password
        /// </summary>
        public string SafetyPassword
        {
            get
            {
                return safetyPassword;
            }
            set
            {
                // Null, empty and whitespace-only input all get the mandatory-rule error rather
                // than the length rule.
                if (string.IsNullOrWhiteSpace(value))
                {
                    Result result = new Result { IsSuccess = false, ReasonForFailure = CommonResources.Resources.TextResources.PasswordMandatoryRule };
                    ValidateObject(result, "SafetyPassword");
                    isSafetyPasswordValid = false;
                }
                else if (value.Length < CommonResources.Constants.PasswordMinLength || value.Length > CommonResources.Constants.PasswordMaxLength)
                {
                    Result result = new Result { IsSuccess = false, ReasonForFailure = CommonResources.Resources.TextResources.PasswordBaseRule };
                    ValidateObject(result, "SafetyPassword");
                    isSafetyPasswordValid = false;
                }
                else
                {
                    RemoveValidationErrors("SafetyPassword");
                    isSafetyPasswordValid = true;
                }
                // The value is stored and change is raised on every path, so a rejected entry
                // stays in the box with its error shown.
                safetyPassword = value;
                RaiseViewModelPropertyChanged("SafetyPassword");
            }
        }

        #endregion
        /// <summary>
        /// Gets or sets the view frame session.
        /// </summary>
        public ViewFrameSession FrameSession { get; set; }
        /// <summary>
        /// Gets or sets the server feedback.
        /// </summary>
        public GetUserPasswordFeedback ServerFeedback { get; set; }
        /// <summary>
        /// Copied into the reply that ValidatePassword posts; it is never read or set anywhere else
        /// in this class.
        /// </summary>
        public bool IsAbort { set; get; }
        /// <summary>
        /// Initializes a new instance of the <see cref="VerifySafetyPasswordViewModel"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="feedbackRequestContext">The feedback request context.</param>
        public VerifySafetyPasswordViewModel(object model, FeedbackRequestContext feedbackRequestContext) : base(model, feedbackRequestContext)
        {
            // Only this constructor clears the flag; the parameterless one leaves it at its
            // default.
            this.IsApplicationPasswordRequired = false;
        }

        /// <summary>
        /// Passes a null context to the base and leaves FrameSession and ServerFeedback unset, so
        /// the commands that post feedback need both assigned first.
        /// </summary>
        public VerifySafetyPasswordViewModel()
            : base((FeedbackRequestContext)null)
        {

        }
        #region Private member function

        private RelayCommand closeRelayCommand;
        /// <summary>
        /// Gets the close relay command.
        /// </summary>
        public RelayCommand CloseRelayCommand
        {
            get
            {
                // Built once and reused, so a bound control keeps the same command instance.
                this.closeRelayCommand = this.closeRelayCommand ?? new RelayCommand(this.CloseRelayCommandAction);
                return this.closeRelayCommand;
            }
        }

        /// <summary>
        /// Gets the Cancel relay command.
        /// </summary>
        public RelayCommand CancelRelayCommand
        {
            // A new command is made on each read and only closes the dialog; unlike
            // CloseRelayCommand it posts no cancel reply to the server.
            get { return new RelayCommand(() => { Close = true; }); }
        }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is application password required.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is application password required; otherwise, <c>false</c>.
        /// </value>
        public bool IsApplicationPasswordRequired { get; set; }
        /// <summary>
        /// Closes the relay command action.
        /// </summary>
        private void CloseRelayCommandAction()
        {
            // Clearing through the property raises the mandatory-rule error, and the reply then
            // sends an empty password with IsCancel set.
            this.SafetyPassword = string.Empty;
            GetUserPasswordFeedbackReply userPasswordFeedbackReply = new GetUserPasswordFeedbackReply()
            {
                SafetyPassword = this.SafetyPassword,
                RequestGuid = this.ServerFeedback.RequestGuid,
                IsCancel = true
            };
            // Needs FrameSession and ServerFeedback to be set; the reply carries the request guid
            // so the server can match it.
            this.FrameSession.DomainObjectService.PostFeedback(userPasswordFeedbackReply);
        }

        private RelayCommand verifypasswordCommand;

        /// <summary>
        /// Gets the verify password command.
        /// </summary>
        public RelayCommand VerifyPasswordCommand
        {
            get
            {
                this.verifypasswordCommand = this.verifypasswordCommand ?? new RelayCommand(this.ValidatePassword);
                return this.verifypasswordCommand;
            }
        }

        protected void ValidatePassword()
        {
            // A blank entry is set to null so the setter shows the mandatory error, and nothing is
            // posted.
            if (string.IsNullOrWhiteSpace(this.SafetyPassword))
            {
                this.SafetyPassword = null;
                this.isSafetyPasswordValid = false;
            }
            else if (this.isSafetyPasswordValid)
            {
                GetUserPasswordFeedbackReply userPasswordFeedbackReply = new GetUserPasswordFeedbackReply()
                {
                    RequestGuid = this.ServerFeedback.RequestGuid,
                    SafetyPassword = this.SafetyPassword,
                    IsAbort = this.IsAbort
                };
                FrameSession.DomainObjectService.PostFeedback(userPasswordFeedbackReply);

                // The flag is read straight after posting and is never written by this class; the
                // dialog closes only when it is false at that moment.
                if (!this.ServerFeedback.IsSafetyPasswordWrong)
                {
                    Close = true;
                }
            }
        }

        /// <summary>
        /// Shows a blocking error, then posts a retry reply that carries only the request guid and
        /// no password.
        /// </summary>
        public void WrongPassword(string modelIdentifier)
        {
            // The third placeholder is always empty, so the title ends in a trailing space after
            // the verify-password text.
            string title = string.Format(System.Globalization.CultureInfo.CurrentUICulture, "{0}: {1} {2}", modelIdentifier, CommonResources.Resources.TextResources.VerifyPassword, string.Empty);
            // The message box must run on the UI thread, and Invoke waits until the user dismisses
            // it before the retry is posted.
            System.Windows.Application.Current.Dispatcher.Invoke(() => ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(
                Frame,
                CommonResources.Resources.TextResources.WrongPasswordMessage,
                title,
                new System.Windows.Shapes.Path() { Data = System.Windows.Application.Current.TryFindResource(ProjectTextResources.Project) as Geometry },
                System.Windows.MessageBoxButton.OK,
                System.Windows.MessageBoxImage.Error,
                System.Windows.MessageBoxResult.OK));
            GetUserPasswordFeedbackReply userPasswordFeedbackReply = new GetUserPasswordFeedbackReply()
            {
                RequestGuid = this.ServerFeedback.RequestGuid,
                Retry = true
            };
            FrameSession.DomainObjectService.PostFeedback(userPasswordFeedbackReply);
        }

        #endregion
        /// <summary>
        /// Get the help context
        /// </summary>
        /// <param name="item">contextual help item</param>
        /// <param name="invokeContext">Contextual help invoke context</param>
        /// <returns>Help Context</returns>
        public virtual HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Always opens the same help topic whatever item or context is passed.
            return new HelpContext("ManageSafetyPassword", false, "");
        }

        /// <summary>
        /// Check whether view model can handle help event
        /// </summary>
        /// <param name="item">Contextual help item</param>
        /// <param name="invokeContext">Contextual help invokr context</param>
        /// <returns>To check if Help can be handled</returns>
        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Claims every help request, so the help system need not look further.
            return true;
        }
    }
}
