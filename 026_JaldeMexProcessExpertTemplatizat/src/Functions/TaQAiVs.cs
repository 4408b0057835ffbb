/*
 * Declares TaQAiVs with eight inputs and two String results, ValueAdd and ErrAdd. Five Dword
 * inputs, Bus, Drop, Rack, Module and Channel, are followed by a String FlatAddress and two more
 * Dword inputs, StatusOffset and ErrorBitOffset. The constructor creates every entry through
 * CreateArgument and uses no Extension collection.
 */
using System.Runtime.Serialization;
namespace JaldeMex.ProcessExpert.Templatization.Functions {
using Core = JaldeMex.ProcessExpert.Core.Enums;
    /// <summary>
    /// TaQAiVs [Bus/Drop/Rack/Module/Channel/FlatAddress/StatusOffset/ErrorBitOffset ---> ValueAdd/ErrAdd]
    /// </summary>
    [DataContract (Namespace = "JaldeMex.ProcessExpert.Templatization.Functions")]
    [Data.Attribute.Persistible (Global = true)]
    public sealed class TaQAiVs: Function {
        internal TaQAiVs () {
            this.CreateArgument (this.Arguments, Core.DirectionType.In, Core.CanonicalType.Dword, "Bus");
            this.CreateArgument (this.Arguments, Core.DirectionType.In, Core.CanonicalType.Dword, "Drop");
            this.CreateArgument (this.Arguments, Core.DirectionType.In, Core.CanonicalType.Dword, "Rack");
            this.CreateArgument (this.Arguments, Core.DirectionType.In, Core.CanonicalType.Dword, "Module");
            this.CreateArgument (this.Arguments, Core.DirectionType.In, Core.CanonicalType.Dword, "Channel");
            // FlatAddress is the only String input; every other input here is a Dword.
            this.CreateArgument (this.Arguments, Core.DirectionType.In, Core.CanonicalType.String, "FlatAddress");
            // StatusOffset and ErrorBitOffset come after FlatAddress and are both Dword values.
            this.CreateArgument (this.Arguments, Core.DirectionType.In, Core.CanonicalType.Dword, "StatusOffset");
            this.CreateArgument (this.Arguments, Core.DirectionType.In, Core.CanonicalType.Dword, "ErrorBitOffset");

            this.CreateArgument (this.Results, Core.DirectionType.Out, Core.CanonicalType.String, "ValueAdd");
            this.CreateArgument (this.Results, Core.DirectionType.Out, Core.CanonicalType.String, "ErrAdd");
        }
    }
}
