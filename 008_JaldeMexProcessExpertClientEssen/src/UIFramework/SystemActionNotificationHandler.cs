/*
 * Closes the client when a system action notification asks to hide it. Subscribe registers for
 * these notifications. Notify ignores every other command, and for hide-client it shows the
 * optional details message and then shuts the application down on the UI thread.
 */
namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;

    using JaldeMex.ProcessExpert.Branding;
    using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;
    using JaldeMex.ProcessExpert.ServiceCommunication;

    /// <summary>
    /// System Action Notification Handler
    /// </summary>
    [GlobalNotificationSubscriber]
    public class SystemActionNotificationHandler : IGlobalNotificationSubscriber, INotifiable
    {
        /// <summary>
        /// Subscribes this instance.
        /// </summary>
        public void Subscribe()
        {
            // Registration is filtered to system action notifications only.
            ClientContext.Instance.Host.CommunicationObject.NotificationPublisher.Subscribe<SystemActionNotification>(this);
        }

        /// <summary>
        /// Unsubscribes this instance.
        /// </summary>
        public void Unsubscribe()
        {
            ClientContext.Instance.Host.CommunicationObject.NotificationPublisher.Unsubscribe(this);
        }

        /// <summary>
        /// Notifies the specified notification.
        /// </summary>
        /// <param name="message">The System Action notification.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Not required at this point.")]
        public void Notify(NotificationItemBase message)
        {
            var systemActionNotification = message as SystemActionNotification;

            // Notify takes the base notification type, so other notification types and any command
            // other than HideClient return here.
            if (systemActionNotification == null || systemActionNotification.Command != SystemAction.HideClient)
            {
                return;
            }

            // InvokeAsync queues the work on the UI thread and lets Notify return at once, without
            // waiting for the message or the shutdown.
            Application.Current.Dispatcher.InvokeAsync(() =>
            {
                if (!string.IsNullOrWhiteSpace(systemActionNotification.Details))
                {
                    ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(null, systemActionNotification.Details, BrandingResourceMapper.ProductName, "StruxureWareLogo16", MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK, null, null, false);
                }

                // Shutdown runs only after the blocking message call returns, and ends the
                // application with exit code 0.
                Application.Current.Shutdown(0);
            });
        }
    }
}
