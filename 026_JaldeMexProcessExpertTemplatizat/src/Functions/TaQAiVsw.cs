/*
 * Declares TaQAiVsw with the inputs of TaQAiVs plus a ninth Dword input, WarningBitOffset, and
 * with the two String results of TaQAiVs plus a third, WarnAdd. Bus, Drop, Rack, Module and
 * Channel are Dwords, FlatAddress is a String, and the three offset inputs are Dwords.
 */
using System.Runtime.Serialization;
namespace JaldeMex.ProcessExpert.Templatization.Functions {
using Core = JaldeMex.ProcessExpert.Core.Enums;
    /// <summary>
    /// TaQAiVsw [Bus/Drop/Rack/Module/Channel/FlatAddress/StatusOffset/ErrorBitOffset/WarningBitOffset ---> ValueAdd/ErrAdd/WarnAdd]
    /// </summary>
    [DataContract (Namespace = "JaldeMex.ProcessExpert.Templatization.Functions")]
    [Data.Attribute.Persistible (Global = true)]
    public sealed class TaQAiVsw: Function {
        internal TaQAiVsw () {
            this.CreateArgument (this.Arguments, Core.DirectionType.In, Core.CanonicalType.Dword, "Bus");
            this.CreateArgument (this.Arguments, Core.DirectionType.In, Core.CanonicalType.Dword, "Drop");
            this.CreateArgument (this.Arguments, Core.DirectionType.In, Core.CanonicalType.Dword, "Rack");
            this.CreateArgument (this.Arguments, Core.DirectionType.In, Core.CanonicalType.Dword, "Module");
            this.CreateArgument (this.Arguments, Core.DirectionType.In, Core.CanonicalType.Dword, "Channel");
            // The single String input sits between the five leading Dword inputs and the three
            // offset inputs.
            this.CreateArgument (this.Arguments, Core.DirectionType.In, Core.CanonicalType.String, "FlatAddress");
            this.CreateArgument (this.Arguments, Core.DirectionType.In, Core.CanonicalType.Dword, "StatusOffset");
            this.CreateArgument (this.Arguments, Core.DirectionType.In, Core.CanonicalType.Dword, "ErrorBitOffset");
            // WarningBitOffset is the input added relative to TaQAiVs, and it is created last
            // among the Arguments.
            this.CreateArgument (this.Arguments, Core.DirectionType.In, Core.CanonicalType.Dword, "WarningBitOffset");

            this.CreateArgument (this.Results, Core.DirectionType.Out, Core.CanonicalType.String, "ValueAdd");
            this.CreateArgument (this.Results, Core.DirectionType.Out, Core.CanonicalType.String, "ErrAdd");
            // WarnAdd is the added third result and is also typed String.
            this.CreateArgument (this.Results, Core.DirectionType.Out, Core.CanonicalType.String, "WarnAdd");
        }
    }
}
