/*
 * Delivers published messages to static methods that carry SubscribeAttribute, found by reflection
 * over the loaded assemblies. Publish first asks GetSubscribers for a snapshot of the subscriber
 * list. Under a lock, GetSubscribers scans every assembly loaded since its last call, appends the
 * matching methods and returns a copy, so assemblies loaded later are picked up on the next
 * publish. Publish then tests each entry against the runtime types of source and message. It
 * invokes the matches synchronously, in scan order, on the caller's thread.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace JaldeMex.ProcessExpert.FoundationEssentials.Messaging
{
    /// <summary>A domain event published on the server's message bus.</summary>
    public interface IMessage
    {
    }

    /// <summary>
    /// Marks a static method (source, message) that handles the messages of type Message published
    /// by a source of type Source (any source when Source is not given).
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class SubscribeAttribute : Attribute
    {
        public Type Source { get; set; }

        public Type Message { get; set; }
    }

    /// <summary>
    /// Delivers each published message, in the publisher's transaction, to the subscribers found
    /// in the loaded assemblies.
    /// </summary>
    public class MessageBus
    {
        private readonly object gate = new object();
        /// <summary>
        /// Each assembly is scanned only once: HashSet.Add returns true only the first time, so it
        /// doubles as the filter.
        /// </summary>
        private readonly HashSet<Assembly> scanned = new HashSet<Assembly>();
        private readonly List<Tuple<SubscribeAttribute, MethodInfo>> subscribers = new List<Tuple<SubscribeAttribute, MethodInfo>>();

        public void Publish<TSource, TMessage>(TSource source, TMessage message)
        {
            foreach (var subscriber in this.GetSubscribers())
            {
                SubscribeAttribute subscription = subscriber.Item1;
                ParameterInfo[] parameters = subscriber.Item2.GetParameters();
                // An attribute without Source or Message falls back to the method's own parameter
                // types.
                Type sourceType = subscription.Source ?? parameters[0].ParameterType;
                Type messageType = subscription.Message ?? parameters[1].ParameterType;
                // A null message never matches. A null source passes the source test but then
                // needs a first parameter of type object, so a (Project, Renamed) subscriber is
                // not called when the source is null.
                if (messageType.IsInstanceOfType(message) && (source == null || sourceType.IsInstanceOfType(source))
                    && parameters[0].ParameterType.IsAssignableFrom(source == null ? typeof(object) : source.GetType()))
                {
                    try
                    {
                        // The method is static, so the target is null; source and message are
                        // passed as its two parameters.
                        subscriber.Item2.Invoke(null, new object[] { source, message });
                    }
                    catch (TargetInvocationException ex)
                    {
                        // Rethrows the subscriber's own exception, keeping its stack trace,
                        // instead of the reflection wrapper; the first throw stops delivery to the
                        // remaining subscribers.
                        System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                    }
                }
            }
        }

        private List<Tuple<SubscribeAttribute, MethodInfo>> GetSubscribers()
        {
            lock (this.gate)
            {
                // Dynamic assemblies are skipped; the Add in the filter records every other
                // assembly before it is scanned.
                foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic && this.scanned.Add(a)))
                {
                    Type[] types;
                    try
                    {
                        types = assembly.GetTypes();
                    }
                    catch (ReflectionTypeLoadException ex)
                    {
                        // When some types fail to load, the ones that did load are still scanned.
                        types = ex.Types.Where(t => t != null).ToArray();
                    }

                    foreach (MethodInfo method in types.SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)))
                    {
                        try
                        {
                            // Only two-parameter methods can be invoked with (source, message).
                            if (method.GetParameters().Length != 2)
                            {
                                continue;
                            }

                            // AllowMultiple lets one method subscribe several times; each
                            // attribute becomes its own entry, so a message matching two of them
                            // is delivered twice.
                            foreach (SubscribeAttribute subscription in method.GetCustomAttributes<SubscribeAttribute>())
                            {
                                this.subscribers.Add(Tuple.Create(subscription, method));
                            }
                        }
                        catch (Exception ex) when (ex is FileNotFoundException || ex is TypeLoadException)
                        {
                            // A method on types this process can't load (client-only ones) subscribes to nothing here.
                        }
                    }
                }

                // A copy, so Publish can iterate outside the lock while another thread appends.
                return this.subscribers.ToList();
            }
        }
    }
}
