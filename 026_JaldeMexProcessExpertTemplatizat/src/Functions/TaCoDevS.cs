/*
 * Declares TaCoDevS as four Dword inputs, Rack, Module, Channel and CANAddress, that produce one
 * String result named CANTopoDiag. The constructor creates all five entries through
 * CreateArgument.
 */
using System.Runtime.Serialization;
namespace JaldeMex.ProcessExpert.Templatization.Functions {
using Core = JaldeMex.ProcessExpert.Core.Enums;
    /// <summary>
    /// TaCoDevS [Rack/Module/Channel/CANAddress --> CANTopoDiag]
    /// </summary>
    [DataContract (Namespace = "JaldeMex.ProcessExpert.Templatization.Functions")]
    [Data.Attribute.Persistible (Global = true)]
    public sealed class TaCoDevS: Function {
        internal TaCoDevS () {
            this.CreateArgument (this.Arguments, Core.DirectionType.In, Core.CanonicalType.Dword, "Rack");
            this.CreateArgument (this.Arguments, Core.DirectionType.In, Core.CanonicalType.Dword, "Module");
            this.CreateArgument (this.Arguments, Core.DirectionType.In, Core.CanonicalType.Dword, "Channel");
            // CANAddress is the last input created and shares the Dword type with the three inputs
            // above it.
            this.CreateArgument (this.Arguments, Core.DirectionType.In, Core.CanonicalType.Dword, "CANAddress");

            // The only result is a String, although every input is a Dword.
            this.CreateArgument (this.Results, Core.DirectionType.Out, Core.CanonicalType.String, "CANTopoDiag");
        }
    }
}
