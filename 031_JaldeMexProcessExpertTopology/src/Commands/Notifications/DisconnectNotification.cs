/*
 * Client notification that adds a frame Guid to the base notification data.
 */
using System;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;

namespace JaldeMex.ProcessExpert.Topology.Commands.Notifications
{

    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Commands.Notifications")]
    public class DisconnectNotification : NotificationItemBase
    {
        [DataMember]
        public Guid FrameId { get; set; }
    }
}
