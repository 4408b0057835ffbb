using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;

namespace JaldeMex.ProcessExpert.Project.Notifications
{
    /// <summary>
    /// Notification class for Instance Assigned or De-assigned
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project.Notifications")]
    public class InstanceFacetAssigned : NotificationItemBase
    {
        /// <summary>
        /// Flag to get know if instance assigned or de-assigned. 
        /// </summary>
        [DataMember]
        public bool IsAssigned { get; set; }

        /// <summary>
        /// Instance key of the concerned Instance
        /// </summary>
        [DataMember]
        public long InstanceKey { get; set; }

        /// <summary>
        /// Instance facet key of the concerned Instance facet
        /// </summary>
        [DataMember]
        public long InstanceFacetKey { get; set; }

        /// <summary>
        /// Project key of the concerned Project.
        /// </summary>
        [DataMember]
        public long ProjectKey { get; set; }
    }
}
