/*
 * Registered as a global notification subscriber, this class listens for
 * SystemDeletionNotification through the host's notification publisher. When such a notification
 * arrives, it collects the open frames of the deleted system's namespace and shows one message on
 * the UI thread listing them. It then queues each frame to close. Subscribe and Unsubscribe are
 * called by the subscription manager at startup and shutdown.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;
using JaldeMex.ProcessExpert.ServiceCommunication;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    using Application = System.Windows.Application;

    [GlobalNotificationSubscriber]
    public class SystemDeletionNotificationHandler : IGlobalNotificationSubscriber, INotifiable
    {
        public void Subscribe()
        {
            ClientContext.Instance.Host.CommunicationObject.NotificationPublisher
                .Subscribe<SystemDeletionNotification>(this);
        }

        public void Unsubscribe()
        {
            ClientContext.Instance.Host.CommunicationObject.NotificationPublisher.Unsubscribe(this);
        }

        public void Notify(NotificationItemBase message)
        {
            // Messages of any other type are ignored.
            var notification = message as SystemDeletionNotification;

            if (null != notification)
            {
                var frames = ClientContext.Instance.Host.UiManager.GetFramesBySystem(notification.SystemNamespace).ToList();
                // Nothing is shown or closed when no open frame belongs to the deleted system.
                if (frames.Count > 0)
                {
                    // Each frame adds one line of the form "InternalName[ ViewTitle ]" to the
                    // list. For example, two frames produce two lines.
                    string frameList =
                        frames.Aggregate(string.Empty,
                            (text, frame) => text + string.Format(CultureInfo.CurrentCulture, "{0}[ {1} ] \n", frame.InternalName, frame.ViewTitle));

                    string msg = string.Format(
                        CultureInfo.CurrentUICulture, TextResources.MsgSystemDeletionNotificationWithParameters, notification.SystemName,
                        frameList);

                    // Invoke waits until the message call on the UI thread returns, so the closes
                    // below are queued only after that.
                    Application.Current.Dispatcher.Invoke(
                        () =>
                        {
                            ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(
                                null,
                                msg,
                                "Notification",
                                null,
                                MessageBoxButton.OK,
                                MessageBoxImage.Asterisk,
                                MessageBoxResult.OK,
                                null,
                                null,
                                false,
                                double.NaN,
                                double.NaN,
                                false);
                        });

                    frames.ForEach(
                        (t) =>
                    {
                        // Each close is queued separately on the UI thread and is not awaited, so
                        // Notify returns before the frames close.
                        Application.Current.Dispatcher.BeginInvoke(
                            new Action(
                                () =>
                                {
                                    t.Close();
                                }));
                    });
                }

            }
        }
    }
}
