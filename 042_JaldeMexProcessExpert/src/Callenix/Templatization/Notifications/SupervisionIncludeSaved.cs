namespace JaldeMex.ProcessExpert.Vjc.Templatization.Notifications
{
    using System.Runtime.Serialization;

    using JaldeMex.ProcessExpert.FoundationEssentials;
    using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;

    /// <summary>
    /// Represents supervision include has been saved.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization.Notifications")]
    public class SupervisionIncludeSaved : NotificationItemBase
    {
    }
}
