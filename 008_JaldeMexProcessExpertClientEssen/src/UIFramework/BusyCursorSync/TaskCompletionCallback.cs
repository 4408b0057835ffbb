using System;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.BusyCursorSync
{
    /// <summary>
    /// The task completion callback.
    /// </summary>
    public class TaskCompletionCallback
    {
        /// <summary>
        /// Gets or sets the busy action.
        /// </summary>
        public Action BusyAction { get; set; }

        /// <summary>
        /// Gets or sets the status.
        /// </summary>
        public SyncTargetStatus Status { get; set; }

        /// <summary>
        /// Gets or sets the busy subscription ID.
        /// </summary>
        public Guid BusySubscriptionId { get; set; }
    }
}
