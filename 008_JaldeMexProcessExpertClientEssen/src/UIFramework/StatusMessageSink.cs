namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// OnUpdateStatusMessage handler declaration.
    /// </summary>
    /// <param name="message">argument.</param>
    public delegate void UpdateStatusMessageHandler(string message);
    
    /// <summary>
    /// Relays status messages to their subscribers.
    /// </summary>
    public static class StatusMessageSink
    {
        /// <summary>
        /// Occurs when [on update status message].
        /// </summary>
        public static event UpdateStatusMessageHandler UpdateStatusMessage;

        /// <summary>
        /// call back to update the Status message
        /// </summary>
        /// <param name="message">message.</param>
        public static void OnUpdateStatusMessage(string message)
        {
            // Local copy guards against an unsubscribe between the check and the call. Handlers
            // run synchronously on the caller's thread.
            UpdateStatusMessageHandler handler = UpdateStatusMessage;

            if (handler != null)
            {
                handler(message);
            }
        }

        /// <summary>
        /// write message to Update status.
        /// </summary>
        /// <param name="message">Message.</param>
        public static void Write(string message)
        {
            // Alias of OnUpdateStatusMessage; a null message is passed through unchanged.
            OnUpdateStatusMessage(message);
        }
    }
}
