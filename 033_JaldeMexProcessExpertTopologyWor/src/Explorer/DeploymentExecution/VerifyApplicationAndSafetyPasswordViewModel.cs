/*
 * Adds a safety password to the inherited password verification dialog and checks both when the
 * user confirms. Each new SafetyPassword value is validated in its setter, and the outcome is kept
 * in isSafetyPasswordValid, just as the base VerifyPassword setter keeps its own outcome in
 * validateVerifyPassword. The overridden VerifyPasswordCommand runs ValidateAllPasswords. It
 * checks the application password only when IsApplicationPasswordRequired is set, then posts both
 * passwords in one feedback reply. The dialog closes unless the server feedback marks the safety
 * password as wrong. The help topic depends on IsRefineOnline.
 */
namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer.DeploymentExecution
{
    using System.Security;

    using JaldeMex.ProcessExpert.Core.Feedbacks;
    using JaldeMex.ProcessExpert.CommonResources.Resources;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.FoundationUtils;
    using JaldeMex.ProcessExpert.Utilities.MVVM;

    /// <summary>
    /// Represents the application and safety passwords view model
    /// </summary>
    public class VerifyApplicationAndSafetyPasswordViewModel : VerifyPasswordViewModel
    {
        private string safetyPassword = string.Empty;
        /// <summary>
        /// This starts true, but ValidateSafetyPassword sets it false when the field is still
        /// empty, so an untouched field fails at confirmation.
        /// </summary>
        private bool isSafetyPasswordValid = true;
        private RelayCommand verifypasswordCommand;
        private bool isApplicationPasswordRequired;

        #region IsRefineOnline
        /// <summary>
        /// Refine Safety Password Message based onIsRefineOnline property.
        /// </summary>
        public bool IsRefineOnline { get; set; }
        #endregion
        /// <summary>
        /// Verify Safety Password and display proper message
        /// </summary>
        public string SafetyPassword
        {
            get
            {
                return this.safetyPassword;
            }

            set
            {
                // Rules apply in order: blank gives the mandatory-rule message, and a length
                // outside 8 to 16 gives the base-rule message. For example, "abc" has 3 characters
                // and is rejected, 8 or 16 characters pass, and 17 are rejected.
                if (string.IsNullOrWhiteSpace(value))
                {
                    var passwordResult = new Result() { IsSuccess = false, ReasonForFailure = TextResources.PasswordMandatoryRule };
                    this.ValidateObject(passwordResult, "SafetyPassword");
                    this.isSafetyPasswordValid = false;
                }
                else if (value.Length < 8 || value.Length > 16)
                {
                    var passwordResult = new Result() { IsSuccess = false, ReasonForFailure = TextResources.PasswordBaseRule };
                    this.ValidateObject(passwordResult, "SafetyPassword");
                    this.isSafetyPasswordValid = false;
                }
                else
                {
                    this.RemoveValidationErrors("SafetyPassword");
                    this.isSafetyPasswordValid = true;
                }

                // The value is stored even when invalid, so the field keeps what the user typed
                // while validity is tracked separately.
                this.safetyPassword = value;
                this.RaiseViewModelPropertyChanged("SafetyPassword");
            }
        }

        /// <summary>
        /// IsApplicationPasswordRequired which will indicate whether Verify password to be displayed or not
        /// </summary>
        public bool IsApplicationPasswordRequired
        {
            get
            {
                return this.isApplicationPasswordRequired;
            }

            set
            {
                // Unlike the other setters, this raises the change notification even when the
                // value is unchanged.
                this.isApplicationPasswordRequired = value;
                this.RaiseViewModelPropertyChanged("IsApplicationPasswordRequired");
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VerifyPasswordViewModel"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="feedbackRequestContext">The feedback request context.</param>
        public VerifyApplicationAndSafetyPasswordViewModel(object model, FeedbackRequestContext feedbackRequestContext, string participantName)
            : base(model, feedbackRequestContext, participantName)
        {
        }

        /// <summary>
        /// Gets the Verify password Relay Command which validates passwords.
        /// </summary>
        /// <value>Verifies SafetyPassword and valid Password.</value>
        public override RelayCommand VerifyPasswordCommand
        {
            get
            {
                // The command is created on first access and the same instance is returned
                // afterwards.
                this.verifypasswordCommand = this.verifypasswordCommand ?? new RelayCommand(this.ValidateAllPasswords);
                return this.verifypasswordCommand;
            }
        }

        /// <summary>
        /// Verify and validate the password provided
        /// </summary>
        private void ValidateAllPasswords()
        {
            bool isApplicationPasswordValid = true;
            if (this.IsApplicationPasswordRequired)
            {
                isApplicationPasswordValid = this.ValidateApplicationPassword();
            }

            // This runs before the combined check, so an empty safety field is flagged even when
            // the application password already failed.
            this.ValidateSafetyPassword();

            if (this.isSafetyPasswordValid == true && isApplicationPasswordValid == true)
            {
                // The reply carries the pending request's RequestGuid so it matches that request.
                // ServerFeedback and FrameSession must be set before the command runs.
                var passwordFeedback = new GetUserPasswordFeedbackReply() { RequestGuid = this.ServerFeedback.RequestGuid, SafetyPassword = this.SafetyPassword, Password = this.VerifyPassword, IsAbort = this.IsAbort };
                this.FrameSession.DomainObjectService.PostFeedback(passwordFeedback);
                // Only the safety flag is read here, on the same feedback object, right after
                // posting. When it is set, the dialog stays open for another try.
                if (!this.ServerFeedback.IsSafetyPasswordWrong)
                {
                    // Stores the application password in the static LatestPassword, which the base
                    // ShowLatestPassword setter reads back.
                    VerifyPasswordViewModel.LatestPassword = EncryptorRsa.StringToSecureString(this.VerifyPassword);
                    this.Close = true;
                }
            }
        }

        /// <summary>
        /// Validates Application Password
        /// </summary>
        /// <returns>Returns Validation of Application Password</returns>
        private bool ValidateApplicationPassword()
        {
            bool isApplicationPasswordValid = true;
            if (string.IsNullOrWhiteSpace(this.VerifyPassword))
            {
                // Assigning null through the setter triggers the mandatory-rule error and sets
                // validateVerifyPassword to true.
                this.VerifyPassword = null;
                isApplicationPasswordValid = false;
            }
            else
            {
                // validateVerifyPassword is true when the base setter's last check failed, so it
                // is negated here.
                isApplicationPasswordValid = !this.validateVerifyPassword;
            }

            return isApplicationPasswordValid;
        }

        /// <summary>
        /// Validate the safety password
        /// </summary>
        private void ValidateSafetyPassword()
        {
            if (string.IsNullOrWhiteSpace(this.SafetyPassword))
            {
                // Going through the setter shows the mandatory-rule error for the safety field.
                this.SafetyPassword = null;
                this.isSafetyPasswordValid = false;
            }
        }

        #region IContextualHelpProvider Members
        /// <summary>
        /// Refine Safety Password Topic Id based onIsRefineOnline property.
        /// </summary>
        /// <param name="item">Supports any viewmodel which is exposing Model</param>
        /// <param name="invokeContext">ContextualHelpInvokeContext</param>
        /// <returns>Returns HelpContext</returns>
        public override HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            HelpContext helpContext;
            // Selects a separate help topic when refining online; otherwise the general safety
            // password topic is used.
            if (IsRefineOnline)
            {
                helpContext = new HelpContext("TE.M580SafetyControllerVerifyRefineOnlineSafetyPassword", false, string.Empty);
            }
            else
            {
                helpContext = new HelpContext("ManageSafetyPassword", false, string.Empty);
            }
            return helpContext;
        }
        #endregion
    }
}
