/*
 * Listens for DeploymentPollingNotification messages from the host's notification publisher and
 * shows each one as a blocking message box. A notification completed with warnings gets a warning
 * icon; any other gets an error icon. Subscribe must be called before any notifications arrive,
 * and Unsubscribe detaches this instance.
 */
namespace JaldeMex.ProcessExpert.TopologyWorkArea.NotificationHandler
{
    #region using directives
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using System;
    using System.Windows;
    using System.Globalization;
	using CommonResources = JaldeMex.ProcessExpert.CommonResources.Resources;
    using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;
    using JaldeMex.ProcessExpert.ServiceCommunication;
	using JaldeMex.ProcessExpert.Topology.Commands;
	using JaldeMex.ProcessExpert.TopologyWorkArea.Resources;
    #endregion

    /// <summary>
    /// Notification handler attribute for communication module deployment.
    /// </summary>
    [GlobalNotificationSubscriber]
    public class DeploymentNotificationHandler : IGlobalNotificationSubscriber, INotifiable
    {
        #region Public Method
        /// <summary>
        /// Subscribe the notification.
        /// </summary>
        public void Subscribe()
        {
            // Only DeploymentPollingNotification is subscribed, but Notify still checks the type
            // of each message it receives.
            ClientContext.Instance.Host.CommunicationObject.NotificationPublisher.Subscribe<DeploymentPollingNotification>(this);
        }

        /// <summary>
        /// Unsubscribe the notification.
        /// </summary>
        public void Unsubscribe()
        {
            // Detaches this instance from the publisher, so no further notifications reach Notify.
            ClientContext.Instance.Host.CommunicationObject.NotificationPublisher.Unsubscribe(this);
         }

        /// <summary>
        /// Notify message.
        /// </summary>
        /// <param name="message">Notification message.</param>
        public void Notify(NotificationItemBase message)
        {
            var deploymentNotification = message as DeploymentPollingNotification;
            // Notifications of any other type are ignored.
            if (null != deploymentNotification)
            {
                // Any notification not flagged CompletedWithWarnings is treated as a failure.
                if (deploymentNotification.CompletedWithWarnings)
                {
                    ShowErrorOrWarningMessage(deploymentNotification, MessageBoxImage.Warning, CommonResources.TextResources.ActionCompleted);
                }
                else
                {
                    // Show an error where "$0 was not successful" message is provided
                    ShowErrorOrWarningMessage(deploymentNotification, MessageBoxImage.Hand, CommonResources.TextResources.ActionNotSucessful);
                }
            }
        }
        #endregion

        #region Private Method
        private static void ShowErrorOrWarningMessage(DeploymentPollingNotification deploymentNotification, MessageBoxImage messageType, string action)
        {
            // The caption is the notification header followed by the deploy label or the redeploy
            // label, chosen by IsDeployment.
            string caption = string.Format(CultureInfo.CurrentCulture, "{0}: {1}", deploymentNotification.Header, deploymentNotification.IsDeployment ? TopologyTextResources.DeployBuiltProject : TopologyTextResources.ReDeployLastProject);

            // WPF dialogs must be created on the UI thread, so the call is marshalled through the
            // Dispatcher; Invoke blocks the calling thread until the box closes. The action text
            // is a format string whose placeholder receives the same deploy or redeploy label as
            // the caption.
            Application.Current.Dispatcher.Invoke(() => ClientContext.Instance.Host.MessageService.ShowDetailedMessageBlockingAll(null, string.Format(CultureInfo.CurrentCulture, action, deploymentNotification.IsDeployment ? TopologyTextResources.DeployBuiltProject : TopologyTextResources.ReDeployLastProject), deploymentNotification.Details, caption, "IxController", MessageBoxButton.OK, messageType, MessageBoxResult.OK, true));
        }
        #endregion

    }
}
