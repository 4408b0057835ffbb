/*
 * Adds a layer over duplex session channels that makes one background reader the only receiver of
 * each session. Over puts the layer on top of a binding, and its listener wraps every accepted
 * inner channel in Channel, whose opening starts Read. Read passes a reply to a request registered
 * by Send into that request's queue, and every other message into requests, which Receive,
 * TryReceive and WaitForMessage serve to the service's listener. A thread that sent a request gets
 * the reply on its next Receive through the thread-static sentRequest.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading;
using System.Xml;

namespace JaldeMex.ProcessExpert.Kernel
{
    /// <summary>
    /// Hands the replies to the server's callbacks back to the callbacks on a duplex session. The
    /// server's callback proxy of Mono's WCF sends its request and then receives on the session's
    /// channel, while the service's listener keeps a receive of its own pending there between two
    /// calls of the client; the listener took the reply and dispatched it as a request. One reader
    /// per channel now takes every message: a reply goes to the callback that waits for it, the
    /// rest to the listener.
    /// </summary>
    internal class CallbackRepliesBindingElement : BindingElement
    {
        public override BindingElement Clone() => new CallbackRepliesBindingElement();

        public override T GetProperty<T>(BindingContext context) => context.GetInnerProperty<T>();

        /// <summary>
        /// Only duplex session channels are offered, which is the shape the cast in
        /// BuildChannelListener expects.
        /// </summary>
        public override bool CanBuildChannelListener<TChannel>(BindingContext context)
            => typeof(TChannel) == typeof(IDuplexSessionChannel) && context.CanBuildInnerChannelListener<TChannel>();

        public override IChannelListener<TChannel> BuildChannelListener<TChannel>(BindingContext context)
            => (IChannelListener<TChannel>)new Listener(context.BuildInnerChannelListener<IDuplexSessionChannel>());

        /// <summary>The binding with this layer on top, for a contract whose service calls back.</summary>
        public static Binding Over(Binding binding)
        {
            var custom = new CustomBinding(binding);
            // CustomBinding copies the given binding's elements; index 0 puts this layer above all
            // of them, so it sees messages after every lower layer.
            custom.Elements.Insert(0, new CallbackRepliesBindingElement());
            return custom;
        }

        private class Listener : ChannelListenerBase<IDuplexSessionChannel>
        {
            private readonly IChannelListener<IDuplexSessionChannel> inner;
            /// <summary>
            /// Kept in fields so that each EndInvoke is called on the same delegate that began the
            /// call.
            /// </summary>
            private readonly Func<TimeSpan, IDuplexSessionChannel> accept;
            private readonly Func<TimeSpan, bool> waitForChannel;

            public Listener(IChannelListener<IDuplexSessionChannel> inner)
            {
                this.inner = inner;
                accept = OnAcceptChannel;
                waitForChannel = inner.WaitForChannel;
            }

            public override Uri Uri => inner.Uri;

            public override T GetProperty<T>() => inner.GetProperty<T>() ?? base.GetProperty<T>();

            protected override IDuplexSessionChannel OnAcceptChannel(TimeSpan timeout)
            {
                var channel = inner.AcceptChannel(timeout);
                return channel == null ? null : new Channel(this, channel);
            }

            protected override IAsyncResult OnBeginAcceptChannel(TimeSpan timeout, AsyncCallback callback, object state) => accept.BeginInvoke(timeout, callback, state);

            protected override IDuplexSessionChannel OnEndAcceptChannel(IAsyncResult result) => accept.EndInvoke(result);

            protected override bool OnWaitForChannel(TimeSpan timeout) => inner.WaitForChannel(timeout);

            protected override IAsyncResult OnBeginWaitForChannel(TimeSpan timeout, AsyncCallback callback, object state) => waitForChannel.BeginInvoke(timeout, callback, state);

            protected override bool OnEndWaitForChannel(IAsyncResult result) => waitForChannel.EndInvoke(result);

            /// <summary>
            /// Open, close and abort go straight to the inner listener; the wrapper has nothing of
            /// its own to manage.
            /// </summary>
            protected override void OnOpen(TimeSpan timeout) => inner.Open(timeout);

            protected override IAsyncResult OnBeginOpen(TimeSpan timeout, AsyncCallback callback, object state) => inner.BeginOpen(timeout, callback, state);

            protected override void OnEndOpen(IAsyncResult result) => inner.EndOpen(result);

            protected override void OnClose(TimeSpan timeout) => inner.Close(timeout);

            protected override IAsyncResult OnBeginClose(TimeSpan timeout, AsyncCallback callback, object state) => inner.BeginClose(timeout, callback, state);

            protected override void OnEndClose(IAsyncResult result) => inner.EndClose(result);

            protected override void OnAbort() => inner.Abort();
        }

        private class Channel : ChannelBase, IDuplexSessionChannel
        {
            /// <summary>The request a thread sent last: the callback proxy receives its reply on the same thread.</summary>
            [ThreadStatic]
            private static UniqueId sentRequest;

            private readonly IDuplexSessionChannel inner;
            private readonly object sending = new object();
            /// <summary>
            /// Messages that are not awaited replies, ending with one null that marks the end of
            /// the session.
            /// </summary>
            private readonly BlockingCollection<Message> requests = new BlockingCollection<Message>();
            /// <summary>
            /// One queue per outstanding request, keyed by its message id; created in Send and
            /// removed in Receive.
            /// </summary>
            private readonly ConcurrentDictionary<UniqueId, BlockingCollection<Message>> waitingReplies = new ConcurrentDictionary<UniqueId, BlockingCollection<Message>>();
            private readonly Func<TimeSpan, Message> receive;
            private readonly TryReceiveCall tryReceive;
            private readonly Func<TimeSpan, bool> waitForMessage;
            private readonly Action<TimeSpan> open;

            /// <summary>
            /// A custom delegate type is needed because Func can't declare an out parameter.
            /// </summary>
            private delegate bool TryReceiveCall(TimeSpan timeout, out Message message);

            public Channel(ChannelManagerBase manager, IDuplexSessionChannel inner) : base(manager)
            {
                this.inner = inner;
                receive = Receive;
                tryReceive = TryReceive;
                waitForMessage = WaitForMessage;
                open = OnOpen;
            }

            public IDuplexSession Session => inner.Session;

            public EndpointAddress LocalAddress => inner.LocalAddress;

            public EndpointAddress RemoteAddress => inner.RemoteAddress;

            public Uri Via => inner.Via;

            public override T GetProperty<T>() => inner.GetProperty<T>() ?? base.GetProperty<T>();

            /// <summary>Reads the session until it ends; its end (a null in the requests) goes to the listener.</summary>
            private void Read()
            {
                try
                {
                    Message message;
                    // int.MaxValue milliseconds is about 24.8 days. The loop ends when the inner
                    // channel returns false or throws, and either way the end marker follows.
                    while (inner.TryReceive(TimeSpan.FromMilliseconds(int.MaxValue), out message))
                    {
                        var relatesTo = message.Headers.RelatesTo;
                        BlockingCollection<Message> waiting;
                        // A reply whose queue is gone, such as one arriving after Receive gave up,
                        // is passed to the listener like any other message.
                        if (relatesTo != null && waitingReplies.TryGetValue(relatesTo, out waiting))
                        {
                            waiting.Add(message);
                        }
                        else
                        {
                            requests.Add(message);
                        }
                    }
                }
                catch (Exception)
                {
                }
                // Added whatever ended the loop, so that readers of requests learn that the
                // session is over.
                requests.Add(null);
            }

            public void Send(Message message) => Send(message, DefaultSendTimeout);

            public void Send(Message message, TimeSpan timeout)
            {
                // A message with RelatesTo is itself a reply and awaits nothing. Otherwise its
                // MessageId names the request, and a null id registers nothing.
                sentRequest = message.Headers.RelatesTo == null ? message.Headers.MessageId : null;
                if (sentRequest != null)
                {
                    // Registered before the send so that Read, which may receive the reply right
                    // after, already finds its queue; registered later, the reply could land in
                    // requests.
                    waitingReplies[sentRequest] = new BlockingCollection<Message>();
                }
                // One message at a time: Mono's net.tcp channel interleaves two sends (the reply to
                // a tool's Verify and the callback that waited for it) and the session stalls.
                lock (sending)
                {
                    inner.Send(message, timeout);
                }
            }

            public IAsyncResult BeginSend(Message message, AsyncCallback callback, object state) => inner.BeginSend(message, callback, state);

            public IAsyncResult BeginSend(Message message, TimeSpan timeout, AsyncCallback callback, object state) => inner.BeginSend(message, timeout, callback, state);

            public void EndSend(IAsyncResult result) => inner.EndSend(result);

            public Message Receive() => Receive(DefaultReceiveTimeout);

            /// <summary>The reply to the request this thread sent, else the next request.</summary>
            public Message Receive(TimeSpan timeout)
            {
                BlockingCollection<Message> waiting;
                // Only when this thread's last Send registered a request whose queue still exists.
                if (sentRequest != null && waitingReplies.TryGetValue(sentRequest, out waiting))
                {
                    Message reply;
                    var received = waiting.TryTake(out reply, timeout);
                    // The queue and sentRequest are cleared whether or not a reply came, so this
                    // thread's next Receive reads requests, and a late reply goes there too.
                    waitingReplies.TryRemove(sentRequest, out waiting);
                    sentRequest = null;
                    if (!received)
                    {
                        throw new TimeoutException("No reply to the callback within " + timeout);
                    }
                    return reply;
                }
                Message message;
                // The end of the session also surfaces here as a TimeoutException, since
                // TryReceive then returns false.
                if (!TryReceive(timeout, out message))
                {
                    throw new TimeoutException("No message within " + timeout);
                }
                return message;
            }

            public IAsyncResult BeginReceive(AsyncCallback callback, object state) => BeginReceive(DefaultReceiveTimeout, callback, state);

            public IAsyncResult BeginReceive(TimeSpan timeout, AsyncCallback callback, object state) => receive.BeginInvoke(timeout, callback, state);

            public Message EndReceive(IAsyncResult result) => receive.EndInvoke(result);

            public bool TryReceive(TimeSpan timeout, out Message message)
            {
                // BlockingCollection accepts no timeout above int.MaxValue milliseconds, so longer
                // ones, such as TimeSpan.MaxValue, become an infinite wait.
                if (!requests.TryTake(out message, timeout > TimeSpan.FromMilliseconds(int.MaxValue) ? Timeout.InfiniteTimeSpan : timeout))
                {
                    return false;
                }
                if (message == null)
                {
                    // The end marker is put back so that every later or concurrent reader also
                    // returns false.
                    requests.Add(null);
                    return false;
                }
                return true;
            }

            public IAsyncResult BeginTryReceive(TimeSpan timeout, AsyncCallback callback, object state)
            {
                Message message;
                return tryReceive.BeginInvoke(timeout, out message, callback, state);
            }

            public bool EndTryReceive(IAsyncResult result, out Message message) => tryReceive.EndInvoke(out message, result);

            public bool WaitForMessage(TimeSpan timeout)
            {
                var watch = Stopwatch.StartNew();
                // Polls every 50 ms because peeking a BlockingCollection can't wait. With a 120 ms
                // timeout it sleeps three times (at 0, 50 and 100 ms); with zero it checks once.
                // The end marker counts as a message.
                while (requests.Count == 0 && watch.Elapsed < timeout)
                {
                    Thread.Sleep(50);
                }
                return requests.Count > 0;
            }

            public IAsyncResult BeginWaitForMessage(TimeSpan timeout, AsyncCallback callback, object state) => waitForMessage.BeginInvoke(timeout, callback, state);

            public bool EndWaitForMessage(IAsyncResult result) => waitForMessage.EndInvoke(result);

            protected override void OnOpen(TimeSpan timeout)
            {
                // The reader starts only after the inner channel is open; as a background thread,
                // it doesn't keep the process alive.
                inner.Open(timeout);
                new Thread(Read) { IsBackground = true, Name = "Session of " + inner.RemoteAddress }.Start();
            }

            protected override IAsyncResult OnBeginOpen(TimeSpan timeout, AsyncCallback callback, object state) => open.BeginInvoke(timeout, callback, state);

            protected override void OnEndOpen(IAsyncResult result) => open.EndInvoke(result);

            /// <summary>
            /// Close, abort and their asynchronous forms go to the inner channel; Read ends once
            /// that channel stops delivering.
            /// </summary>
            protected override void OnClose(TimeSpan timeout) => inner.Close(timeout);

            protected override IAsyncResult OnBeginClose(TimeSpan timeout, AsyncCallback callback, object state) => inner.BeginClose(timeout, callback, state);

            protected override void OnEndClose(IAsyncResult result) => inner.EndClose(result);

            protected override void OnAbort() => inner.Abort();
        }
    }
}
