/*
 * Declares an empty abstract data contract type with no members to serialize.
 */
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Instantiation
{
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Instantiation")]
	public abstract class AbstractRule
	{
	}
}
