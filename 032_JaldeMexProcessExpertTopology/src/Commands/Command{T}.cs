/*
 * Generic Command subtype constrained to reference types, adding no members.
 */
namespace JaldeMex.ProcessExpert.Topology.Commands {
	[System.Runtime.Serialization.DataContract(Name = "Command_T", Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
	public  abstract   class Command<T> : Command where T : class {
	}
}
