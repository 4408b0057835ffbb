namespace JaldeMex.ProcessExpert.Topology.Transient
{
	/// <summary>
	/// Defines the Actions that will be taken when mapping IO variables
	/// </summary>
    public enum MappingAction
    {
        
        /// <summary>
        /// 'Add' the mapping to the OFS
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Add = 0,

        /// <summary>
        /// 'Remove' the mapping to the OFS
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Remove = 1,

        
        /// <summary>
        /// 'Update' the mapping to the OFS 
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Update = 2,

        /// <summary>
        /// 'Reorder' the mapping in the OFS
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Reorder = 3,
    }
}
