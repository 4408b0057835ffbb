using System;

namespace JaldeMex.ProcessExpert.Vjc.Tools
{
    /// <summary>
    /// Translations between invalid string detection compiler constant codes and Tag Editor language constant codes
    /// </summary>
    public static class VjcToPesTranslations
    {
        /// <summary>
        /// Invalid string detection compiler constant code 40271 translation to Tag Editor language constant code
        /// </summary>
        public const String Fatal40271 = "No relationship with a tag container is defined for the I/O device";

        /// <summary>
        /// Invalid string detection compiler constant code 40272 translation to Tag Editor language constant code
        /// </summary>
        public const String Fatal40272 = "The ‘Protocol’ attribute of the tag container is not set to OFSOPC.";

        /// <summary>
        /// Standard Supervision refine and save  message
        /// </summary>
        public const String FatalF4002 = "Please perform project Refine and Save.";
    }
}
