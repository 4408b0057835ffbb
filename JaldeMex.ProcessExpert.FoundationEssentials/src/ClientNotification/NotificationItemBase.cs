using System;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification
{
    /// <summary>
    /// A notification the server pushes to the clients: to all of them (IsToAll) or to the one it came from.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification")]
    public class NotificationItemBase
    {
        [DataMember]
        public bool IsToAll { get; set; }

        [DataMember]
        public Guid OriginClient { get; set; }

        /// <summary>Sent at once, not when the job's transaction commits.</summary>
        [DataMember]
        public bool DispatchImmediately { get; set; }

        [DataMember]
        public int ClientSessionID { get; set; }

        /// <summary>The job the notification comes from (server side only).</summary>
        [IgnoreDataMember]
        public Services.ContextInfo ContextInfo { get; set; }
    }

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
