/*
 * Orders the two ends A and B for execution, with None as 0. AtoB and BtoA are unserialized
 * aliases of AB (1) and BA (2).
 */
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Templatization
{
    [DataContract(Name = "ExecutionOrderType", Namespace = "JaldeMex.ProcessExpert.Templatization")]
    public enum ExecutionOrderType
    {
        [EnumMember]
        None,

        [EnumMember]
        AB,

        [EnumMember]
        BA,
        AtoB = AB,
        BtoA = BA
    }
}
