/*
 * Sealed, globally persistible data-contract subtype of Complex that adds no members of its own;
 * its constructor is internal.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Data.Attribute;

namespace JaldeMex.ProcessExpert.Templatization
{
	[Persistible(Global = true)]
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization")]
	public sealed class Compartment : Complex
	{
		internal Compartment()
		{}
	}
}
