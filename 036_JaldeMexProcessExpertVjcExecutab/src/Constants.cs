namespace JaldeMex.ProcessExpert.Vjc.Executable
{
    /// <summary>
    /// Vjc Executable constants
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Shared location.
        /// </summary>
        public const string SharedFolder = @"SoCoDeploy\User";

        /// <summary>
        /// The OFS shared folder
        /// </summary>
        public const string OfsSharedFolder = @"SoCoOfsDeploy";

        /// <summary>
        /// OFS Extension
        /// </summary>
        public const string OfsExtension = ".xml";

        /// <summary>
        /// Format for starting operation.
        /// </summary>
        public const string StartingOperation = "Starting {0}";
    }
}
