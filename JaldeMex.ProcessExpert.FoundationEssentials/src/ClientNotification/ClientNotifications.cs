using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification
{
    /// <summary>A certificate is about to expire (Header, Details tell the user).</summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification")]
    public class CertificatePollingNotification : NotificationItemBase
    {
        [DataMember]
        public string Header { get; set; }

        [DataMember]
        public string Details { get; set; }
    }

    /// <summary>The server reset its caches: the systems removed, and whether every session was ended.</summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification")]
    public class CacheResetNotification : NotificationItemBase
    {
        [DataMember]
        public bool AllSessionsTerminated { get; set; }

        [DataMember]
        public List<string> RemovedSystems { get; set; } = new List<string>();
    }

    /// <summary>A change of one entity, as the client's lists follow it.</summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification")]
    public class EntityChangeItem : NotificationItemBase
    {
        [DataMember]
        public Data.Notification.DataChange Change { get; set; }
    }

    /// <summary>The changes of a long edition, summed up once it ends.</summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification")]
    public class LongEditionChangeSummary : NotificationItemBase
    {
    }

    /// <summary>What the licence check found, for the user.</summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification")]
    public class LicensePollingNotification : NotificationItemBase
    {
        [DataMember]
        public Enumerators.LicensePollingNotificationType NotificationType { get; set; }

        [DataMember]
        public string Header { get; set; }

        [DataMember]
        public string Details { get; set; }
    }

    /// <summary>What the server asks of the clients.</summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification")]
    public enum SystemAction
    {
        [EnumMember]
        None,
        [EnumMember]
        HideClient,
        [EnumMember]
        ServerShutDown
    }

    /// <summary>The server's state changed (it stopped, say).</summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification")]
    public class ServerStateNotification : NotificationItemBase
    {
        [DataMember]
        public Messaging.ServerStatus Status { get; set; }
    }

    [DataContract(Namespace = "JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification")]
    public class SystemActionNotification : NotificationItemBase
    {
        [DataMember]
        public SystemAction Command { get; set; }

        [DataMember]
        public string Details { get; set; }
    }

    /// <summary>A text for one frame of one client.</summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification")]
    public class SimpleTextNotification : NotificationItemBase
    {
        [DataMember]
        public Guid ClientGuid { get; set; }

        [DataMember]
        public Guid FrameGuid { get; set; }

        [DataMember]
        public string Message { get; set; }
    }
}

namespace JaldeMex.ProcessExpert.FoundationEssentials.Enumerators
{
    /// <summary>Whether the licence notification shows its details.</summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.FoundationEssentials.Enumerators")]
    public enum LicensePollingNotificationType
    {
        /// <summary>A warning with its details (the default).</summary>
        [EnumMember]
        ShowWarning,
        [EnumMember]
        ShowDetails,
        [EnumMember]
        ShowNonDetails
    }
}
