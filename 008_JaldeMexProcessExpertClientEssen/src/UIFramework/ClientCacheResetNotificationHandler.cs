/*
 * Reacts to cache reset notifications that report all sessions terminated. It informs the user,
 * closes frames that are in an editing session or belong to a removed system, and reloads the
 * rest. Subscribe and Unsubscribe register with the host's notification publisher, and Notify
 * ignores every other message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using JaldeMex.ProcessExpert.ClientEssentials;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;
using JaldeMex.ProcessExpert.ServiceCommunication;
using JaldeMex.ProcessExpert.Utilities.WPF;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    using Application = System.Windows.Application;

    [GlobalNotificationSubscriber]
    /// <summary>
    /// This handler class manages a GlobalNotification of type <see cref="CacheResetNotification"/>.
    /// </summary>
    public class ClientCacheResetNotificationHandler : IGlobalNotificationSubscriber, INotifiable
    {
        public void Subscribe()
        {
            ClientContext.Instance.Host.CommunicationObject.NotificationPublisher.Subscribe<CacheResetNotification>(this);
        }

        public void Unsubscribe()
        {
            ClientContext.Instance.Host.CommunicationObject.NotificationPublisher.Unsubscribe(this);
        }

        public void Notify(NotificationItemBase message)
        {
            var notificationItem = message as CacheResetNotification;
            // Only a CacheResetNotification with AllSessionsTerminated set triggers anything. Any
            // other message is dropped silently.
            if (notificationItem != null && notificationItem.AllSessionsTerminated)
            {
                // This call is synchronous, so frames are gathered only after the user dismisses
                // the information box.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll((IViewFrame)null, TextResources.MsgEditingSessionTermination, TextResources.SessionTimeout, "StruxureWareLogo16", MessageBoxButton.OK, MessageBoxImage.Information);
                });
                List<IViewFrame> frames = FramesManager.GetAllFrames();
                var deletedSystems = notificationItem.RemovedSystems.ToList();
                // A frame is closed if its editing session id is not empty or its System matches a
                // removed system ordinally. For example, with removed systems "A" and "B", a frame
                // on "a" with no session is kept and reloaded.
                var tobeClosed =
                    frames.Where(
                        f => (f.DomainObjectService.EditingSessionId != Guid.Empty || deletedSystems.Any(s => string.CompareOrdinal(s, f.System) == 0))).ToList();

                // BeginInvoke queues the work, so Notify returns before any frame is closed or
                // reloaded. The busy cursor covers the whole batch.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    PresentationHelper.ExecuteActionWithMouseBusy(() =>
                    {
                        ClientContext.Instance.Host.MessageService.CloseAllActiveModalDialogs();

                        // close frames after modal dialogs are closed first
                        foreach (var frame in tobeClosed)
                        {
                            frame.Close(true);
                        }
                        
                        // Re-filters the earlier snapshot by IsClosed so that frames just closed
                        // are not reloaded.
                        foreach (IViewFrame frame in frames.Where(item => !item.IsClosed))
                        {
                            frame.Reload();
                        }
                    }
                    );
                }));
            }
        }
    }
}
