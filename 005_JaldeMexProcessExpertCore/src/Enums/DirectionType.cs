/*
 * Flags describing how an IO definition is reached. Input, output, post-execution, parameter,
 * signal, internal, public and rulable each have a single bit, so values combine with |. Most
 * remaining members are aliases for names other parts use.
 */
namespace JaldeMex.ProcessExpert.Core.Enums
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Direction Type of an IO definition
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Core.Enums")]
    [Flags]
    public enum DirectionType
    {
        /// <summary>
        /// No direction
        /// </summary>
        [EnumMember]
        None = 0x00,

        /// <summary>
        /// Input direction
        /// </summary>
        [EnumMember]
        Input = 0x01,

        /// <summary>
        /// Output direction
        /// </summary>
        [EnumMember]
        Output = 0x02
        ,

        /// <summary>
        /// InOut direction
        /// </summary>
        [EnumMember]
        InOut = 0x03,

        /// <summary>
        /// A pin run after the execution.
        /// </summary>
        [EnumMember]
        PostExec = 0x04,

        // Other names the parts give the same directions.
        In = Input,
        IN = Input,
        INPUT = Input,
        TheIn = Input,
        Out = Output,
        OUT = Output,
        OUTPUT = Output,
        Inout = InOut,
        Both = InOut,

        // What the templates' pins carry besides values: parameters and signals.
        [EnumMember]
        Parameter = 0x08,

        [EnumMember]
        Signal = 0x10,
        /// <summary>
        /// Undefined and NA equal None, 0; HasFlag(None) is true for every value, so test for None
        /// with ==.
        /// </summary>
        Undefined = None,

        // A facet's own variables, neither read nor written through a pin.
        [EnumMember]
        Internal = 0x20,
        NA = None,
        /// <summary>
        /// Producer is Output and Consumer is Input, so "Producer" parses to 0x02.
        /// </summary>
        Producer = Output,
        Consumer = Input,
        INPUT_OUTPUT = InOut,
        InputOutput = InOut,
        [EnumMember]
        Public = 0x40,
        // The template editor's names: a binding to or from a link, and a rule table's member.
        ToLink = Output,
        FromLink = Input,
        IN_OUT = InOut,
        Bidirectional = InOut,
        /// <summary>
        /// Each named bit is distinct, up to 0x80 here; for example Input | Parameter gives 0x09,
        /// and InOut.HasFlag(Output) is true.
        /// </summary>
        Rulable = 0x80
    }
}
