namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    /// Holds the enum to determine which action to be taken in DeployAndStop operation
    /// </summary>
    public enum StopAndDeployFeedbackUserActionEnumerator
    {
        
        /// <summary>
        /// Deploy the changes
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Deploy = 0,

        /// <summary>
        /// Discards the changes
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Discard = 1,

        /// <summary>
        /// Cancels the changes
        /// </summary>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Cancel = 2,
    }
}
