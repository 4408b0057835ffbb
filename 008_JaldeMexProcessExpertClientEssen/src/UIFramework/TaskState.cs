namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// represents the state of the task.
    /// </summary>
    public enum TaskState
    {
        /// <summary>
        /// Indicates that the task is running.
        /// </summary>
        Running,

        /// <summary>
        /// Indicates that the task is Cancelled.
        /// </summary>
        Canceled,

        /// <summary>
        /// Indictes that the task has ended with Error.
        /// </summary>
        Error,

        /// <summary>
        /// Indicates that the task is completed.
        /// </summary>
        Finished,

        /// <summary>
        /// Indicates that feedback from the user is required.
        /// </summary>
        Feedback
    }
}
