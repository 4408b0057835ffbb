/*
 * Checks that an identifier is not empty, has at most 50 characters, starts with a letter (or an
 * underscore when allowed) and contains only letters, digits, underscores and spaces. It returns
 * false with a message for the first rule broken.
 */
using System.Globalization;
using System.Linq;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public static class WizardHelper
    {
        private const int IdentifierMaxLength = 50;

        /// <summary>
        /// The checks run in order, and once result is false the later checks leave the error
        /// alone. For example, ' x' gets the start-letter message, 'a-b' gets "Invalid character
        /// '-'", and a 60-character name gets the length message.
        /// </summary>
        public static bool ValidateIdentifierFormat(string identifier, out string error, bool allowUnderscore = false)
        {
            var result = true;
            error = string.Empty;
            // Null or empty input returns at once, before identifier[0] is read.
            if (string.IsNullOrEmpty(identifier))
            {
                result = false;
                error = "Cannot be empty";
                return result;
            }
            if (result && identifier.Length > IdentifierMaxLength)
            {
                result = false;
                error = "Length is greater than 50 characters";
            }
            //is first character a letter ?

            var test = char.IsLetter(identifier[0]);
            if (allowUnderscore)
            {
                test = char.IsLetter(identifier[0]) || identifier[0].Equals('_');
            }
            if (result && !test)
            {
                result = false;
                error = "The identifier must start with a letter";
            }
            //are all characters letter containing a space or an underscore?
            if (result)
            {
                char invalidCharacter;
                char[] authorizedCharacters = { '_', ' ' };
                // Letters and digits follow the char rules, so letters outside the Latin alphabet
                // are accepted.
                foreach (var c in identifier)
                {
                    if (!authorizedCharacters.Contains(c) && !char.IsLetterOrDigit(c))
                    {
                        result = false;
                        invalidCharacter = c;
                        error = string.Format(CultureInfo.CurrentUICulture, "Invalid character '{0}'", invalidCharacter);
                        break;
                    }
                }
            }
            return result;
        }
    }
}
