/*
 * Asks for bindable bindings to be optimized; its body is empty, so only its contract name and
 * Command's members travel.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Templatization.Commands
{
	[DataContract(Name = "OptimizeBindableBindings", Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
	public class OptimizeBindableBindings : Command
	{
	}
}
