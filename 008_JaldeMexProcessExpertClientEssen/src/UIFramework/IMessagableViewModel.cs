namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// This interface for dialogue view model, to show lock sign
    /// </summary>
    public interface IMessagableViewModel
    {
        /// <summary>
        /// content when view is in lock state
        /// can be xml UIElement of Control or string message 
        /// if string, it will show in TextAreaControl
        /// </summary>
        object LockedContent { get; set; }
    }
}
