// The client's side of the server's notifications: who listens to which notification type.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;
using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;

namespace JaldeMex.ProcessExpert.ServiceCommunication
{
    /// <summary>
    /// Receives the notifications it subscribed to.
    /// </summary>
    public interface INotifiable
    {
        void Notify(NotificationItemBase message);
    }

    /// <summary>
    /// Hands each notification to the subscribers of its type (or of a base type), on the
    /// dispatcher it was created with when there is one.
    /// </summary>
    public class NotificationPublisher
    {
        private readonly object sync = new object();
        private readonly Dictionary<Type, List<INotifiable>> subscribers = new Dictionary<Type, List<INotifiable>>();
        private readonly Dispatcher dispatcher;

        public NotificationPublisher(Dispatcher dispatcher)
        {
            this.dispatcher = dispatcher;
        }

        public void Subscribe<T>(INotifiable subscriber) where T : NotificationItemBase
        {
            lock (this.sync)
            {
                List<INotifiable> list;
                if (!this.subscribers.TryGetValue(typeof(T), out list))
                {
                    this.subscribers[typeof(T)] = list = new List<INotifiable>();
                }
                if (!list.Contains(subscriber))
                {
                    list.Add(subscriber);
                }
            }
        }

        /// <summary>
        /// Removes the subscriber from every notification type.
        /// </summary>
        public void Unsubscribe(INotifiable subscriber)
        {
            lock (this.sync)
            {
                foreach (var list in this.subscribers.Values)
                {
                    list.Remove(subscriber);
                }
            }
        }

        /// <summary>
        /// The subscribers of the notification's type and of its base types.
        /// </summary>
        public IList<INotifiable> SubscribersOf(NotificationItemBase message)
        {
            lock (this.sync)
            {
                return this.subscribers.Where(s => s.Key.IsInstanceOfType(message)).SelectMany(s => s.Value).Distinct().ToList();
            }
        }

        public void Publish(NotificationItemBase message)
        {
            if (message == null)
            {
                return;
            }
            Action deliver = () =>
            {
                foreach (var subscriber in this.SubscribersOf(message))
                {
                    subscriber.Notify(message);
                }
            };
            if (this.dispatcher == null || this.dispatcher.CheckAccess())
            {
                deliver();
            }
            else
            {
                this.dispatcher.BeginInvoke(deliver);
            }
        }
    }
}
