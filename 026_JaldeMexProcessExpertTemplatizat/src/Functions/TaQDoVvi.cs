/*
 * Function descriptor with twelve inputs and two String outputs; the constructor only builds the
 * argument list and has no other behaviour.
 */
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
		internal TaQDoVvi()
		{
			// Bus, Drop, Rack, Module and Channel are the first five Arguments entries, all Int.
			this.CreateArgument(this.Arguments, DirectionType.In, CanonicalType.Int, "Bus");
			this.CreateArgument(this.Arguments, DirectionType.In, CanonicalType.Int, "Drop");
			this.CreateArgument(this.Arguments, DirectionType.In, CanonicalType.Int, "Rack");
			this.CreateArgument(this.Arguments, DirectionType.In, CanonicalType.Int, "Module");
			this.CreateArgument(this.Arguments, DirectionType.In, CanonicalType.Int, "Channel");
			// FlatAddress and FlatAddressType follow as String.
			this.CreateArgument(this.Arguments, DirectionType.In, CanonicalType.String, "FlatAddress");
			this.CreateArgument(this.Arguments, DirectionType.In, CanonicalType.String, "FlatAddressType");
			// StatusOffset, ValueBitOffset and ErrorBitOffset are Int inputs.
			this.CreateArgument(this.Arguments, DirectionType.In, CanonicalType.Int, "StatusOffset");
			this.CreateArgument(this.Arguments, DirectionType.In, CanonicalType.Int, "ValueBitOffset");
			this.CreateArgument(this.Arguments, DirectionType.In, CanonicalType.Int, "ErrorBitOffset");
			// ErrorAddress and ErrorAddressType close the inputs as String, making twelve
			// Arguments entries in all.
			this.CreateArgument(this.Arguments, DirectionType.In, CanonicalType.String, "ErrorAddress");
			this.CreateArgument(this.Arguments, DirectionType.In, CanonicalType.String, "ErrorAddressType");
			// ValueAdd and ErrAdd are the only Results entries, both String.
			this.CreateArgument(this.Results, DirectionType.Out, CanonicalType.String, "ValueAdd");
			this.CreateArgument(this.Results, DirectionType.Out, CanonicalType.String, "ErrAdd");
		}
	}
}
