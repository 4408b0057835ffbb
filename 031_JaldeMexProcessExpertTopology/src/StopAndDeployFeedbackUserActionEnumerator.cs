namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    /// Defines the user action to deploy and stop
    /// </summary>
    public enum StopAndDeployFeedbackUserActionEnumerator
    {
        /// <summary>
        /// Enumerator No
        /// </summary>
        No = 0, 

        /// <summary>
        /// Enumerator Yes
        /// </summary>
        Yes = 1
    }
}
