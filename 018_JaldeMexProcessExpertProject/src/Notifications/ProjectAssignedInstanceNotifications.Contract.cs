/*
 * Extends the instance notification contract with the key of the project that the instances are
 * assigned to. Only ProjectKey is added here; every other member comes from InstanceNotifications.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;
using JaldeMex.ProcessExpert.Instantiation.Notifications;

namespace JaldeMex.ProcessExpert.Project.Notifications
{
    /// <summary>
    /// Provides notification capabilities for assigned instances
    /// </summary>
    [DataContract(Name = "ProjectAssignedInstanceNotifications", Namespace = "JaldeMex.ProcessExpert.Project.Notifications")]
    public class ProjectAssignedInstanceNotifications : InstanceNotifications
    {
        #region Properties
        /// <summary>
        /// Stays 0 unless it is set, since it is a plain long with no validation.
        /// </summary>
        long _projectkey;

        /// <summary>
        /// Gets or sets projectkey.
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
