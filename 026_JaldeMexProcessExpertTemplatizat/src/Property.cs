/*
 * A pin that implements IProperty, adds no members, and starts hidden because its constructor sets
 * IsHidden.
 */
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.Core.Enums;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Templatization
{
	[Persistible(Global = true)]
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization")]
	public sealed class Property : Pin, IProperty
	{
		internal Property()
		{
			IsHidden = true;
		}
	}
}
