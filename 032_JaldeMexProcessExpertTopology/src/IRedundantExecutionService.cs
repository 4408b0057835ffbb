namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
	/// Interface to hold values related to controller deployment
	/// </summary>
    public interface IRedundantExecutionService
    {
        
        /// <summary>
        /// Gets the DeploymentInfo holding the information related to redundant deployment
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name="RedundantDeploymentInfo")]
        Topology.DeploymentInfo RedundantDeploymentInfo { get; }

	}
}
