/*
 * Declares TaMpAiVs with three Dword inputs, Rack, Module and Channel, and two String results,
 * ValueAdd and ErrAdd. It creates no Extension entries.
 */
using System.Runtime.Serialization;
namespace JaldeMex.ProcessExpert.Templatization.Functions {
using Core = JaldeMex.ProcessExpert.Core.Enums;
    /// <summary>
    /// TaMpAiVs [Rack/Module/Channel --> ValueAdd/ErrAdd]
    /// </summary>
    [DataContract (Namespace = "JaldeMex.ProcessExpert.Templatization.Functions")]
    [Data.Attribute.Persistible (Global = true)]
    public sealed class TaMpAiVs: Function {
        /// <summary>
        /// The constructor builds the whole signature in one pass: the inputs go into Arguments,
        /// then the outputs go into Results.
        /// </summary>
        internal TaMpAiVs () {
            this.CreateArgument (this.Arguments, Core.DirectionType.In, Core.CanonicalType.Dword, "Rack");
            this.CreateArgument (this.Arguments, Core.DirectionType.In, Core.CanonicalType.Dword, "Module");
            this.CreateArgument (this.Arguments, Core.DirectionType.In, Core.CanonicalType.Dword, "Channel");

            // Both outputs are Strings, even though all inputs are Dwords.
            this.CreateArgument (this.Results, Core.DirectionType.Out, Core.CanonicalType.String, "ValueAdd");
            this.CreateArgument (this.Results, Core.DirectionType.Out, Core.CanonicalType.String, "ErrAdd");
        }
    }
}
