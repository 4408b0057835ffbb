/*
 * Declares a fault type that adds no members to ServerInternalFault and only gives it a distinct
 * data-contract name in this namespace.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;
using JaldeMex.ProcessExpert.Helpers;
using JaldeMex.ProcessExpert.Patterns.Instantiation;

namespace JaldeMex.ProcessExpert.Topology
{
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Topology", Name = "ConfigurationFault")]
	public class ConfigurationFault : ServerInternalFault
	{
	}
}
