namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    /// Holds the enum to determine content to be deployed
    /// </summary>
    public enum DeployContentEnumeration
    {
        
        /// <summary>
        /// Executable Component of deploy content
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Executable = 0,

        /// <summary>
        /// Local Include files of deploy content
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        LocalIncludes = 1,

        /// <summary>
        /// Global Include files of deploy content
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        GlobalIncludes = 2,

        /// <summary>
        /// Ofs Include files of deploy content
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        OfsContent = 3,
    }
}
