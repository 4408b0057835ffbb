namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    /// The action a notification tells of.
    /// </summary>
    public enum NotificationAction
    {
        /// <summary>
        /// An entity is updated.
        /// </summary>
        Update
    }
}
