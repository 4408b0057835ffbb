/*
 * A notification item that can be serialized. It carries a VM or tool identity together with the
 * display settings to use for it and the participant process they belong to.
 */
using System;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;

namespace JaldeMex.ProcessExpert.VmEssentials.Info
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.VmEssentials.Info")]
    public class DisplayInfoMessage : NotificationItemBase
    {
        [DataMember]
        public string Identity { get; set; }

        [DataMember]
        public DisplayInfo DisplayInfo { get; set; }

        /// <summary>
        /// A raw handle to the participant process. It is sent as a plain number, so it only has
        /// meaning inside the process that holds it.
        /// </summary>
        [DataMember]
        public IntPtr ParticipantProcessHandle { get; set; }

        [DataMember]
        public int ParticipantProcessId { get; set; }
    }
}
