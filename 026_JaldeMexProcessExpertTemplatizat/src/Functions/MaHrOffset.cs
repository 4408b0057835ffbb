/*
 * Function descriptor taking a String address and an Int offset and producing a String address.
 */
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Data.Attribute;
using System;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Templatization.Functions
{
	[DataContract(Namespace="JaldeMex.ProcessExpert.Templatization.Functions")]
	[Persistible(Global = true)]
	public sealed class MaHrOffset : Function
	{
		/// <summary>
		/// StartMemoryAddress is String and OffSet is Int in Arguments; MemoryAddress goes into
		/// Results as String.
		/// </summary>
		internal MaHrOffset()
		{
			this.CreateArgument(this.Arguments, DirectionType.In, CanonicalType.String, "StartMemoryAddress");
			this.CreateArgument(this.Arguments, DirectionType.In, CanonicalType.Int, "OffSet");
			this.CreateArgument(this.Results, DirectionType.Out, CanonicalType.String, "MemoryAddress");
		}
	}
}
