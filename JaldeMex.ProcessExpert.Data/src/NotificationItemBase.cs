// NotificationItemBase: what the server pushes to the clients. It lives with the data layer, under
// the namespace the code names it by, because the data layer's live trails are notifications too.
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

        /// <summary>The job the notification comes from (server side only: its ContextInfo).</summary>
        [IgnoreDataMember]
        public object ContextInfo { get; set; }
    }
}
