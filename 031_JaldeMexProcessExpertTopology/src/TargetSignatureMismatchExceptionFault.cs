/*
 * Fault contract for a target signature mismatch, adding the name of the failing operation to the
 * base fault.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;

namespace JaldeMex.ProcessExpert.Topology
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology")]
    public class TargetSignatureMismatchExceptionFault : ServerInternalFault
    {
        [DataMember]
        public string Operation { get; set; }
    }
}
