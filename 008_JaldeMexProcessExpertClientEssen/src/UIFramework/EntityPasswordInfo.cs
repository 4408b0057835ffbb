/*
 * Holds an entity identifier and a password, and checks each new password against a mandatory rule
 * and a length range. Failures are reported under the "Password" key, and IsPasswordValid records
 * the outcome of the last check. IsPasswordVerified is a separate flag that raises change
 * notification.
 */
using System.Windows;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Utilities.WPF;
using System.Diagnostics.CodeAnalysis;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    public class EntityPasswordInfo : ObservableViewModelBase
    {
        private bool isPasswordVerified;

        /// <summary>
        /// Identifier of the entity
        /// </summary>
        public string Identifier { get; set; }

        /// <summary>
        /// The field starts empty without going through the setter, so IsPasswordValid stays null
        /// until Password is first assigned.
        /// </summary>
        private string password = string.Empty;
        /// <summary>
        /// The password for the entity
        /// </summary>
        public string Password
        {   
            get
            {
                return this.password;
            }
            set
            {
                // The blank check runs first, so whitespace-only input reports the mandatory rule
                // rather than the length rule.
                if (string.IsNullOrWhiteSpace(value))
                {
                    Result result = new Result
                    {
                        IsSuccess = false, 
                        ReasonForFailure = TextResources.PasswordMandatoryRule
                    };
                    ValidateObject(result, "Password");
                    this.IsPasswordValid = false;
                }
                else if (value.Length < CommonResources.Constants.PasswordMinLength || value.Length > CommonResources.Constants.PasswordMaxLength)
                {
                    // A value whose length equals either bound passes.
                    Result result = new Result
                    {
                        IsSuccess = false,
                        ReasonForFailure = TextResources.PasswordBaseRule
                    };
                    this.ValidateObject(result, "Password");
                    this.IsPasswordValid = false;
                }
                else
                {
                    this.RemoveValidationErrors("Password");
                    this.IsPasswordValid = true;
                }

                // The value is stored even when it fails validation, and this setter raises no
                // property change.
                this.password = value;
            }
        }

        /// <summary>
        /// Get / Set whether is password is valid.
        /// </summary>
        public bool? IsPasswordValid { get; set; }

        /// <summary>
        /// Get / Set whether password is verified.
        /// </summary>
        [RaisePropertyChanged]
        public bool IsPasswordVerified
        {
            get
            {
                return this.isPasswordVerified;
            }

            set
            {
                // Notification fires only on a real change, so setting the same value again raises
                // nothing.
                if (this.isPasswordVerified != value)
                {
                    this.isPasswordVerified = value;
                    this.RaiseViewModelPropertyChanged("IsPasswordVerified");
                }

            }
        }

        /// <summary>
        /// Shows the validation error.
        /// </summary>
        /// <param name="commandResult">The command result.</param>
        public void ShowValidationError(Result commandResult)
        {
            // Uses the same "Password" key as the setter's checks.
            this.ValidateObject(commandResult, "Password");
        }
    }
}
