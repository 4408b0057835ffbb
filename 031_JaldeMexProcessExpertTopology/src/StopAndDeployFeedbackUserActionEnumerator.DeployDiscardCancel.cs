namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    /// Enum denoting user actions on Stop and Deploy form.
    /// </summary>
    public enum StopAndDeployFeedbackUserActionEnumerator
    {
        /// <summary>
        /// Deploy leaves the stop-and-deploy form choosing to go ahead with the deployment.
        /// </summary>
        Deploy,
        /// <summary>
        /// Discard drops the pending changes instead of deploying them.
        /// </summary>
        Discard,
        Cancel,
        StopAndDeploy = Deploy,
        StopAndDeployCancelDeployAndPreserveChangesRefineOnline = Deploy,
        StopAndDeployCancelDeployAndDiscardChangesRefineOnline = Discard,
        StopAndDeployCancel = Cancel
    }
}
