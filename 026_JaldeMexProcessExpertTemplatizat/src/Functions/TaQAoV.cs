/*
 * Declares TaQAoV with six inputs and a single String result, ValueAdd. The inputs are the Dwords
 * Bus, Drop, Rack, Module and Channel and a String FlatAddress. Compared with TaQAoVs, it has no
 * StatusOffset or ErrorBitOffset input and no ErrAdd result.
 */
using System.Runtime.Serialization;
namespace JaldeMex.ProcessExpert.Templatization.Functions {
using Core = JaldeMex.ProcessExpert.Core.Enums;
    /// <summary>
    /// TaQAoV [Bus/Drop/Rack/Module/Channel/FlatAddress --> ValueAdd]
    /// </summary>
    [DataContract (Namespace = "JaldeMex.ProcessExpert.Templatization.Functions")]
    [Data.Attribute.Persistible (Global = true)]
    public sealed class TaQAoV: Function {
        internal TaQAoV () {
            this.CreateArgument (this.Arguments, Core.DirectionType.In, Core.CanonicalType.Dword, "Bus");
            this.CreateArgument (this.Arguments, Core.DirectionType.In, Core.CanonicalType.Dword, "Drop");
            this.CreateArgument (this.Arguments, Core.DirectionType.In, Core.CanonicalType.Dword, "Rack");
            this.CreateArgument (this.Arguments, Core.DirectionType.In, Core.CanonicalType.Dword, "Module");
            this.CreateArgument (this.Arguments, Core.DirectionType.In, Core.CanonicalType.Dword, "Channel");
            // FlatAddress is the final input and the only one typed String.
            this.CreateArgument (this.Arguments, Core.DirectionType.In, Core.CanonicalType.String, "FlatAddress");

            // ValueAdd is the sole result; no error output is declared.
            this.CreateArgument (this.Results, Core.DirectionType.Out, Core.CanonicalType.String, "ValueAdd");
        }
    }
}
