namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// Handles an update of the status message.
    /// </summary>
    /// <param name="message">The new status message.</param>
    public delegate void UpdateStatusMessageHandler(string message);
}
