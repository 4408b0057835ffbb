namespace JaldeMex.ProcessExpert.SystemsWorkArea.Explorer
{
    using System.Globalization;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.CommonResources.Resources;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.Systems;
    using JaldeMex.ProcessExpert.Systems.Commands;
    using JaldeMex.ProcessExpert.SystemsWorkArea.Source.Resources;
    using DataResult = JaldeMex.ProcessExpert.FoundationEssentials.DataContracts.Result;

    /// <summary>
    /// Manage system offline security password view model.
    /// </summary>
    public class ManageSystemOfflineSecuirtyPasswordViewModel : ManageOfflinePasswordViewModel
    {
        /// <summary>
        /// Parent view model
        /// </summary>
        private PeSystemViewModel parentViewModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="ManageSystemOfflineSecuirtyPasswordViewModel"/> class.
        /// </summary>
        /// <param name="systemViewModel">The system node view model.</param>
        /// <param name="frame">View frame</param>
        /// <param name="isClearPassword">Is clear password option is selected.</param>
        public ManageSystemOfflineSecuirtyPasswordViewModel(PeSystemViewModel systemViewModel, IViewFrame frame, bool isClearPassword)
            : base(systemViewModel, systemViewModel.Model, frame, isClearPassword)
        {
            // The system view model is kept so the command can target its model when the dialog is
            // applied.
            this.parentViewModel = systemViewModel;
        }

        /// <summary>
        /// Gets manage offline security password command.
        /// </summary>
        /// <returns>Returns the specific command to manage system password.</returns>
        protected override CommandInfo GetManageOfflineSecurityPasswordCommand()
        {
            // The command carries every field, including the clear flag, so one command type
            // serves both change and clear.
            return new ManageSystemOfflineSecurityPassword 
            { 
                Target = this.parentViewModel.Model, 
                NewPassword = this.NewPassword,
                OldPassword = this.OldPassword,
                IsClearPassword = this.ClearPassword,
                ConfirmedPassword = this.ConfirmPassword
            };
        }

        /// <summary>
        /// Checks the result that password is valid or not.
        /// </summary>
        /// <param name="result">Represents the result generated after executing the command.</param>
        /// <returns>Returns true if the current password is invalid.</returns>
        protected override bool IsResultPasswordInValid(DataResult result)
        {
            bool isCurrentPasswordInValid = false;
            // Any result that is not a system password result counts as valid here, so a null or
            // base result never reports a wrong current password.
            ManageSystemOfflinePasswordResult managePasswordResult = result as ManageSystemOfflinePasswordResult;
            if (managePasswordResult != null && managePasswordResult.IsCurrentPasswordInValid)
            {
                isCurrentPasswordInValid = true;
            }

            return isCurrentPasswordInValid;
        }

        /// <summary>
        /// Check and apply the error validation for invalid password.
        /// </summary>
        /// <param name="result">The result of verify system offline password query.</param>
        /// <returns>Returns true if the error is applied otherwise false.</returns>
        protected override bool ValidatePassword(DataResult result)
        {
            // Each failing field gets its own validation error, so several fields can be flagged
            // from a single result.
            bool isPasswordInvalid = false;
            ManageSystemOfflinePasswordResult managePasswordResult = result as ManageSystemOfflinePasswordResult;
            if (managePasswordResult != null)
            {
                if (managePasswordResult.IsCurrentPasswordInValid)
                {
                    // The server's old password message is wrapped as a failed result so it is
                    // shown against the OldPassword field.
                    DataResult oldResult = new DataResult { IsSuccess = false, ReasonForFailure = managePasswordResult.OldPasswordError };
                    this.ValidateObject(oldResult, "OldPassword");
                    isPasswordInvalid = true;
                }

                if (managePasswordResult.IsNewPasswordInValid)
                {
                    DataResult newResult = new DataResult { IsSuccess = false, ReasonForFailure = managePasswordResult.NewPasswordError };
                    this.ValidateObject(newResult, "NewPassword");
                    isPasswordInvalid = true;
                }

                // The flag is treated as a mismatch, so a true value puts the match error on
                // ConfirmPassword.
                if (managePasswordResult.IsNewConfirmPasswordMatches)
                {
                    DataResult confirmResult = new DataResult { IsSuccess = false, ReasonForFailure = managePasswordResult.PasswordMatchError };
                    this.ValidateObject(confirmResult, "ConfirmPassword");
                    isPasswordInvalid = true;
                }
            }

            return isPasswordInvalid;
        }

        /// <summary>
        /// Checks the result that password process is aborted or not.
        /// </summary>
        /// <param name="result">Represents the result generated after executing the command.</param>
        /// <returns>Returns true if the password process is aborted.</returns>
        protected override bool IsAborted(DataResult result)
        {
            bool isAborted = false;
            // A result of another type is never treated as aborted.
            ManageSystemOfflinePasswordResult managePasswordResult = result as ManageSystemOfflinePasswordResult;
            if (managePasswordResult != null && managePasswordResult.IsAborted)
            {
                isAborted = true;
            }

            return isAborted;
        }

        /// <summary>
        /// Update the dialog description.
        /// </summary>
        protected override void UpdateDialogDescription()
        {
            // Both notification texts are passed through string.Format with no arguments, so any
            // braces in the resource text must stay valid format syntax.
            if (this.ClearPassword)
            {
                this.Description = string.Format(CultureInfo.InvariantCulture, TextResources.ClearApplicationPasswordNotification);
            }
            else
            {
                this.Description = string.Format(CultureInfo.InvariantCulture, TextResources.ApplicationPasswordNotification);
            }
        }

        /// <summary>
        /// Gets the contextual help data.
        /// Override to provide help context data specific to the word area.
        /// </summary>
        /// <param name="item">The item header for which help will be displayed.</param>
        /// <param name="invokeContext">The context to which the help belongs to.</param>
        /// <returns>Returns instance of help context.</returns>
        public override HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // The change, clear and verify dialogs share one help topic.
            return new HelpContext("SE.ManagePassword");
        }
    }
}
