namespace JaldeMex.ProcessExpert.Callenix.Templatization.Notifications
{
    using System.Runtime.Serialization;

    using JaldeMex.ProcessExpert.FoundationEssentials;
    using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;

    /// <summary>
    /// Represents supervision include has been saved.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Callenix.Templatization.Notifications")]
    public class SupervisionIncludeSaved : NotificationItemBase
    {
    }
}
