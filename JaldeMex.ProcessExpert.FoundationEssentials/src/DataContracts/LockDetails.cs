using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.FoundationEssentials.DataContracts
{
    /// <summary>Who holds the lock on an object, for the message shown to the user.</summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.FoundationEssentials.DataContracts")]
    public class LockDetails
    {
        [DataMember]
        public string EntityIdentifier { get; set; }

        [DataMember]
        public string DatabaseNamespace { get; set; }

        [DataMember]
        public string SystemName { get; set; }

        [DataMember]
        public string Message { get; set; }

        [DataMember]
        public string User { get; set; }

        [DataMember]
        public string ClientHost { get; set; }
    }
}
