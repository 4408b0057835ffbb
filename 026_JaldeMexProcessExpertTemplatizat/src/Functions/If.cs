/*
 * Function descriptor with a Boolean condition and two String branch values.
 */
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Data.Attribute;
using System;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Templatization.Functions
{
	[DataContract(Namespace="JaldeMex.ProcessExpert.Templatization.Functions")]
	[Persistible(Global = true)]
	public sealed class If : Function
	{
		/// <summary>
		/// Condition is the only Boolean input; Then, Else and the "Out" registered in Results are
		/// all String, so the branch values and the result share one type.
		/// </summary>
		internal If()
		{
			this.CreateArgument(this.Arguments, DirectionType.In, CanonicalType.Boolean, "Condition");
			this.CreateArgument(this.Arguments, DirectionType.In, CanonicalType.String, "Then");
			this.CreateArgument(this.Arguments, DirectionType.In, CanonicalType.String, "Else");
			this.CreateArgument(this.Results, DirectionType.Out, CanonicalType.String, "Out");
		}
	}
}
