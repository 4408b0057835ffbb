/*
 * Lists the directions of a flow between ends A and B. Six contract members take the values 0 to
 * 5, and every other name is an alias of one of them.
 */
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Templatization
{
    [DataContract(Name = "FlowType", Namespace = "JaldeMex.ProcessExpert.Templatization")]
    public enum FlowType
    {
        [EnumMember]
        A2B,
        [EnumMember]
        A2T,
        [EnumMember]
        T2B,
        [EnumMember]
        B2A,
        [EnumMember]
        B2T,
        [EnumMember]
        T2A,
        /// <summary>
        /// Left, AtoB and Out all equal A2B (0), while In and BtoA equal B2A (3).
        /// </summary>
        Left = A2B,
        AtoB = A2B,
        BtoA = B2A,
        Out = A2B,
        In = B2A,
        // The inspector's names: a flow transformed on one side, and the producer/consumer
        // flows of an interface's pins.
        AtoBTransformedByA = T2B,
        AtoBTransformedByB = A2T,
        BtoATransformedByA = B2T,
        BtoATransformedByB = T2A,
        /// <summary>
        /// The consumer names map to A2B, T2B and T2A, and the producer names map to B2A, B2T and
        /// A2T.
        /// </summary>
        ConsumerDirectFromA = A2B,
        ProducerDirectFromA = B2A,
        ConsumerPatternFromA = T2B,
        ProducerPatternFromA = B2T,
        ConsumerPatternFromB = T2A,
        ProducerPatternFromB = A2T
    }
}
