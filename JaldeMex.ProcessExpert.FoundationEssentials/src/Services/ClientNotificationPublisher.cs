using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Notification;
using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;

namespace JaldeMex.ProcessExpert.FoundationEssentials.Services
{
    /// <summary>
    /// Sends notifications to the connected clients: to all of them when the notification is
    /// meant for all (or is not a NotificationItemBase), else to the client it came from.
    /// </summary>
    public class ClientNotificationPublisher
    {
        private const string Packed = "urn:pe:notification:";

        private readonly SessionManager sessions;

        public ClientNotificationPublisher(SessionManager sessions)
        {
            this.sessions = sessions;
        }

        /// <summary>
        /// The notification (or a <see cref="PackedResult"/>'s result) as the text of its data contract
        /// (with the known types of the loaded assemblies and the <see cref="TypeNameResolver"/>), so
        /// that it crosses a callback that knows no types; a notification that can't be written fails
        /// here, before anything is sent.
        /// </summary>
        public static string Pack(object notification)
        {
            var text = new StringWriter(CultureInfo.InvariantCulture);
            using (XmlWriter writer = XmlWriter.Create(text))
            {
                Serializer().WriteObject(writer, notification);
            }

            return Packed + text;
        }

        /// <summary>The notification a callback brought: unpacked when packed, else as it came.</summary>
        public static object Unpack(object received)
        {
            var text = received as string;
            if (text == null || !text.StartsWith(Packed, StringComparison.Ordinal))
            {
                return received;
            }

            using (XmlReader reader = XmlReader.Create(new StringReader(text.Substring(Packed.Length))))
            {
                return Serializer().ReadObject(reader);
            }
        }

        private static Tuple<object, DataContractSerializer> serializer;

        /// <summary>The serializer of the known types, made again only when they change (it reads them once).</summary>
        private static DataContractSerializer Serializer()
        {
            var types = KnownTypesProvider.GetKnownTypes(null);
            var current = serializer;
            if (current == null || current.Item1 != types)
            {
                serializer = current = Tuple.Create<object, DataContractSerializer>(types, new DataContractSerializer(typeof(object), types.Concat(new[] { typeof(MemoryStream) }), int.MaxValue, false, false, null, new TypeNameResolver()));
            }

            return current.Item2;
        }

        /// <summary>
        /// Sends what a commit wrote: the changes themselves (the clients' object stores apply
        /// them), then an <see cref="EntityChangeItem"/> per change, to every client: a modified
        /// entity's each member change, an added or deleted entity's whole change; and a
        /// <see cref="LongEditionChangeSummary"/> when the commit ended an editing session.
        /// </summary>
        public void PushCommittedChanges(Guid originClient, CommittedChanges changes, bool editionEnd)
        {
            this.PushNotification(originClient, changes);
            foreach (DataChange change in changes.Changes.SelectMany(c => c is EntityChange && ((EntityChange)c).State == EntityState.Modified ? ((EntityChange)c).PropertyChanges : new[] { c }))
            {
                this.PushNotification(originClient, new EntityChangeItem { Change = change, IsToAll = true, OriginClient = originClient });
            }

            if (editionEnd)
            {
                this.PushNotification(originClient, new LongEditionChangeSummary { IsToAll = true, OriginClient = originClient });
            }
        }

        public void PushNotification(Guid originClient, object notification)
        {
            var item = notification as NotificationItemBase;
            bool toAll = item == null || item.IsToAll || originClient == Guid.Empty;
            var receivers = this.sessions.ActiveSessions.OfType<ClientSession>().Where(s => s.Callback != null && (toAll || s.SessionId == originClient)).ToList();
            if (receivers.Count == 0)
            {
                return;
            }

            string packed;
            try
            {
                packed = Pack(notification);
            }
            catch (SerializationException ex)
            {
                ServiceHub.Instance.Logger.Error(ex, "The notification {0} can't be sent", notification.GetType().Name);
                return;
            }

            foreach (ClientSession session in receivers)
            {
                try
                {
                    session.Callback(originClient, packed);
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
