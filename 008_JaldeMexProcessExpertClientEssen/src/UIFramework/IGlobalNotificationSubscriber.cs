namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// This interface should be implemented by any class that wishes to be a global subscriber.
    /// A global subscriber receives global notifications.
    /// </summary>
    public interface IGlobalNotificationSubscriber
    {
        /// <summary>
        /// Subscribes this instance to global event notifications.
        /// </summary>
        void Subscribe();

        /// <summary>
        /// Unsubscribes this instance from global event notifications.
        /// </summary>
        void Unsubscribe();
    }
}
