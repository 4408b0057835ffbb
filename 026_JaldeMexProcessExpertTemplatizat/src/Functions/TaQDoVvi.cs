using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Data.Attribute;
using System;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Templatization.Functions
{
	[DataContract(Namespace="JaldeMex.ProcessExpert.Templatization.Functions")]
	[Persistible(Global = true)]
	public sealed class TaQDoVvi : Function
	{
		/// <summary>
		/// Twelve inputs describe a hardware address and its bit offsets; the outputs go in
		/// Results, not Arguments. The order of these calls sets the argument positions, so keep it
		/// when editing.
		/// </summary>
		internal TaQDoVvi()
		{
			Function.CreateArgument(this.Arguments, DirectionType.In, CanonicalType.Int, "Bus");
			Function.CreateArgument(this.Arguments, DirectionType.In, CanonicalType.Int, "Drop");
			Function.CreateArgument(this.Arguments, DirectionType.In, CanonicalType.Int, "Rack");
			Function.CreateArgument(this.Arguments, DirectionType.In, CanonicalType.Int, "Module");
			Function.CreateArgument(this.Arguments, DirectionType.In, CanonicalType.Int, "Channel");
			Function.CreateArgument(this.Arguments, DirectionType.In, CanonicalType.String, "FlatAddress");
			Function.CreateArgument(this.Arguments, DirectionType.In, CanonicalType.String, "FlatAddressType");
			Function.CreateArgument(this.Arguments, DirectionType.In, CanonicalType.Int, "StatusOffset");
			Function.CreateArgument(this.Arguments, DirectionType.In, CanonicalType.Int, "ValueBitOffset");
			Function.CreateArgument(this.Arguments, DirectionType.In, CanonicalType.Int, "ErrorBitOffset");
			Function.CreateArgument(this.Arguments, DirectionType.In, CanonicalType.String, "ErrorAddress");
			Function.CreateArgument(this.Arguments, DirectionType.In, CanonicalType.String, "ErrorAddressType");
			// ValueAdd and ErrAdd are the two string results produced from the inputs above.
			Function.CreateArgument(this.Results, DirectionType.Out, CanonicalType.String, "ValueAdd");
			Function.CreateArgument(this.Results, DirectionType.Out, CanonicalType.String, "ErrAdd");
		}
	}
}
