/*
 * Extends the deployment execution context with a list of deployment services and a single
 * selected service. Both are plain serializable properties with public setters. Neither is
 * initialized here, so the list is null until a caller assigns one.
 */
namespace JaldeMex.ProcessExpert.Topology.Transient
{
    using JaldeMex.ProcessExpert.LocalizationService;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.KernelService;
    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.Instantiation;

	#region Enums

	#endregion

	#region Interfaces

	#endregion

	#region DeploymentContext
	[DataContract(Name = "DeploymentContext", Namespace = "JaldeMex.ProcessExpert.Topology.Transient")]
	public class DeploymentContext : DeploymentExecutionContextBase
	{
		#region Instance Variables

		private List<IDeploymentService> _deploymentservices;
		/// <summary>
		/// Nothing here ties this service to the list, so it need not be one of its entries.
		/// </summary>
		private IDeploymentService _deploymentservice;
		#endregion

		#region Properties
		[DataMember(EmitDefaultValue = true, IsRequired = false,  Name = "DeploymentServices")]
		public List<IDeploymentService> DeploymentServices 
		{ 
			get { return _deploymentservices; }
			set { _deploymentservices = value; }
		}
		[DataMember(EmitDefaultValue = true, IsRequired = false,  Name = "DeploymentService")]
		public IDeploymentService DeploymentService 
		{ 
			get { return _deploymentservice; }
			set { _deploymentservice = value; }
		}
		#endregion
	}
	#endregion


}
