/*
 * Function descriptor with Double inputs and a Double output.
 */
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Data.Attribute;
using System;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Templatization.Functions
{
	[DataContract(Namespace="JaldeMex.ProcessExpert.Templatization.Functions")]
	[Persistible(Global = true)]
	public sealed class Max : Function
	{
		/// <summary>
		/// "In" is registered in both Arguments and Extension, and "Out" in Results, all as Double.
		/// </summary>
		internal Max()
		{
			this.CreateArgument(this.Arguments, DirectionType.In, CanonicalType.Double, "In");
			this.CreateArgument(this.Extension, DirectionType.In, CanonicalType.Double, "In");
			this.CreateArgument(this.Results, DirectionType.Out, CanonicalType.Double, "Out");
		}
	}
}
