namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    /// Kinds of content that are deployed.
    /// </summary>
    public enum DeployContentEnumeration
    {
        /// <summary>
        /// The executable.
        /// </summary>
        Executable = 0,

        /// <summary>
        /// The local includes.
        /// </summary>
        LocalIncludes = 1,

        /// <summary>
        /// The global includes.
        /// </summary>
        GlobalIncludes = 2,

        /// <summary>
        /// The OFS content.
        /// </summary>
        OfsContent = 3,

        IaPs = 4,

        Vjc = 5,
    }
}
