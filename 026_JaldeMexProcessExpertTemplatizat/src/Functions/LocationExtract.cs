/*
 * Function descriptor with four inputs and one output, all registered in Arguments.
 */
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Data.Attribute;
using System;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Templatization.Functions
{
	[DataContract(Namespace="JaldeMex.ProcessExpert.Templatization.Functions")]
	[Persistible(Global = true)]
	public sealed class LocationExtract : Function
	{
		/// <summary>
		/// Path and Separator are String, and StartIndex and Levels are DInt. Extract has direction
		/// Out but is added to Arguments, so this constructor leaves Results without entries.
		/// </summary>
		internal LocationExtract()
		{
			this.CreateArgument(this.Arguments, DirectionType.In, CanonicalType.String, "Path");
			this.CreateArgument(this.Arguments, DirectionType.In, CanonicalType.DInt, "StartIndex");
			this.CreateArgument(this.Arguments, DirectionType.In, CanonicalType.DInt, "Levels");
			this.CreateArgument(this.Arguments, DirectionType.In, CanonicalType.String, "Separator");
			this.CreateArgument(this.Arguments, DirectionType.Out, CanonicalType.String, "Extract");
		}
	}
}
