using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Data.Attribute;
using System;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Templatization.Functions
{
	[DataContract(Namespace="JaldeMex.ProcessExpert.Templatization.Functions")]
	[Persistible(Global = true)]
	public sealed class Div : Function
	{
		/// <summary>
		/// Exactly two ordered Double inputs; In1 is the dividend and In2 the divisor.
		/// </summary>
		internal Div()
		{
			Function.CreateArgument(this.Arguments, DirectionType.In, CanonicalType.Double, "In1");
			Function.CreateArgument(this.Arguments, DirectionType.In, CanonicalType.Double, "In2");
			Function.CreateArgument(this.Results, DirectionType.Out, CanonicalType.Double, "Out");
		}
	}
}
