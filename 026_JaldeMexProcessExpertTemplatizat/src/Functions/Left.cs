/*
 * Function descriptor taking a String and an Int length and producing a String.
 */
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Data.Attribute;
using System;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Templatization.Functions
{
	[Persistible(Global = true)]
	[DataContract(Namespace="JaldeMex.ProcessExpert.Templatization.Functions")]
	public sealed class Left : Function
	{
		/// <summary>
		/// String and Length go into Arguments, the first as String and the second as Int; "Out" in
		/// Results is String.
		/// </summary>
		internal Left()
		{
			this.CreateArgument(this.Arguments, DirectionType.In, CanonicalType.String, "String");
			this.CreateArgument(this.Arguments, DirectionType.In, CanonicalType.Int, "Length");
			this.CreateArgument(this.Results, DirectionType.Out, CanonicalType.String, "Out");
		}
	}
}
