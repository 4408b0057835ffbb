/*
 * Validates text input as a whole number within Min and Max inclusive. A null, empty or non-string
 * value leaves the result at zero, so it passes only when zero lies in the range. Parse failures
 * report the parser's own message, while overflow and out-of-range values report the bounds.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Views
{
    public class ExtensionsRangeRule : ValidationRule
    {
        /// <summary>
        /// Both bounds default to zero, so a rule with neither set accepts only zero.
        /// </summary>
        public int Min { get; set; }
        public int Max { get; set; }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            // Stays zero when no text is parsed, so with Min=1 an empty field fails.
            int result = 0;
            try
            {
                string text = value as string;
                if (!string.IsNullOrEmpty(text))
                {
                    // Parsed with the invariant culture, so "1,000" fails. An out-of-range number
                    // such as "99999999999" throws OverflowException, which is reported below as
                    // out of range.
                    result = int.Parse(text, CultureInfo.InvariantCulture);
                }
            }
            catch (FormatException e)
            {
                return new ValidationResult(false, string.Format(CultureInfo.CurrentCulture, Strings.IllegalCharacters, e.Message));
            }
            catch (OverflowException)
            {
                return new ValidationResult(false, string.Format(CultureInfo.InvariantCulture, Strings.ValueInRange, this.Min, this.Max));
            }

            // With Min=1 and Max=10, "0" fails here and "10" passes.
            if (result < this.Min || result > this.Max)
            {
                return new ValidationResult(false, string.Format(CultureInfo.InvariantCulture, Strings.ValueInRange, this.Min, this.Max));
            }

            return new ValidationResult(true, null);
        }
    }
}
