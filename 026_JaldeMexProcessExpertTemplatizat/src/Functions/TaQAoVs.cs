/*
 * Declares TaQAoVs with the same eight inputs and two results as TaQAiVs: Dword Bus, Drop, Rack,
 * Module and Channel, a String FlatAddress, Dword StatusOffset and ErrorBitOffset, then String
 * ValueAdd and ErrAdd. It extends TaQAoV by the two offset inputs and the ErrAdd result.
 */
using System.Runtime.Serialization;
namespace JaldeMex.ProcessExpert.Templatization.Functions {
using Core = JaldeMex.ProcessExpert.Core.Enums;
    /// <summary>
    /// TaQAoVs [Bus/Drop/Rack/Module/Channel/FlatAddress/StatusOffset/ErrorBitOffset --> ValueAdd/ErrAdd]
    /// </summary>
    [DataContract (Namespace = "JaldeMex.ProcessExpert.Templatization.Functions")]
    [Data.Attribute.Persistible (Global = true)]
    public sealed class TaQAoVs: Function {
        /// <summary>
        /// The internal constructor fills Arguments and then Results, with no Extension entries.
        /// </summary>
        internal TaQAoVs () {
            this.CreateArgument (this.Arguments, Core.DirectionType.In, Core.CanonicalType.Dword, "Bus");
            this.CreateArgument (this.Arguments, Core.DirectionType.In, Core.CanonicalType.Dword, "Drop");
            this.CreateArgument (this.Arguments, Core.DirectionType.In, Core.CanonicalType.Dword, "Rack");
            this.CreateArgument (this.Arguments, Core.DirectionType.In, Core.CanonicalType.Dword, "Module");
            this.CreateArgument (this.Arguments, Core.DirectionType.In, Core.CanonicalType.Dword, "Channel");
            this.CreateArgument (this.Arguments, Core.DirectionType.In, Core.CanonicalType.String, "FlatAddress");
            this.CreateArgument (this.Arguments, Core.DirectionType.In, Core.CanonicalType.Dword, "StatusOffset");
            // ErrorBitOffset is the last input and is a Dword, like StatusOffset before it.
            this.CreateArgument (this.Arguments, Core.DirectionType.In, Core.CanonicalType.Dword, "ErrorBitOffset");

            this.CreateArgument (this.Results, Core.DirectionType.Out, Core.CanonicalType.String, "ValueAdd");
            this.CreateArgument (this.Results, Core.DirectionType.Out, Core.CanonicalType.String, "ErrAdd");
        }
    }
}
