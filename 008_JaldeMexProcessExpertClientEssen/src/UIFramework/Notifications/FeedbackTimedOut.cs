namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Notifications
{
    using System;
    using FoundationEssentials.ClientNotification;

    /// <summary>
    /// Notifies client of the timed out feedbackId associated with the client invocation
    /// </summary>
    public class FeedbackTimedOut : NotificationItemBase
    {
        /// <summary>
        /// Gets or sets the timed out feedbackId
        /// </summary>
        public Guid TimedOutFeedbackId { get; set; }

        /// <summary>
        /// Gets or sets the subsystem for this notification item. Used for feedback messages.
        /// </summary>
        /// <value>
        /// The sub system.
        /// </value>
        public string System { get; set; }
    }
}
