/*
 * Client reply data contract with two serialized members: a flag for whether the file was updated
 * and a failure message text.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

// ReSharper disable once CheckNamespace

namespace JaldeMex.ProcessExpert.Topology
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology")]
    public class UpdatePasswordInDefaultProjectFeedbackReply : FeedbackReply
    {
        [DataMember]
        public bool IsFileUpdated { get; set; }

        [DataMember]
        public string FailureMessage { get; set; }
    }    
}
