/*
 * Carries an instance key and a candidate flag as a serializable data contract.
 */
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Project
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project")]
    public class CandidateInformation
    {
        [DataMember]
        public long InstanceKey { get; set; }

        [DataMember]
        public bool IsCandidate { get; set; }
    }
}
