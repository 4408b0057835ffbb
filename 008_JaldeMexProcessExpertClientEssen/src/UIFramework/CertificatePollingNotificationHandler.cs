/*
 * Listens for certificate polling notifications and shows their header and details in a blocking
 * warning box. Subscribe and Unsubscribe register this instance with the host's notification
 * publisher. Notify ignores other message types, rewrites the header when the server runs on a
 * different machine, and shows the box on the UI thread.
 */
namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    using System;
    using System.Globalization;
    using System.Windows;
    using CommonResources.Resources;
    using ClientEssentials;
    using FoundationEssentials.ClientNotification;
    using ServiceCommunication;

    [GlobalNotificationSubscriber]
    /// <summary>
    /// This handler class manages a GlobalNotification of type <see cref="CertificatePollingNotification"/>.
    /// </summary>
    public class CertificatePollingNotificationHandler : IGlobalNotificationSubscriber, INotifiable
    {
        /// <summary>
        /// Subscribes to the certificate polling notification.
        /// </summary>
        public void Subscribe()
        {
            ClientContext.Instance.Host.CommunicationObject.NotificationPublisher.Subscribe<CertificatePollingNotification>(this);
        }

        /// <summary>
        /// Unsubscribes the CertificatePollingNotificationHandler  from the publisher
        /// </summary>
        public void Unsubscribe()
        {
            ClientContext.Instance.Host.CommunicationObject.NotificationPublisher.Unsubscribe(this);
        }

        /// <summary>
        /// Handles the notification.
        /// </summary>
        public void Notify(NotificationItemBase message)
        {
            var notificationItem = message as CertificatePollingNotification;
            if (notificationItem == null)
            {
                return;
            }

            string headerMessage = notificationItem.Header;
            // string.Equals is ordinal and case-sensitive, so a server name that differs from the
            // local machine name only in letter case is treated as remote.
            if (!ClientContext.Instance.ServerMachineName.Equals(Environment.MachineName))
            {
                // Formats the remote-server wording with the server's machine name and swaps it in
                // for the local server wording. A header without that wording is left unchanged.
                string customizedHeaderStart = string.Format(CultureInfo.InvariantCulture, TextResources.RemoteServerEntityCertificate, ClientContext.Instance.ServerMachineName);
                headerMessage = headerMessage.Replace(TextResources.ServerEntityCertificate, customizedHeaderStart);
            }

            // Dispatcher.Invoke is synchronous, so Notify returns only after the user closes the
            // box. The button result is discarded.
            Application.Current.Dispatcher.Invoke<MessageBoxResult>(() => ClientContext.Instance.Host.MessageService.ShowDetailedMessageBlockingAll(
                null,
                headerMessage,
                notificationItem.Details,
                TextResources.CertificateManagement,
                "StruxureWareGreenLogo16",
                MessageBoxButton.OK,
                MessageBoxImage.Warning,
                MessageBoxResult.OK));
        }
    }
}
