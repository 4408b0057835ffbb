namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.BusyCursorSync
{
    /// <summary>
    /// Represents the status of targets in the busy cursor synchronization
    /// </summary>
    public enum SyncTargetStatus
    {
        /// <summary>
        /// Target has begun work.
        /// </summary>
        Start,
        /// <summary>
        /// Target has finished its work.
        /// </summary>
        Completed
    }
}
