namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers
{
    using System.Globalization;
    using System.IO;

    /// <summary>
    /// Checks that an sbk package was exported by the explorer that imports it: the package's
    /// description is "type:id", where type names the exporting explorer.
    /// </summary>
    public static class ValidateSbkHelper
    {
        /// <summary>
        /// Throws a FileFormatException when the package names another explorer than expectedTypeId.
        /// A package without a description names none and is left to the caller's own checks.
        /// </summary>
        public static void ValidateSbk(string file, string description, string sbkName, string expectedTypeId)
        {
            if (description == null)
            {
                return;
            }

            string typeId = description.Split(':')[0];
            if (typeId != expectedTypeId)
            {
                throw new FileFormatException(string.Format(CultureInfo.CurrentCulture, "{0}: the package was exported from {1}, not from {2} ({3}).", sbkName, typeId, expectedTypeId, file));
            }
        }
    }
}
