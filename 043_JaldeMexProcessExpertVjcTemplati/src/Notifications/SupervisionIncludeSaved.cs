using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Vjc.Templatization.Notifications
{
    /// <summary>
    /// Notification that communicates the whether the supervision include project is saved or not
    /// </summary>
    [DataContract(Name = "SupervisionIncludeSaved", Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization.Notifications")]
    public class SupervisionIncludeSaved : NotificationItemBase
    {
    }
}
