using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Templatization
{
    /// <summary>
    /// A2B is the zero value, so an unset flow reads as A2B.
    /// </summary>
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
        Left = A2B,
        AtoB = A2B,
        BtoA = B2A,
        Out = A2B,
        In = B2A
    }
}
