namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Notifications
{
    using System;
    using FoundationEssentials.ClientNotification;

    /// <summary>
    /// Notification item to be used by the client (UI) to cancel a server-side long running process.
    /// </summary>
    public class OperationCancelNotification : NotificationItemBase
    {                                                           
        /// <summary>
        /// Gets or sets the client invocation id.
        /// </summary>
        public Guid ClientInvocationId { get; set; }
    }
}
