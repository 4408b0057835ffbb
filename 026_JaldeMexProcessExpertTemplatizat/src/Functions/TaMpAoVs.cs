/*
 * Declares TaMpAoVs with Dword inputs Rack, Module and Channel and String results ValueAdd and
 * ErrAdd, the same list as TaMpAiVs.
 */
using System.Runtime.Serialization;
namespace JaldeMex.ProcessExpert.Templatization.Functions {
using Core = JaldeMex.ProcessExpert.Core.Enums;
    /// <summary>
    /// TaMpAoVs [Rack/Module/Channel --> ValueAdd/ErrAdd]
    /// </summary>
    [DataContract (Namespace = "JaldeMex.ProcessExpert.Templatization.Functions")]
    [Data.Attribute.Persistible (Global = true)]
    public sealed class TaMpAoVs: Function {
        /// <summary>
        /// The signature matches TaMpAiVs, so the two differ only in class name, which DataContract
        /// serialization uses as the default contract name.
        /// </summary>
        internal TaMpAoVs () {
            this.CreateArgument (this.Arguments, Core.DirectionType.In, Core.CanonicalType.Dword, "Rack");
            this.CreateArgument (this.Arguments, Core.DirectionType.In, Core.CanonicalType.Dword, "Module");
            this.CreateArgument (this.Arguments, Core.DirectionType.In, Core.CanonicalType.Dword, "Channel");

            this.CreateArgument (this.Results, Core.DirectionType.Out, Core.CanonicalType.String, "ValueAdd");
            this.CreateArgument (this.Results, Core.DirectionType.Out, Core.CanonicalType.String, "ErrAdd");
        }
    }
}
