/*
 * Declares TaMpDoVs with the same Dword inputs, Rack, Module and Channel, and the same String
 * results, ValueAdd and ErrAdd, as TaMpAiVs, TaMpAoVs and TaMpDiVs.
 */
using System.Runtime.Serialization;
namespace JaldeMex.ProcessExpert.Templatization.Functions {
using Core = JaldeMex.ProcessExpert.Core.Enums;
    /// <summary>
    /// TaMpDoVs [Rack/Module/Channel --> ValueAdd/ErrAdd]
    /// </summary>
    [DataContract (Namespace = "JaldeMex.ProcessExpert.Templatization.Functions")]
    [Data.Attribute.Persistible (Global = true)]
    public sealed class TaMpDoVs: Function {
        /// <summary>
        /// The class is sealed, so no subclass can add entries to the arguments this constructor
        /// creates.
        /// </summary>
        internal TaMpDoVs () {
            this.CreateArgument (this.Arguments, Core.DirectionType.In, Core.CanonicalType.Dword, "Rack");
            this.CreateArgument (this.Arguments, Core.DirectionType.In, Core.CanonicalType.Dword, "Module");
            this.CreateArgument (this.Arguments, Core.DirectionType.In, Core.CanonicalType.Dword, "Channel");

            // Two String results are registered, with ValueAdd before ErrAdd.
            this.CreateArgument (this.Results, Core.DirectionType.Out, Core.CanonicalType.String, "ValueAdd");
            this.CreateArgument (this.Results, Core.DirectionType.Out, Core.CanonicalType.String, "ErrAdd");
        }
    }
}
