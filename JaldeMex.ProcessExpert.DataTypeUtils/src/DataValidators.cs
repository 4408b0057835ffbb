// Checks of values read from import files, each giving the value in the platform form when it is valid.
namespace JaldeMex.ProcessExpert.DataTypeUtils
{
    using System.Globalization;
    using Core;
    using Core.Enums;

    public static class CultureSpecificDataValidator
    {
        /// <summary>
        /// True when <paramref name="value"/> is a flag (True/False or a number); <paramref name="convertedValue"/>
        /// is then "True" or "False".
        /// </summary>
        public static bool ValidateBool(string value, out string convertedValue)
        {
            object flag;
            if (ValueFormat.TryParse(value, CanonicalType.Boolean, CultureInfo.InvariantCulture, null, false, out flag))
            {
                convertedValue = ((bool)flag).ToString(CultureInfo.InvariantCulture);
                return true;
            }

            convertedValue = null;
            return false;
        }
    }
}
