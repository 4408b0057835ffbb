/*
 * Function descriptor whose constructor builds a String signature with inputs and one output.
 */
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Data.Attribute;
using System;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Templatization.Functions
{
	[DataContract(Namespace="JaldeMex.ProcessExpert.Templatization.Functions")]
	[Persistible(Global = true)]
	public sealed class Concat : Function
	{
		/// <summary>
		/// "In" is registered in both Arguments and Extension, and the String "Out" in Results; the
		/// constructor is internal to this assembly.
		/// </summary>
		internal Concat()
		{
			this.CreateArgument(this.Arguments, DirectionType.In, CanonicalType.String, "In");
			this.CreateArgument(this.Extension, DirectionType.In, CanonicalType.String, "In");
			this.CreateArgument(this.Results, DirectionType.Out, CanonicalType.String, "Out");
		}
	}
}
