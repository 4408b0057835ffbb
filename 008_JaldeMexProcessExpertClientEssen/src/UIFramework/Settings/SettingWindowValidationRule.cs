namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Settings
{
    using System.Globalization;
    using System.Windows.Controls;
    using ProcessExpert.CommonResources.Resources;

    /// <summary>
    ///  Setting window validation
    /// </summary>
    public class SettingWindowValidationRule : ValidationRule
    {
        /// <summary>
        ///     The Validate callback. Implement this to provide application specific behavior.
        /// </summary>
        /// <param name = "value">The value from the binding target to check.</param>
        /// <param name="cultureInfo"> unused parameter used in interface method</param>
        /// <returns> Validation Result</returns>
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            int retaintime;
            // Text that is not an integer, such as "abc" or "2.5", fails with the same message as
            // a value under one; a null value throws here.
            if (!int.TryParse(value.ToString(), out retaintime))
            {
                return new ValidationResult(false, TextResources.FolderGreaterThanValue);
            }

            // Only whole numbers of 1 or more pass, so "0" and "-3" are rejected.
            if (retaintime < 1)
            {
                return new ValidationResult(false, TextResources.FolderGreaterThanValue);
            }

            return new ValidationResult(true, TextResources.FolderValue);
        }
    }
}
