/*
 * Declares TaMpDiVs with Dword inputs Rack, Module and Channel and String results ValueAdd and
 * ErrAdd, matching TaMpAiVs and TaMpAoVs.
 */
using System.Runtime.Serialization;
namespace JaldeMex.ProcessExpert.Templatization.Functions {
using Core = JaldeMex.ProcessExpert.Core.Enums;
    /// <summary>
    /// TaMpDiVs [Rack/Module/Channel --> ValueAdd/ErrAdd]
    /// </summary>
    [DataContract (Namespace = "JaldeMex.ProcessExpert.Templatization.Functions")]
    [Data.Attribute.Persistible (Global = true)]
    public sealed class TaMpDiVs: Function {
        /// <summary>
        /// Arguments receives the three inputs in the order Rack, Module, Channel before Results
        /// receives its two outputs.
        /// </summary>
        internal TaMpDiVs () {
            this.CreateArgument (this.Arguments, Core.DirectionType.In, Core.CanonicalType.Dword, "Rack");
            this.CreateArgument (this.Arguments, Core.DirectionType.In, Core.CanonicalType.Dword, "Module");
            this.CreateArgument (this.Arguments, Core.DirectionType.In, Core.CanonicalType.Dword, "Channel");

            // ValueAdd and ErrAdd are both typed String.
            this.CreateArgument (this.Results, Core.DirectionType.Out, Core.CanonicalType.String, "ValueAdd");
            this.CreateArgument (this.Results, Core.DirectionType.Out, Core.CanonicalType.String, "ErrAdd");
        }
    }
}
