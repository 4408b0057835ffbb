/*
 * Function descriptor with two String inputs and no outputs.
 */
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Data.Attribute;
using System;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Templatization.Functions
{
	[Persistible(Global = true)]
	[DataContract(Namespace="JaldeMex.ProcessExpert.Templatization.Functions")]
	public sealed class Url : Function
	{
		/// <summary>
		/// Name and Path go into Arguments as String; this constructor adds nothing to Results or
		/// Extension.
		/// </summary>
		internal Url()
		{
			this.CreateArgument(this.Arguments, DirectionType.In, CanonicalType.String, "Name");
			this.CreateArgument(this.Arguments, DirectionType.In, CanonicalType.String, "Path");
		}
	}
}
