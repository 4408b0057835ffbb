namespace JaldeMex.ProcessExpert.Vjc.Tools
{
    /// <summary>
    /// Defines the different files deployed.
    /// </summary>
    public enum DeployType
    {
        /// <summary>
        /// If the file deployed is not known, this value will be returned.
        /// </summary>
        Unknown,

        /// <summary>
        /// If the file deployed does not state the deploy type
        /// </summary>
        Implicit,

        /// <summary>
        /// Indicates a Windows installer file.
        /// </summary>
        Installation,

        /// <summary>
        /// Indicates a sandbox file.
        /// </summary>
        Sandbox,
    }
}
