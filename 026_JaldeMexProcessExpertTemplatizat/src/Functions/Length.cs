/*
 * Function descriptor with one String input and an Int output.
 */
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Data.Attribute;
using System;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Templatization.Functions
{
	[Persistible(Global = true)]
	[DataContract(Namespace="JaldeMex.ProcessExpert.Templatization.Functions")]
	public sealed class Length : Function
	{
		/// <summary>
		/// "In" is a String in Arguments, and "Out" in Results is Int, not String.
		/// </summary>
		internal Length()
		{
			this.CreateArgument(this.Arguments, DirectionType.In, CanonicalType.String, "In");
			this.CreateArgument(this.Results, DirectionType.Out, CanonicalType.Int, "Out");
		}
	}
}
