/*
 * Extends ServerInternalFault with one serialized Operation string that can be freely read and
 * set. No checks are made on it, so null is accepted.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;
using JaldeMex.ProcessExpert.Helpers;
using JaldeMex.ProcessExpert.Patterns.Instantiation;

namespace JaldeMex.ProcessExpert.Topology
{
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Topology", Name = "DeploymentExecutionFault")]
	public class DeploymentExecutionFault: ServerInternalFault
	{
        private string _operation;
		[DataMember(Name = "Operation")]
		public string Operation 
		{
			get { return _operation; }
			set { _operation = value; }
		}
	}
}
