namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    /// Defines the Actions that will be taken with while import
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="ImportAction", Namespace="JaldeMex.ProcessExpert.Topology")]
    public enum ImportAction
    {
        
        /// <summary>
        /// Create new
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Create = 0,

        /// <summary>
        /// Update existing
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Update = 1,

        /// <summary>
        /// Skip
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Skip = 2,

        /// <summary>
        /// Create with a new name
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        CreateWithNewName = 3,
    }
}
