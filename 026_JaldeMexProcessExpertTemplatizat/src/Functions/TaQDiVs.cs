/*
 * Declares TaQDiVs with ten inputs and two String results, ValueAdd and ErrAdd. It repeats the
 * eight inputs of TaQDiV: Dword Bus, Drop, Rack, Module and Channel, String FlatAddress and
 * FlatAddressType, and Dword ValueBitOffset. It then appends the Dwords StatusOffset and
 * ErrorBitOffset. The internal constructor creates all entries and uses no Extension collection.
 */
using System.Runtime.Serialization;
namespace JaldeMex.ProcessExpert.Templatization.Functions {
using Core = JaldeMex.ProcessExpert.Core.Enums;
    /// <summary>
    /// TaQDiVs [Bus/Drop/Rack/Module/Channel/FlatAddress/FlatAddressType/ValueBitOffset/StatusOffset/ErrorBitOffset --> ValueAdd/ErrAdd]
    /// </summary>
    [DataContract (Namespace = "JaldeMex.ProcessExpert.Templatization.Functions")]
    [Data.Attribute.Persistible (Global = true)]
    public sealed class TaQDiVs: Function {
        internal TaQDiVs () {
            this.CreateArgument (this.Arguments, Core.DirectionType.In, Core.CanonicalType.Dword, "Bus");
            this.CreateArgument (this.Arguments, Core.DirectionType.In, Core.CanonicalType.Dword, "Drop");
            this.CreateArgument (this.Arguments, Core.DirectionType.In, Core.CanonicalType.Dword, "Rack");
            this.CreateArgument (this.Arguments, Core.DirectionType.In, Core.CanonicalType.Dword, "Module");
            this.CreateArgument (this.Arguments, Core.DirectionType.In, Core.CanonicalType.Dword, "Channel");
            this.CreateArgument (this.Arguments, Core.DirectionType.In, Core.CanonicalType.String, "FlatAddress");
            // FlatAddress and FlatAddressType are the only String inputs.
            this.CreateArgument (this.Arguments, Core.DirectionType.In, Core.CanonicalType.String, "FlatAddressType");
            this.CreateArgument (this.Arguments, Core.DirectionType.In, Core.CanonicalType.Dword, "ValueBitOffset");
            // StatusOffset and ErrorBitOffset follow ValueBitOffset; they are the two inputs
            // TaQDiV lacks.
            this.CreateArgument (this.Arguments, Core.DirectionType.In, Core.CanonicalType.Dword, "StatusOffset");
            this.CreateArgument (this.Arguments, Core.DirectionType.In, Core.CanonicalType.Dword, "ErrorBitOffset");

            this.CreateArgument (this.Results, Core.DirectionType.Out, Core.CanonicalType.String, "ValueAdd");
            // ErrAdd is the second result, which TaQDiV does not declare.
            this.CreateArgument (this.Results, Core.DirectionType.Out, Core.CanonicalType.String, "ErrAdd");
        }
    }
}
