using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Data.Attribute;
using System;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Templatization.Functions
{
	[Persistible(Global = true)]
	[DataContract(Namespace="JaldeMex.ProcessExpert.Templatization.Functions")]
	public sealed class MaStbModS : Function
	{
		/// <summary>
		/// Takes a diagnostic string plus Segment and Slot numbers and returns the ErrAdd string.
		/// </summary>
		internal MaStbModS()
		{
			Function.CreateArgument(this.Arguments, DirectionType.In, CanonicalType.String, "ASModuleDiagnostic");
			Function.CreateArgument(this.Arguments, DirectionType.In, CanonicalType.Int, "Segment");
			Function.CreateArgument(this.Arguments, DirectionType.In, CanonicalType.Int, "Slot");
			Function.CreateArgument(this.Results, DirectionType.Out, CanonicalType.String, "ErrAdd");
		}
	}
}
