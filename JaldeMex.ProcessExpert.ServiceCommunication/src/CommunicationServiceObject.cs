/*
 * Gives the client typed access to the server's WCF services. GetService wraps a cached channel
 * for each contract, system and editing session in a TranslatingProxy, which reopens the channel
 * when it is no longer open. The proxy turns transport failures into
 * CommunicationProcessingException and passes every answer through the ObjectStore.
 * InitializeProxyFactory must run first, because it sets the base address that every channel is
 * built from; until then GetService throws. CallerHeaders stamps each outgoing message with the
 * session's identity and the current InvocationContext. The duplex command channel brings server
 * callbacks into Notify and GetFeedback, and pendingFeedback pairs each feedback request with the
 * reply later posted through PostFeedbackReply.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.Threading.Tasks;
using System.Windows.Threading;
using JaldeMex.ProcessExpert.CommunicationContracts.ServiceContract;
using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.FoundationUtils.Configuration;
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;

namespace JaldeMex.ProcessExpert.ServiceCommunication
{
    /// <summary>
    /// The client's link to the server: channels to its services, the session, the notifications.
    /// </summary>
    public partial interface ICommunicationService
    {
        CommunicationSession Session { get; }

        /// <summary>The server objects this client received, by identity.</summary>
        ObjectStore ObjectStore { get; }

        NotificationPublisher NotificationPublisher { get; }

        CommunicationState State { get; }

        /// <summary>
        /// Returns a proxy whose calls go to the channel cached for T, system and editing session,
        /// so every caller with the same three values shares one channel.
        /// </summary>
        T GetService<T>(string system, string domain, Guid editingSessionId) where T : class;

        /// <summary>
        /// Must run before GetService; it also closes every channel opened so far, so later calls
        /// reach the new address.
        /// </summary>
        void InitializeProxyFactory(string serverUrl, TimeSpan heartbeat);

        /// <summary>
        /// Probes the given address on its own factory, without touching the cached channels or the
        /// stored server address.
        /// </summary>
        bool IsServerReachable(string serverUrl);

        bool IsServerReady();

        void InitializeNotification();

        void PostFeedbackReply(FeedbackReply reply);

        IDisposable CreateInvocationContextScope(object proxy);

        void SendLocalNotification(NotificationItemBase notification, string system);

        void Shutdown();
    }

    /// <summary>
    /// Talks to the server over WCF net.tcp. The server's address is the one given to
    /// <see cref="InitializeProxyFactory"/> (a host name or a net.tcp URI), its port the "hosting"
    /// section's servicePort unless the URI names one. The server hosts IHostingService at that
    /// port and ICommandService at the next (Mono's net.tcp can't share a port between hosts),
    /// IEditingSessionService at the third after it and IObjectStoreService at the fourth; any
    /// other contract Xyz at the port the "hosting" section's XyzPort gives (default: the
    /// second). Each call carries the headers the server reads its caller from
    /// (SessionID, ClientID, MachineName, CallerName, System, InvocationID, CallerID); the
    /// command service is duplex: its callbacks (notifications, feedback requests) reach
    /// <see cref="NotificationPublisher"/>.
    /// </summary>
    public partial class CommunicationServiceObject : ICommunicationService, ICommandServiceCallback
    {
        /// <summary>
        /// How long GetFeedback blocks the server's callback thread for a reply before answering
        /// the server with an empty reply.
        /// </summary>
        private static readonly TimeSpan FeedbackTimeout = TimeSpan.FromMinutes(10);
        private readonly IConfiguration configuration;
        /// <summary>
        /// Open channels keyed by Key(contract, system, editing session); Channel reuses an entry
        /// only while its state is Opened.
        /// </summary>
        private readonly ConcurrentDictionary<string, object> channels = new ConcurrentDictionary<string, object>();
        /// <summary>
        /// Feedback requests still waiting for a reply, by RequestId: GetFeedback adds them, and
        /// PostFeedbackReply or the timeout removes them.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, TaskCompletionSource<FeedbackReply>> pendingFeedback = new ConcurrentDictionary<Guid, TaskCompletionSource<FeedbackReply>>();
        /// <summary>
        /// Base address built by ToAddress; it stays null until InitializeProxyFactory runs, and
        /// GetService refuses to work while it is null.
        /// </summary>
        private Uri serverAddress;

        /// <summary>
        /// Reads the hosting settings (servicePort, serviceAddress, per-contract ports) through a
        /// new ReadOnlyConfiguration.
        /// </summary>
        public CommunicationServiceObject(Dispatcher dispatcher) : this(dispatcher, new ReadOnlyConfiguration())
        {
        }

        public CommunicationServiceObject(Dispatcher dispatcher, IConfiguration configuration)
        {
            this.configuration = configuration;
            this.NotificationPublisher = new NotificationPublisher(dispatcher);
            this.Session = new CommunicationSession(this);
            // The object store reaches the server through an ordinary IObjectStoreService proxy
            // for the system and editing session it asks for, so it shares the channel cache and
            // error translation of every other service.
            this.ObjectStore = new ObjectStore { Service = (system, editingSessionId) => this.GetService<IObjectStoreService>(system, null, editingSessionId) };
            // Created until InitializeProxyFactory, Opened after it, Closed after Shutdown.
            this.State = CommunicationState.Created;
        }

        public CommunicationSession Session { get; private set; }

        public ObjectStore ObjectStore { get; private set; }

        public NotificationPublisher NotificationPublisher { get; private set; }

        public CommunicationState State { get; private set; }

        public TimeSpan Heartbeat { get; private set; }

        public void InitializeProxyFactory(string serverUrl, TimeSpan heartbeat)
        {
            this.serverAddress = this.ToAddress(serverUrl);
            this.Heartbeat = heartbeat;
            // Channels opened for an earlier address would keep talking to the old server, so all
            // are closed before the state becomes Opened.
            this.CloseChannels();
            this.State = CommunicationState.Opened;
        }

        /// <summary>
        /// Whether the server at <paramref name="serverUrl"/> answers on its hosting service.
        /// </summary>
        public bool IsServerReachable(string serverUrl)
        {
            var address = this.ToAddress(serverUrl);
            var factory = new ChannelFactory<IHostingService>(Binding(typeof(IHostingService)), new EndpointAddress(this.AddressOf(address, typeof(IHostingService))));
            try
            {
                // A five-second open timeout makes an unreachable host fail fast instead of
                // waiting out the binding's own timeout.
                factory.Endpoint.Binding.OpenTimeout = TimeSpan.FromSeconds(5);
                var channel = factory.CreateChannel();
                // Any successful round trip counts as reachable; the answer itself is ignored and
                // the channel is then closed.
                channel.GetServerProcess();
                ((IClientChannel)channel).Close();
                return true;
            }
            catch (Exception ex) when (ex is CommunicationException || ex is TimeoutException)
            {
                // Only communication failures and timeouts mean "not reachable"; any other
                // exception propagates to the caller.
                return false;
            }
            finally
            {
                // Abort rather than Close ends the factory at once, whatever state it is in, after
                // success as well as failure.
                factory.Abort();
            }
        }

        /// <summary>
        /// The server is ready once it answers and isn't busy.
        /// </summary>
        public bool IsServerReady()
        {
            // IsServerBusy takes the string by ref, so it needs an initialized variable; the
            // message it fills in is not used here.
            string message = string.Empty;
            try
            {
                // Goes through the translating proxy, so an unreachable server arrives as
                // CommunicationProcessingException (ServiceNotAvailableException is one too) and
                // counts as not ready. GetService throws the same exception before
                // InitializeProxyFactory, while a fault the service sends still propagates.
                return !this.GetService<IHostingService>(null, null, Guid.Empty).IsServerBusy(ref message);
            }
            catch (CommunicationProcessingException)
            {
                return false;
            }
        }

        /// <summary>
        /// Opens the duplex channel of the session's command service, through which the server
        /// calls back.
        /// </summary>
        public void InitializeNotification()
        {
            // Called only for its side effect. ICommandService declares a callback contract this
            // object implements, so Channel builds a duplex factory with this object as the
            // callback instance, and opening it lets the server call Notify and GetFeedback.
            // Errors come out as raw WCF exceptions, since no proxy is involved.
            this.Channel<ICommandService>(null, null, Guid.Empty);
        }

        public T GetService<T>(string system, string domain, Guid editingSessionId) where T : class
        {
            if (this.serverAddress == null)
            {
                throw new CommunicationProcessingException("The communication with the server is not initialized.");
            }

            // The proxy calls the channel lambda on every method call, so a channel that faulted
            // or was dropped is replaced on the next call. The drop action and key let the proxy
            // discard its channel after a transport failure. Each return value goes through
            // ObjectStore.Register for this system and editing session, and the caller gets what
            // Register returns.
            return (T)new TranslatingProxy(typeof(T), () => this.Channel<T>(system, domain, editingSessionId), key => this.Drop(key), Key(typeof(T), system, editingSessionId), answer => this.ObjectStore.Register(answer, editingSessionId, system)).GetTransparentProxy();
        }

        public IDisposable CreateInvocationContextScope(object proxy)
        {
            // CallerHeaders takes the caller name and the invocation and caller IDs from
            // InvocationContext.Current each time it sends a message.
            return new InvocationContext.Scope();
        }

        public void PostFeedbackReply(FeedbackReply reply)
        {
            TaskCompletionSource<FeedbackReply> pending;
            // TryRemove makes a reply count once: a null reply, or a reply for an unknown,
            // timed-out or already answered request, is ignored.
            if (reply != null && this.pendingFeedback.TryRemove(reply.RequestId, out pending))
            {
                // Wakes the GetFeedback call that is blocked waiting on this request.
                pending.TrySetResult(reply);
            }
        }

        /// <summary>
        /// Hands a notification to this client's own subscribers, without the server.
        /// </summary>
        public void SendLocalNotification(NotificationItemBase notification, string system)
        {
            // Stamped with this client's ID as its origin, then published straight to the local
            // subscribers without a round trip to the server.
            notification.OriginClient = this.Session.ClientId;
            this.NotificationPublisher.Publish(notification);
        }

        public void Shutdown()
        {
            this.CloseChannels();
            // Cancelling wakes any GetFeedback still waiting; its wait then throws, so the
            // callback ends with an exception instead of waiting out FeedbackTimeout.
            foreach (var pending in this.pendingFeedback.Values)
            {
                pending.TrySetCanceled();
            }
            this.State = CommunicationState.Closed;
        }

        /// <summary>
        /// The server asks the user something for a running command: the question goes to the
        /// subscribers and the reply posted for it (<see cref="PostFeedbackReply"/>) goes back.
        /// </summary>
        FeedbackReply ICommandServiceCallback.GetFeedback(FeedbackRequest request)
        {
            var pending = new TaskCompletionSource<FeedbackReply>();
            // Registered before publishing, so a reply that a subscriber posts synchronously still
            // finds its entry; the indexer replaces any earlier wait registered under the same
            // RequestId.
            this.pendingFeedback[request.RequestId] = pending;
            this.NotificationPublisher.Publish(request);
            // Blocks this callback thread for up to ten minutes, until PostFeedbackReply completes
            // the task.
            if (!pending.Task.Wait(FeedbackTimeout))
            {
                // On timeout the entry is removed so a late reply is ignored, and the server
                // receives a reply that carries only the RequestId.
                this.pendingFeedback.TryRemove(request.RequestId, out pending);
                return new FeedbackReply { RequestId = request.RequestId };
            }
            return pending.Task.Result;
        }

        /// <summary>
        /// A notification of the server: the changes a commit wrote (a CommittedChanges, an
        /// EntityChangeItem) first reach the copies of the object store, then the items the subscribers.
        /// </summary>
        void ICommandServiceCallback.Notify(Guid originClient, object notification)
        {
            // The server sends the notification packed. After Unpack, the object store applies it
            // first, so subscribers reacting to the item already see updated copies.
            object received = ClientNotificationPublisher.Unpack(notification);
            this.ObjectStore.Apply(received);
            // Objects that are not a NotificationItemBase only update the object store and never
            // reach the subscribers.
            var item = received as NotificationItemBase;
            if (item != null)
            {
                this.NotificationPublisher.Publish(item);
            }
        }

        private static string Key(Type contract, string system, Guid editingSessionId)
        {
            // Example: IObjectStoreService, system "A" and an editing session ID give the
            // contract's full name, "A" and the GUID joined by "|". A null system leaves the
            // middle empty, so null and "" share one channel.
            return contract.FullName + "|" + system + "|" + editingSessionId;
        }

        private static Binding Binding(Type contract)
        {
            // Contracts that carry ServiceConfigurationAttribute get the binding it describes; all
            // others get the helper's default TCP binding.
            var configuration = (ServiceConfigurationAttribute)Attribute.GetCustomAttribute(contract, typeof(ServiceConfigurationAttribute));
            return configuration == null ? WcfBindingHelper.CreateTcpIpBindingWithNoSecurityMaxTimeout() : WcfBindingHelper.GetBinding(configuration);
        }

        private Uri ToAddress(string serverUrl)
        {
            // Falls back to 0 when servicePort is not configured, and that 0 then ends up as the
            // port in the address.
            int port = this.configuration.GetParameterValueInt("hosting", "servicePort", 0);
            Uri uri;
            if (!string.IsNullOrWhiteSpace(serverUrl) && Uri.TryCreate(serverUrl, UriKind.Absolute, out uri) && uri.Scheme == "net.tcp")
            {
                return new UriBuilder(uri) { Port = uri.IsDefaultPort || uri.Port <= 0 ? port : uri.Port, Path = "/" }.Uri;
            }

            string host = string.IsNullOrWhiteSpace(serverUrl) ? this.configuration.GetParameterValue("hosting", "serviceAddress", "localhost") : serverUrl.Trim();
            return new Uri(string.Format(CultureInfo.InvariantCulture, "net.tcp://{0}:{1}/", host, port));
        }

        private Uri AddressOf(Uri baseAddress, Type contract)
        {
            string name = contract.Name.StartsWith("I", StringComparison.Ordinal) ? contract.Name.Substring(1) : contract.Name;
            int port = baseAddress.Port;
            if (contract == typeof(ICommandService))
            {
                port += 1;
            }
            else if (contract == typeof(IEditingSessionService))
            {
                port += 3;
            }
            else if (contract == typeof(IObjectStoreService))
            {
                port += 4;
            }
            else if (contract != typeof(IHostingService))
            {
                // Example: base port 8000 with no FileTransferServicePort setting gives 8002; a
                // configured value replaces the port outright instead of being added as an offset.
                port = this.configuration.GetParameterValueInt("hosting", name + "Port", port + 2);
            }
            return new Uri(new UriBuilder(baseAddress) { Port = port }.Uri, name);
        }

        /// <summary>
        /// The open channel of the contract for this system and editing session, made anew when
        /// the last one failed.
        /// </summary>
        private T Channel<T>(string system, string domain, Guid editingSessionId) where T : class
        {
            string key = Key(typeof(T), system, editingSessionId);
            object existing;
            // Only an Opened channel is reused; a channel in the Created, Faulted or Closed state
            // falls through and is replaced.
            if (this.channels.TryGetValue(key, out existing) && ((ICommunicationObject)existing).State == CommunicationState.Opened)
            {
                return (T)existing;
            }

            // The stale entry is aborted and removed first, so a failed channel is not left behind
            // in the cache.
            this.Drop(key);
            var endpoint = new EndpointAddress(this.AddressOf(this.serverAddress, typeof(T)));
            var callback = (ServiceContractAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(ServiceContractAttribute));
            // The factory is duplex only when the contract's callback contract is one this object
            // implements; every other contract gets a plain factory.
            ChannelFactory<T> factory = callback != null && callback.CallbackContract != null && callback.CallbackContract.IsInstanceOfType(this)
                ? new DuplexChannelFactory<T>(new InstanceContext(this), Binding(typeof(T)), endpoint)
                : new ChannelFactory<T>(Binding(typeof(T)), endpoint);
            // The behavior captures the system and editing session when the channel is made, so
            // every message sent on this channel carries them.
            factory.Endpoint.EndpointBehaviors.Add(new CallerHeaders(this.Session, system, editingSessionId));
            // The channel gets a Faulted handler that asks the session to reconnect, and it is
            // opened explicitly so open failures surface here, inside the proxy's translation,
            // instead of on the first call.
            T channel = factory.CreateChannel();
            ((ICommunicationObject)channel).Faulted += (s, e) => this.Session.Reconnect();
            ((ICommunicationObject)channel).Open();
            this.channels[key] = channel;
            return channel;
        }

        private void Drop(string key)
        {
            object channel;
            // Abort rather than Close: the channel is discarded because it failed, and Abort ends
            // it at once without waiting on the server.
            if (this.channels.TryRemove(key, out channel))
            {
                ((ICommunicationObject)channel).Abort();
            }
        }

        private void CloseChannels()
        {
            // Each channel is removed before it is closed, so no later call reuses a channel that
            // is being shut down.
            foreach (var key in new List<string>(this.channels.Keys))
            {
                object channel;
                if (this.channels.TryRemove(key, out channel))
                {
                    // A Close that fails with a communication error or a timeout falls back to
                    // Abort, so the channel is torn down either way.
                    try
                    {
                        ((ICommunicationObject)channel).Close();
                    }
                    catch (Exception ex) when (ex is CommunicationException || ex is TimeoutException)
                    {
                        ((ICommunicationObject)channel).Abort();
                    }
                }
            }
        }

        /// <summary>
        /// Forwards the calls made on a service to its channel; a failure of the communication
        /// itself (not a fault the service sent) comes out as a
        /// <see cref="CommunicationProcessingException"/> and drops the channel.
        /// </summary>
        private sealed class TranslatingProxy : RealProxy
        {
            /// <summary>
            /// Called on every invocation, so each call gets the currently open channel rather than
            /// one captured when the proxy was made.
            /// </summary>
            private readonly Func<object> channel;
            private readonly Action<string> drop;
            private readonly string key;
            /// <summary>
            /// Applied to each return value; its result is what the caller receives.
            /// </summary>
            private readonly Func<object, object> received;

            public TranslatingProxy(Type contract, Func<object> channel, Action<string> drop, string key, Func<object, object> received) : base(contract)
            {
                this.channel = channel;
                this.drop = drop;
                this.key = key;
                this.received = received;
            }

            /// <summary>
            /// A server that can't be reached gives a <see cref="ServiceNotAvailableException"/>.
            /// </summary>
            private static CommunicationProcessingException Translate(Exception ex)
            {
                // EndpointNotFoundException and ServerTooBusyException mean the server could not
                // take the call. Every other transport failure or timeout becomes the base
                // CommunicationProcessingException, with the original kept as the inner exception.
                return ex is EndpointNotFoundException || ex is ServerTooBusyException
                    ? new ServiceNotAvailableException(ex.Message, ex)
                    : new CommunicationProcessingException(ex.Message, ex);
            }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                var method = (MethodInfo)call.MethodBase;
                // MethodInfo.Invoke writes by-ref results back into this array, and ReturnMessage
                // hands them to the caller, so IsServerBusy(ref message) receives the server's
                // message.
                object[] args = call.Args;
                try
                {
                    object target;
                    try
                    {
                        target = this.channel();
                    }
                    catch (Exception ex) when (ex is CommunicationException || ex is TimeoutException)
                    {
                        // Failing to open a channel is translated but needs no drop, because
                        // Channel already removed the old entry and never stored the failed one.
                        throw Translate(ex);
                    }

                    // Reflection wraps any exception thrown by the channel call in
                    // TargetInvocationException, which the next catch unwraps.
                    object result = this.received(method.Invoke(target, args));
                    return new ReturnMessage(result, args, args.Length, call.LogicalCallContext, call);
                }
                catch (TargetInvocationException ex)
                {
                    Exception inner = ex.InnerException;
                    // FaultException derives from CommunicationException, so it is excluded first:
                    // a fault the service sent passes through unchanged and keeps the channel.
                    // Only transport failures and timeouts drop the channel, so the next call
                    // opens a new one.
                    if (!(inner is FaultException) && (inner is CommunicationException || inner is TimeoutException))
                    {
                        this.drop(this.key);
                        inner = Translate(inner);
                    }
                    // Returning the exception inside a ReturnMessage makes the transparent proxy
                    // throw it to the caller.
                    return new ReturnMessage(inner, call);
                }
                catch (Exception ex)
                {
                    // Anything else, including the exception Translate produced while opening the
                    // channel, is thrown to the caller as it is.
                    return new ReturnMessage(ex, call);
                }
            }
        }

        /// <summary>
        /// Adds the caller's headers to every message the endpoint sends.
        /// </summary>
        private sealed class CallerHeaders : IEndpointBehavior, IClientMessageInspector
        {
            /// <summary>
            /// Holds the session rather than copies of its values, so each message carries the
            /// SessionId, ClientId and user the session has when the message is sent.
            /// </summary>
            private readonly CommunicationSession session;
            private readonly string system;
            private readonly Guid editingSessionId;

            public CallerHeaders(CommunicationSession session, string system, Guid editingSessionId)
            {
                this.session = session;
                this.system = system;
                this.editingSessionId = editingSessionId;
            }

            public object BeforeSendRequest(ref Message request, IClientChannel channel)
            {
                // Read per message, so calls made in different InvocationContext scopes over the
                // same channel carry their own IDs.
                var context = InvocationContext.Current;
                string user = this.session.User == null ? null : this.session.User.LoginId;
                Add(request, WcfMessageHeaderNames.SessionId, this.session.SessionId);
                Add(request, WcfMessageHeaderNames.ClientId, this.session.ClientId);
                Add(request, WcfMessageHeaderNames.MachineName, Environment.MachineName);
                // The context's caller name wins; without one the session user's LoginId is used,
                // and with neither no CallerName header is sent.
                Add(request, WcfMessageHeaderNames.CallerName, context != null && context.CallerName != null ? context.CallerName : user);
                Add(request, WcfMessageHeaderNames.System, this.system);
                // Guid.Empty is used when there is no context; these Guid headers are always sent,
                // because a boxed Guid is never null.
                Add(request, WcfMessageHeaderNames.InvocationId, context == null ? Guid.Empty : context.InvocationId);
                Add(request, WcfMessageHeaderNames.CallerId, context == null ? Guid.Empty : context.CallerId);
                // The editing session ID travels under the InMemoryLongEditionId header name.
                Add(request, WcfMessageHeaderNames.InMemoryLongEditionId, this.editingSessionId);
                // No correlation state is returned, since AfterReceiveReply does nothing with it.
                return null;
            }

            public void AfterReceiveReply(ref Message reply, object correlationState)
            {
            }

            public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
            {
                // Registering the inspector is what makes BeforeSendRequest run for every message
                // this endpoint sends.
                clientRuntime.MessageInspectors.Add(this);
            }

            public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
            {
            }

            public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
            {
            }

            public void Validate(ServiceEndpoint endpoint)
            {
            }

            private static void Add<T>(Message request, string name, T value)
            {
                // Null strings, such as no system, no user or no session ID, are left out rather
                // than sent as empty headers.
                if (value != null)
                {
                    request.Headers.Add(MessageHeader.CreateHeader(name, WcfMessageHeaderNames.Namespace, value));
                }
            }
        }
    }
}
