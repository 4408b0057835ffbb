/*
 * Function descriptor that compares two String inputs and yields a Boolean output.
 */
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Data.Attribute;
using System;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Templatization.Functions
{
	[Persistible(Global = true)]
	[DataContract(Namespace="JaldeMex.ProcessExpert.Templatization.Functions")]
	public sealed class Equal : Function
	{
		/// <summary>
		/// In1 and In2 are String entries in Arguments, while the result registered in Results is
		/// Boolean.
		/// </summary>
		internal Equal()
		{
			this.CreateArgument(this.Arguments, DirectionType.In, CanonicalType.String, "In1");
			this.CreateArgument(this.Arguments, DirectionType.In, CanonicalType.String, "In2");
			this.CreateArgument(this.Results, DirectionType.Out, CanonicalType.Boolean, "Out");
		}
	}
}
