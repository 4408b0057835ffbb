// Tells the clients (and the server's subscribers, through the message bus) that a system was deleted.
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.Messaging;

namespace JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification")]
    public class SystemDeletionNotification : NotificationItemBase, IMessage
    {
        [DataMember]
        public string SystemName { get; set; }

        [DataMember]
        public string SystemNamespace { get; set; }
    }
}
