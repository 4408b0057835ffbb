using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;

namespace JaldeMex.ProcessExpert.Executable.Notifications
{
    /// <summary>
    /// A notification that is displayed when a technical tag is created
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Executable.Notifications")]
    public class ExecutableTagCreated : NotificationItemBase
    {
        /// <summary>
        /// Gets or sets the name of the tag
        /// </summary>
        [DataMember]
        public string TagName { get; set; }

        /// <summary>
        /// Gets or sets the technical system of the tag
        /// </summary>
        [DataMember]
        public string System { get; set; }
    }
}
