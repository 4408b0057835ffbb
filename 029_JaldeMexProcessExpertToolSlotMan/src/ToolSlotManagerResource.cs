namespace JaldeMex.ProcessExpert.ToolSlotManager
{
    /// <summary>
    /// Represents the delegate for progress update
    /// </summary>
    /// <param name="currentActivity">The current activity</param>
    /// <param name="percentageCompleted">The percentage completed</param>
    public delegate void ProgressUpdate(string currentActivity, double percentageCompleted);

    /// <summary>
    /// Represents the resource for ToolSlotManager binary
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces",
        Justification = "To reduce the conflicts between namespace and type Resource.")]
    public static class ToolSlotManagerResource
    {
        /// <summary>
        /// Represents the message displayed when slot is not available.
        /// </summary>
        public const string SlotUserMessage = "All the available slots for {0} are in use. Please try again later.";
        /// <summary>
        /// Represents the message displayed when network constraint is not met.
        /// </summary>
        public const string NetworkConstraintMessage = "The resource must be able to reach: {0}";
        /// <summary>
        /// Represents the message displayed when marking the tool slot to idle
        /// </summary>
        public const string IdleSlotMessage = "Resource Data of tool {0} with Priority {1} and last Used Date Time {2} and is Used for {3}";
        /// <summary>
        /// Represents the nlog application name of the tool agent
        /// </summary>
        public const string ToolAgent = "ToolAgent";

        /// <summary>
        /// Represents the message displayed when marking the tool slot to idle
        /// </summary>
        public const string MarkSlotforIdle = "Marking the toolslot: {0} to Idle";
    }
}
