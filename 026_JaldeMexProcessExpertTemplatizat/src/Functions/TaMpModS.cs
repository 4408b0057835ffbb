/*
 * Declares TaMpModS with two Dword inputs, Rack and Module, and a single String result, ErrAdd.
 */
using System.Runtime.Serialization;
namespace JaldeMex.ProcessExpert.Templatization.Functions {
using Core = JaldeMex.ProcessExpert.Core.Enums;
    /// <summary>
    /// TaMpModS [Rack/Module --> ErrAdd]
    /// </summary>
    [DataContract (Namespace = "JaldeMex.ProcessExpert.Templatization.Functions")]
    [Data.Attribute.Persistible (Global = true)]
    public sealed class TaMpModS: Function {
        internal TaMpModS () {
            this.CreateArgument (this.Arguments, Core.DirectionType.In, Core.CanonicalType.Dword, "Rack");
            this.CreateArgument (this.Arguments, Core.DirectionType.In, Core.CanonicalType.Dword, "Module");

            // Unlike the other TaMp functions, it has no Channel input and no ValueAdd result,
            // only ErrAdd.
            this.CreateArgument (this.Results, Core.DirectionType.Out, Core.CanonicalType.String, "ErrAdd");
        }
    }
}
