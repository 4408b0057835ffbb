namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    using System.Windows;

    /// <summary>
    /// The message service's blocking message in the names the work areas give its arguments.
    /// </summary>
    public static class MessagingServiceExtensions
    {
        /// <summary>
        /// A blocking message over the parent frame, its image as the title icon.
        /// </summary>
        public static MessageBoxResult ShowMessageBlockingAll(this IMessagingService service, IViewFrame parent, string content, string caption, object image, MessageBoxButton buttonType, MessageBoxImage icon, MessageBoxResult defaultResult)
        {
            return service.ShowMessageBlockingAll(parent, content, caption, image, buttonType, icon, defaultResult);
        }
    }
}
