/*
 * Serializable holder of four independent boolean flags named for template usage and version
 * status; nothing here keeps them consistent with each other.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.Messaging;

namespace JaldeMex.ProcessExpert.Templatization.Transient
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Transient")]
    public class TemplateInformation
    {
        [DataMember]
        public bool InUse { get; set; }

        [DataMember]
        public bool IsLastVersion { get; set; }

        [DataMember]
        public bool IsLastApprovedVersion { get; set; }

        [DataMember]
        public bool IsLastUsableVersion { get; set; }
    }
}
