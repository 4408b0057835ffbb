/*
 * Data contracts for client notifications: a request to lock or unlock a user's dashboards on a
 * host, and a user's log-on from a host. Only members marked DataMember are serialized, under the
 * given contract namespace.
 */
using System;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification
{
    /// <summary>A user's dashboards are to lock (or unlock).</summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification")]
    public class LockNotification : NotificationItemBase
    {
        [DataMember]
        public bool PerformLock { get; set; }

        [DataMember]
        public string HostName { get; set; }

        [DataMember]
        public string UserId { get; set; }
    }

    /// <summary>A user logged on.</summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification")]
    public class LogOnNotification : NotificationItemBase
    {
        [DataMember]
        public string HostName { get; set; }
    }
}
