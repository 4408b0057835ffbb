using System;
using System.Text;
using System.Text.RegularExpressions;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;

namespace JaldeMex.ProcessExpert.Core.Helper
{
    /// <summary>
    /// Helper class for offline settings
    /// </summary>
    public static class OfflinePasswordHelper
    {
        #region Methods
        /// <summary>
        /// Check whether offline setting enabled
        /// </summary>
        /// <returns>True if enabled</returns>
        public static bool IsOfflineSecuritySettingEnabled()
        {
            var securitySettingEnabled = false;
            // A missing or unparsable setting leaves the out value false, so security is treated
            // as disabled.
            bool.TryParse(SvcExecutionContext.Current.ServiceHub.Configuration.GetParameterValue("secureContent", "IsSystemAndGlobalTemplateLevelSecured"), out securitySettingEnabled);
            return securitySettingEnabled;
        }
        #endregion

        /// <summary>
        /// Validate the password rule.
        /// </summary>
        /// <param name="password">Password to be validated</param>
        /// <param name="validateLenght">If true, validate password length to have minimum 8 character.</param>
        /// <returns>Returns true if given password satisfies password rule else false</returns>
        public static bool ValidatePasswordRule(string password, bool validateLenght)
        {
            // Password rule (?=.*[A-Z])(?=.*[a-z])(?=.*\d)(?=.*[^\da-zA-Z]).{0,}$
            string regExRule = "(?=.*[A-Z])(?=.*[a-z])(?=.*\\d)(?=.*[^\\da-zA-Z]).{0,}$";

            // Only the length-checking form limits the length. It is not anchored at the start, so
            // any 8 to 16 character tail of a password that also meets the class lookaheads is
            // enough.
            if (validateLenght)
            {
                // Password rule (?=.*[A-Z])(?=.*[a-z])(?=.*\d)(?=.*[^\da-zA-Z]).{8,16}$
                regExRule = "(?=.*[A-Z])(?=.*[a-z])(?=.*\\d)(?=.*[^\\da-zA-Z]).{" + 8.ToString() + "," + 16.ToString() + "}$";
            }

            // Rules: at least one uppercase letter, one lowercase letter and one digit, and one
            // character that is neither. "Abcdef1!" passes the length-checking form. A null
            // password throws.
            Regex regex = new Regex(regExRule);
            return regex.IsMatch(password);
        }

        /// <summary>
        /// Method to check whether the password is valid
        /// </summary>
        /// <param name="password">password to be validated</param>
        /// <returns>True if password is valid</returns>
        public static bool IsPasswordValid(string password)
        {
            // Null, empty or whitespace-only passwords fail before the regex runs, so the regex
            // never sees null from here.
            bool isvalid = true;
            if (string.IsNullOrWhiteSpace(password))
            {
                isvalid = false;
            }
            else if (OfflinePasswordHelper.ValidatePasswordRule(password, true) == false)
            {
                isvalid = false;
            }

            return isvalid;
        }

        /// <summary>
        /// Decodes the given base64 encoded password.
        /// </summary>
        /// <param name="password">password to be decoded</param>
        /// <returns>Returns decoded password</returns>
        public static string DecodeTemporaryPassword(String password)
        {
            // The decoded bytes are read as UTF-16 little-endian. Invalid base64 gives an empty
            // string instead of an exception, and a null argument is not caught.
            string unhashedPassword = string.Empty;
            try
            {
                // We should Decode Base64 back to byte[]
                byte[] tempBytes = Convert.FromBase64String(password);

                // Convert the decoded bytes back to string
                unhashedPassword = Encoding.Unicode.GetString(tempBytes);
             }
            catch (FormatException)
            {
                unhashedPassword = string.Empty;
            }

            return unhashedPassword;
        }
    }
}
