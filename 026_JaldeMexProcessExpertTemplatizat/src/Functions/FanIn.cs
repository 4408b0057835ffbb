/*
 * Function descriptor with String inputs and one String output.
 */
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Data.Attribute;
using System;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Templatization.Functions
{
	[Persistible(Global = true)]
	[DataContract(Namespace="JaldeMex.ProcessExpert.Templatization.Functions")]
	public sealed class FanIn : Function
	{
		/// <summary>
		/// "In" appears in both Arguments and Extension, and "Out" goes into Results; all three are
		/// String.
		/// </summary>
		internal FanIn()
		{
			this.CreateArgument(this.Arguments, DirectionType.In, CanonicalType.String, "In");
			this.CreateArgument(this.Extension, DirectionType.In, CanonicalType.String, "In");
			this.CreateArgument(this.Results, DirectionType.Out, CanonicalType.String, "Out");
		}
	}
}
