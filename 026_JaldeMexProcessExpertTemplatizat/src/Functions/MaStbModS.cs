/*
 * Function descriptor with one String input, two Int inputs and one String output.
 */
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
		/// ASModuleDiagnostic is String, Segment and Slot are Int, all in Arguments; ErrAdd goes
		/// into Results as String.
		/// </summary>
		internal MaStbModS()
		{
			this.CreateArgument(this.Arguments, DirectionType.In, CanonicalType.String, "ASModuleDiagnostic");
			this.CreateArgument(this.Arguments, DirectionType.In, CanonicalType.Int, "Segment");
			this.CreateArgument(this.Arguments, DirectionType.In, CanonicalType.Int, "Slot");
			this.CreateArgument(this.Results, DirectionType.Out, CanonicalType.String, "ErrAdd");
		}
	}
}
