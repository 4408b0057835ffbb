/*
 * Notification item that reports the assignment state of an instance facet for an instance within
 * a project. It adds a flag and three keys to NotificationItemBase. The four values are
 * independent and nothing checks them against each other, so a sender must fill every one the
 * receiver needs.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;

namespace JaldeMex.ProcessExpert.Project.Notifications
{
    /// <summary>
    /// Provides access to InstanceFacetAssigned Notification.
    /// </summary>
    [DataContract(Name = "InstanceFacetAssigned", Namespace = "JaldeMex.ProcessExpert.Project.Notifications")]
    public class InstanceFacetAssigned : NotificationItemBase
    {
        /// <summary>
        /// Defaults to false, so a receiver cannot tell a sender that never set the flag from one
        /// that set it to false.
        /// </summary>
        bool _isassigned;
        /// <summary>
        /// The keys hold 0 when they are not set or are absent from the serialized data.
        /// </summary>
        long _instancekey;
        long _instancefacetkey;
        long _projectkey;

        #region Properties
        /// <summary>
        /// Get the isassigned
        /// </summary>
        [DataMember(Name = "IsAssigned")]
        public bool IsAssigned
        {
            get { return _isassigned; }
            set { _isassigned = value; }
        }

        /// <summary>
        /// Gets the instancekey
        /// </summary>
        [DataMember(Name = "InstanceKey")]
        public long InstanceKey
        {
            get { return _instancekey; }
            set { _instancekey = value; }
        }

        /// <summary>
        /// Gets the instancefacetkey
        /// </summary>
        [DataMember(Name = "InstanceFacetKey")]
        public long InstanceFacetKey
        {
            get { return _instancefacetkey; }
            set { _instancefacetkey = value; }
        }

        /// <summary>
        /// Gets the projectkey
        /// </summary>
        [DataMember(Name = "ProjectKey")]
        public long ProjectKey
        {
            get { return _projectkey; }
            set { _projectkey = value; }
        }
        #endregion
    }
}
