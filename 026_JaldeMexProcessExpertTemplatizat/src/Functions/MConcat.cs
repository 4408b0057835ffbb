/*
 * Function descriptor with a String Prefix input and String entries in Extension.
 */
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Data.Attribute;
using System;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Templatization.Functions
{
	[Persistible(Global = true)]
	[DataContract(Namespace="JaldeMex.ProcessExpert.Templatization.Functions")]
	public sealed class MConcat : Function
	{
		/// <summary>
		/// Only Prefix goes into Arguments; both the "In" input and the "Out" output are placed in
		/// Extension, and Results gets no entry.
		/// </summary>
		internal MConcat()
		{
			this.CreateArgument(this.Arguments, DirectionType.In, CanonicalType.String, "Prefix");
			this.CreateArgument(this.Extension, DirectionType.In, CanonicalType.String, "In");
			this.CreateArgument(this.Extension, DirectionType.Out, CanonicalType.String, "Out");
		}
	}
}
