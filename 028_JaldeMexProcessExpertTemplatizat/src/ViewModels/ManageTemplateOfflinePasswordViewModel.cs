using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Systems.Commands;
using JaldeMex.ProcessExpert.Templatization.Commands;
using System.Collections.Generic;
using System.Linq;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public class ManageTemplateOfflinePasswordViewModel : ManageOfflinePasswordViewModel
    {
        #region Member Fields

        /// <summary>
        /// Defines the Graph root instance.
        /// </summary>
        private GraphRoot rootViewModel;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of ManageTemplateOfflinePasswordViewModel class.
        /// </summary>
        /// <param name="graphRootViewModel">Defines the instance of Graph root.</param>
        /// <param name="frame">Defines View Frame.</param>
        /// <param name="isClearPassword">Defines whether it is clear or set password.</param>
        public ManageTemplateOfflinePasswordViewModel(GraphRoot graphRootViewModel, IViewFrame frame, bool isClearPassword)
            : base(graphRootViewModel, graphRootViewModel.Model, frame, isClearPassword)
        {
            // The graph root is kept because both the password command and the content-protection
            // command target its Model.
            this.rootViewModel = graphRootViewModel;
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// Gets the command info for ManageOfflineSecurityPassword.
        /// </summary>
        /// <returns>Returns the command info.</returns>
        protected override CommandInfo GetManageOfflineSecurityPasswordCommand()
        {
            // The current field values are copied into the command when it is built. Later edits
            // to the dialog do not change a command that has already been sent.
            ManageTemplateOfflineSecurityPassword command = new ManageTemplateOfflineSecurityPassword { Target = this.rootViewModel.Model, NewPassword = this.NewPassword, OldPassword = this.OldPassword, IsClearPassword = this.ClearPassword, ConfirmedPassword = this.ConfirmPassword };
            return command;
        }

        /// <summary>
        /// Checks the result if current password is invalid.
        /// </summary>
        /// <param name="result">Defines the invocation result.</param>
        /// <returns>Returns true if the current password is invalid.</returns>
        protected override bool IsResultPasswordInValid(Result result)
        {
            bool isCurrentPasswordInValid = false;
            // Template results come back as the system password result type, so the same cast is
            // used here and in the methods below.
            ManageSystemOfflinePasswordResult instance = result as ManageSystemOfflinePasswordResult;

            // A result of another type counts as a valid current password.
            if (instance != null && instance.IsCurrentPasswordInValid)
            {
                isCurrentPasswordInValid = true;
            }

            return isCurrentPasswordInValid;
        }

        /// <summary>
        /// Validates password
        /// </summary>
        /// <param name="result">Defines invocation result.</param>
        /// <returns>Returns true if password verification fails.</returns>
        protected override bool ValidatePassword(Result result)
        {
            bool validationResult = false;
            ManageSystemOfflinePasswordResult instance = result as ManageSystemOfflinePasswordResult;

            // All three checks run, even after one fails, so that every failing field gets its
            // error in one pass. A result that is not a ManageSystemOfflinePasswordResult reports
            // no failure.
            if (instance != null)
            {
                if (instance.IsCurrentPasswordInValid)
                {
                    Result oldPassword = new Result { IsSuccess = false, ReasonForFailure = instance.OldPasswordError };
                    // The property name must match the bound property so the error appears beside
                    // that field.
                    this.ValidateObject(oldPassword, "OldPassword");
                    validationResult = true;
                }

                if (instance.IsNewPasswordInValid)
                {
                    Result password = new Result { IsSuccess = false, ReasonForFailure = instance.NewPasswordError };
                    this.ValidateObject(password, "NewPassword");
                    validationResult = true;
                }

                // A set IsNewConfirmPasswordMatches flag puts PasswordMatchError on
                // ConfirmPassword.
                if (instance.IsNewConfirmPasswordMatches)
                {
                    Result confirmPassword = new Result { IsSuccess = false, ReasonForFailure = instance.PasswordMatchError };
                    this.ValidateObject(confirmPassword, "ConfirmPassword");
                    validationResult = true;
                }
            }

            return validationResult;
        }

        /// <summary>
        /// Called when invocation is completed.
        /// </summary>
        /// <param name="executionResult">Defines invocation result.</param>
        protected override void OnInvocationCompleted(Result executionResult)
        {
            ManageSystemOfflinePasswordResult instance = executionResult as ManageSystemOfflinePasswordResult;
            // A result of any other type leaves the dialog as it is. It neither closes it nor
            // re-enables the action.
            if (instance != null)
            {
                List<long> contentKeys = instance.Keys?.ToList();
                // A null or empty key list means no content needs re-protecting, so the dialog
                // closes at once without a second command.
                if (contentKeys != null && contentKeys.Any())
                {
                    ManageTemplateContentOnProtection command = new ManageTemplateContentOnProtection { Target = this.rootViewModel.Model, ContentKeys = contentKeys };

                    // The dialog stays open until the content command finishes. It closes only
                    // when the result is a ResultValue<bool> holding true. Any other result
                    // re-enables the manage-password action so the user can try again.
                    this.Frame.DomainObjectService.ExecuteCommand(command).ProceedWith(result =>
                    {
                        ResultValue<bool> invocationResult = result as ResultValue<bool>;
                        if (invocationResult != null && invocationResult.Result)
                        {
                            this.Close = true;
                        }
                        else
                        {
                            this.CanExecuteManagePassword = true;
                        }
                    });
                }
                else
                {
                    this.Close = true;
                }
            }
        }

        /// <summary>
        /// Checks whether invocation is aborted.
        /// </summary>
        /// <param name="result">Defines invocation result.</param>
        /// <returns>Returns true if aborted.</returns>
        protected override bool IsAborted(Result result)
        {
            bool succeeded = false;
            ManageSystemOfflinePasswordResult instance = result as ManageSystemOfflinePasswordResult;

            // Only a ManageSystemOfflinePasswordResult with IsAborted set counts as aborted. Any
            // other result returns false.
            if (instance != null && instance.IsAborted)
            {
                succeeded = true;
            }

            return succeeded;
        }

        /// <summary>
        /// Update Dialog Description
        /// </summary>
        protected override void UpdateDialogDescription()
        {
            // The description depends only on ClearPassword. Clearing and setting each show their
            // own notification text.
            if (this.ClearPassword)
            {
                this.Description = string.Format(System.Globalization.CultureInfo.InvariantCulture, TextResources.ClearTemplatePasswordNotification);
            }
            else
            {
                this.Description = string.Format(System.Globalization.CultureInfo.InvariantCulture, TextResources.TemplatePasswordNotification);
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Gets help context for manage template project offline password dialog.
        /// </summary>
        /// <param name="item">Defines Help context data</param>
        /// <param name="invokeContext">Defines Contextual Help data</param>
        /// <returns>Return help context.</returns>
        public override HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // The same help topic is returned whatever item or invoke context is passed in.
            return new HelpContext("GT.ManagePassword", false, string.Empty);
        }
        #endregion
    }
}
