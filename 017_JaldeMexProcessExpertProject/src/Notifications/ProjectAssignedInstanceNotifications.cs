using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Instantiation.Notifications;

namespace JaldeMex.ProcessExpert.Project.Notifications
{
    /// <summary>
    /// Project assigned instance notifications
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project.Notifications")]
    public class ProjectAssignedInstanceNotifications : InstanceNotifications
    {
        /// <summary>
        /// Gets or sets the project key.
        /// </summary>
        /// <value>
        /// The project key.
        /// </value>
        [DataMember]
        public long ProjectKey { get; set; }
    }
}
