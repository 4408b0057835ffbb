/*
 * Declares TaQDiV with eight inputs and one String result, ValueAdd. The Dword inputs Bus, Drop,
 * Rack, Module and Channel come first, followed by two String inputs, FlatAddress and
 * FlatAddressType, and a Dword ValueBitOffset.
 */
using System.Runtime.Serialization;
namespace JaldeMex.ProcessExpert.Templatization.Functions {
using Core = JaldeMex.ProcessExpert.Core.Enums;
    /// <summary>
    /// TaQDiV [Bus/Drop/Rack/Module/Channel/FlatAddress/FlatAddressType/ValueBitOffset --> ValueAdd]
    /// </summary>
    [DataContract (Namespace = "JaldeMex.ProcessExpert.Templatization.Functions")]
    [Data.Attribute.Persistible (Global = true)]
    public sealed class TaQDiV: Function {
        internal TaQDiV () {
            this.CreateArgument (this.Arguments, Core.DirectionType.In, Core.CanonicalType.Dword, "Bus");
            this.CreateArgument (this.Arguments, Core.DirectionType.In, Core.CanonicalType.Dword, "Drop");
            this.CreateArgument (this.Arguments, Core.DirectionType.In, Core.CanonicalType.Dword, "Rack");
            this.CreateArgument (this.Arguments, Core.DirectionType.In, Core.CanonicalType.Dword, "Module");
            this.CreateArgument (this.Arguments, Core.DirectionType.In, Core.CanonicalType.Dword, "Channel");
            this.CreateArgument (this.Arguments, Core.DirectionType.In, Core.CanonicalType.String, "FlatAddress");
            // FlatAddressType is a second String input, which TaQAiVs and TaQAoV do not declare.
            this.CreateArgument (this.Arguments, Core.DirectionType.In, Core.CanonicalType.String, "FlatAddressType");
            // ValueBitOffset is a Dword and is the last input created.
            this.CreateArgument (this.Arguments, Core.DirectionType.In, Core.CanonicalType.Dword, "ValueBitOffset");

            // Only ValueAdd is declared as a result; there is no ErrAdd here.
            this.CreateArgument (this.Results, Core.DirectionType.Out, Core.CanonicalType.String, "ValueAdd");
        }
    }
}
