namespace JaldeMex.ProcessExpert.Topology
{
	using System.Collections.Generic;
	
	
	/// <summary>
	/// Interface to hold values related to controller deployment
	/// </summary>
    public interface IDeploymentExecutionService
    {
        
        /// <summary>
        /// Gets the List of type DeploymentInfo holding the information related to deployment of Primary and Standby
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name="DeploymentInfo")]
        System.Collections.Generic.List<Topology.DeploymentInfo> DeploymentInfo { get; }

        /// <summary>
        /// Gets StandbyServiceHandler
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name="StandbyServiceHandler")]
		IDeploymentExecutionService StandbyServiceHandler { get; }

        /// <summary>
        /// Gets the MappedServiceHandler
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name="MappedServiceHandler")]
		ServiceHandler MappedServiceHandler { get; }
	}
}
