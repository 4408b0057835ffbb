/*
 * Turns license polling notifications from the notification publisher into message boxes on the UI
 * thread. Subscribe registers this handler for license polling notifications only, and Unsubscribe
 * removes it. Notify then picks a detailed or a header-only dialog from the notification's type.
 * Every dialog uses the license management title, the same icon key and a single OK button, and
 * differs only in its image and in whether the details text is shown.
 */
namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;

    using JaldeMex.ProcessExpert.CommonResources.Resources;
    using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;
    using JaldeMex.ProcessExpert.FoundationEssentials.Enumerators;
    using JaldeMex.ProcessExpert.ServiceCommunication;

    using Application = System.Windows.Application;

    /// <summary>
    /// Client License Polling Notification
    /// </summary>
    [GlobalNotificationSubscriber]
    public class LicensePollingNotificationHandler : IGlobalNotificationSubscriber, INotifiable
    {
        /// <summary>
        /// Subscribes this instance.
        /// </summary>
        public void Subscribe()
        {
            // Registration is filtered by notification type, so Notify normally receives only
            // license polling notifications from this subscription.
            ClientContext.Instance.Host.CommunicationObject.NotificationPublisher.Subscribe<LicensePollingNotification>(this);
        }

        /// <summary>
        /// Unsubscribes this instance.
        /// </summary>
        public void Unsubscribe()
        {
            // Removes every subscription held by this instance, so no further notifications reach
            // Notify.
            ClientContext.Instance.Host.CommunicationObject.NotificationPublisher.Unsubscribe(this);
        }

        /// <summary>
        /// Notifies the specified notification item base.
        /// </summary>
        /// <param name="message">The notification item base.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Not required at this point.")]
        public void Notify(NotificationItemBase message)
        {
            // Notify takes the base notification type, so anything else is ignored here instead of
            // causing an error.
            var licenePollingNotification = message as LicensePollingNotification;
            if (licenePollingNotification == null)
            {
                return;
            }

            // The notification type decides between a detailed dialog and a header-only dialog,
            // and which image the dialog shows.
            switch (licenePollingNotification.NotificationType)
            {
                case LicensePollingNotificationType.ShowDetails:
                    // Dispatcher.Invoke runs the dialog on the UI thread and makes the notifying
                    // thread wait until the call returns; this case shows the header and details
                    // with the Hand image.
                    Application.Current.Dispatcher.Invoke(() => ClientContext.Instance.Host.MessageService.ShowDetailedMessageBlockingAll(
                        null,
                        licenePollingNotification.Header,
                        licenePollingNotification.Details,
                        TextResources.LicenseManagement,
                        "StruxureWareGreenLogo16",
                        MessageBoxButton.OK,
                        MessageBoxImage.Hand,
                        MessageBoxResult.OK,
                        true));
                    break;
                case LicensePollingNotificationType.ShowNonDetails:
                    // This case shows only the header, with the Asterisk image; the details text
                    // is not passed on.
                    Application.Current.Dispatcher.Invoke(() => ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(
                        null,
                        licenePollingNotification.Header,
                        TextResources.LicenseManagement,
                        "StruxureWareGreenLogo16",
                        MessageBoxButton.OK,
                        MessageBoxImage.Asterisk,
                        MessageBoxResult.OK,
                        null,
                        null,
                        false));
                    break;
                // This label matches only the enum's zero value, which must differ from both cases
                // above for the switch to compile; any other unlisted value shows nothing at all.
                case default(LicensePollingNotificationType):
                    Application.Current.Dispatcher.Invoke(() => ClientContext.Instance.Host.MessageService.ShowDetailedMessageBlockingAll(
                        null,
                        licenePollingNotification.Header,
                        licenePollingNotification.Details,
                        TextResources.LicenseManagement,
                        "StruxureWareGreenLogo16",
                        MessageBoxButton.OK,
                        MessageBoxImage.Exclamation,
                        MessageBoxResult.OK,
                        false));
                    break;
            }
        }
    }
}
