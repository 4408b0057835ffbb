using System;
using System.Linq;
using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;

namespace JaldeMex.ProcessExpert.FoundationEssentials.Services
{
    /// <summary>
    /// Sends notifications to the connected clients: to all of them when the notification is
    /// meant for all (or is not a NotificationItemBase), else to the client it came from.
    /// </summary>
    public class ClientNotificationPublisher
    {
        private readonly SessionManager sessions;

        public ClientNotificationPublisher(SessionManager sessions)
        {
            this.sessions = sessions;
        }

        public void PushNotification(Guid originClient, object notification)
        {
            var item = notification as NotificationItemBase;
            bool toAll = item == null || item.IsToAll || originClient == Guid.Empty;
            foreach (ClientSession session in this.sessions.ActiveSessions.OfType<ClientSession>())
            {
                if (session.Callback == null || (!toAll && session.SessionId != originClient))
                {
                    continue;
                }

                try
                {
                    session.Callback(originClient, notification);
                }
                catch (Exception ex)
                {
                    session.IsClientConnected = false;
                    ServiceHub.Instance.Logger.Warn(ex, "Client {0} could not be notified; its session is closed", session.ClientHostName);
                }
            }
        }
    }
}
