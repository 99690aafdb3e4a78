/*
 * A binding element whose listener wraps each accepted duplex session channel in a Channel, and
 * that Channel is the only reader of the inner channel. Once the channel is open, a background
 * thread loops on the inner Receive and sorts each message into one of two queues under a single
 * lock held on the calls queue. Receive and its async pair take from the replies queue, and
 * TryReceive and its async pair take from the calls queue. When the inner read returns null or
 * throws, the reader marks the session ended, wakes every waiter and aborts the wrapper. After
 * that, a take that finds its queue empty returns null instead of waiting.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading;

namespace ManagementServer.Service.WindowsServiceHost
{
    /// <summary>
    /// Lets the agent service's request-reply callbacks get their replies under Mono. Mono's service side reads an
    /// agent's session channel in its dispatcher loop, and a callback made outside an agent's call (e.g. the devices
    /// the web server asks for) reads the same channel for its reply: the loop takes the reply as an unknown call and
    /// the callback the agent's next message. Here one thread reads the channel and hands replies (they relate to a
    /// request, or are faults) to Receive, which the callbacks call, and the agent's calls to TryReceive, which the
    /// dispatcher calls.
    /// </summary>
    public class AgentCallbackReplyBindingElement : BindingElement
    {
        public override BindingElement Clone() => new AgentCallbackReplyBindingElement();

        public override T GetProperty<T>(BindingContext context) => context.GetInnerProperty<T>();

        /// <summary>
        /// Only duplex session channels are wrapped; for any other channel shape the element
        /// reports that it cannot build a listener.
        /// </summary>
        public override bool CanBuildChannelListener<TChannel>(BindingContext context) => typeof(TChannel) == typeof(IDuplexSessionChannel) && context.CanBuildInnerChannelListener<TChannel>();

        /// <summary>
        /// The cast assumes TChannel is IDuplexSessionChannel, the only shape
        /// CanBuildChannelListener accepts.
        /// </summary>
        public override IChannelListener<TChannel> BuildChannelListener<TChannel>(BindingContext context) => (IChannelListener<TChannel>)new Listener(context);

        private class Listener : ChannelListenerBase<IDuplexSessionChannel>
        {
            private readonly IChannelListener<IDuplexSessionChannel> inner;

            public Listener(BindingContext context) : base(context.Binding)
            {
                // The inner listener is built together with this one; opening, closing, aborting
                // and waiting all pass straight through to it.
                inner = context.BuildInnerChannelListener<IDuplexSessionChannel>();
            }

            public override Uri Uri => inner.Uri;
            public override T GetProperty<T>() => inner.GetProperty<T>();
            protected override IDuplexSessionChannel OnAcceptChannel(TimeSpan timeout) => Wrap(inner.AcceptChannel(timeout));
            /// <summary>
            /// The async accept begins on the inner listener directly; OnEndAcceptChannel wraps the
            /// channel it yields, so sync and async accepts both hand out wrappers.
            /// </summary>
            protected override IAsyncResult OnBeginAcceptChannel(TimeSpan timeout, AsyncCallback callback, object state) => inner.BeginAcceptChannel(timeout, callback, state);
            protected override IDuplexSessionChannel OnEndAcceptChannel(IAsyncResult result) => Wrap(inner.EndAcceptChannel(result));
            protected override bool OnWaitForChannel(TimeSpan timeout) => inner.WaitForChannel(timeout);
            protected override IAsyncResult OnBeginWaitForChannel(TimeSpan timeout, AsyncCallback callback, object state) => inner.BeginWaitForChannel(timeout, callback, state);
            protected override bool OnEndWaitForChannel(IAsyncResult result) => inner.EndWaitForChannel(result);
            protected override void OnOpen(TimeSpan timeout) => inner.Open(timeout);
            protected override IAsyncResult OnBeginOpen(TimeSpan timeout, AsyncCallback callback, object state) => inner.BeginOpen(timeout, callback, state);
            protected override void OnEndOpen(IAsyncResult result) => inner.EndOpen(result);
            protected override void OnClose(TimeSpan timeout) => inner.Close(timeout);
            protected override IAsyncResult OnBeginClose(TimeSpan timeout, AsyncCallback callback, object state) => inner.BeginClose(timeout, callback, state);
            protected override void OnEndClose(IAsyncResult result) => inner.EndClose(result);
            protected override void OnAbort() => inner.Abort();

            /// <summary>
            /// A null accept result passes through as null, so no wrapper or reader thread is
            /// created for it.
            /// </summary>
            private IDuplexSessionChannel Wrap(IDuplexSessionChannel channel) => channel == null ? null : new Channel(this, channel);
        }

        private class Channel : ChannelBase, IDuplexSessionChannel
        {
            /// <summary>
            /// TryReceive has an out parameter, so no Func fits it; this delegate type gives
            /// BeginTryReceive a BeginInvoke to call.
            /// </summary>
            private delegate bool TryReceiveHandler(TimeSpan timeout, out Message message);

            private readonly IDuplexSessionChannel inner;
            /// <summary>
            /// Replies and faults waiting for Receive; this queue, the calls queue and ended are
            /// all guarded by the lock on calls.
            /// </summary>
            private readonly Queue<Message> replies = new Queue<Message>();
            /// <summary>
            /// Agent-initiated messages waiting for TryReceive; this object is also the monitor
            /// that every take and the reader lock and pulse on.
            /// </summary>
            private readonly Queue<Message> calls = new Queue<Message>();
            /// <summary>
            /// The delegates are bound once in the constructor, so each Begin/End pair calls
            /// BeginInvoke and EndInvoke on the same instance.
            /// </summary>
            private readonly Func<TimeSpan, Message> receive;
            private readonly TryReceiveHandler tryReceive;
            private readonly Action<Message, TimeSpan> send;
            /// <summary>
            /// Set by the reader when the inner session stops; after that, a take no longer waits
            /// once its queue is empty.
            /// </summary>
            private bool ended;

            public Channel(ChannelManagerBase manager, IDuplexSessionChannel inner) : base(manager)
            {
                this.inner = inner;
                receive = Receive;
                tryReceive = TryReceive;
                send = Send;
            }

            public IDuplexSession Session => inner.Session;
            public EndpointAddress LocalAddress => inner.LocalAddress;
            public EndpointAddress RemoteAddress => inner.RemoteAddress;
            public Uri Via => inner.Via;
            /// <summary>
            /// Asking for this wrapper's type or any interface it implements returns the wrapper
            /// itself; anything else is asked of the inner channel.
            /// </summary>
            public override T GetProperty<T>() => this as T ?? inner.GetProperty<T>();

            public Message Receive() => Receive(DefaultReceiveTimeout);
            /// <summary>
            /// Blocks until a reply or fault is queued. An empty queue after the session ended
            /// becomes CommunicationObjectAbortedException, and a TimeoutException from Take
            /// reaches the caller.
            /// </summary>
            public Message Receive(TimeSpan timeout) => Take(replies, timeout) ?? throw new CommunicationObjectAbortedException("The agent closed its session.");
            public IAsyncResult BeginReceive(AsyncCallback callback, object state) => BeginReceive(DefaultReceiveTimeout, callback, state);
            /// <summary>
            /// Runs the synchronous Receive on a thread-pool thread through the delegate;
            /// EndReceive rethrows any exception it raised.
            /// </summary>
            public IAsyncResult BeginReceive(TimeSpan timeout, AsyncCallback callback, object state) => receive.BeginInvoke(timeout, callback, state);
            public Message EndReceive(IAsyncResult result) => receive.EndInvoke(result);

            public bool TryReceive(TimeSpan timeout, out Message message)
            {
                try
                {
                    // Waits for an agent call; null here means the session ended with the calls
                    // queue empty.
                    message = Take(calls, timeout);
                }
                catch (TimeoutException)
                {
                    // A timeout gives false with a null message instead of throwing; an ended
                    // session also gives false with a null message.
                    message = null;
                    return false;
                }
                return message != null;
            }

            /// <summary>
            /// The out value from BeginInvoke is discarded; EndTryReceive gets the message from the
            /// out parameter of EndInvoke.
            /// </summary>
            public IAsyncResult BeginTryReceive(TimeSpan timeout, AsyncCallback callback, object state) => tryReceive.BeginInvoke(timeout, out _, callback, state);
            public bool EndTryReceive(IAsyncResult result, out Message message) => tryReceive.EndInvoke(out message, result);
            public bool WaitForMessage(TimeSpan timeout) => inner.WaitForMessage(timeout);
            public IAsyncResult BeginWaitForMessage(TimeSpan timeout, AsyncCallback callback, object state) => inner.BeginWaitForMessage(timeout, callback, state);
            public bool EndWaitForMessage(IAsyncResult result) => inner.EndWaitForMessage(result);

            public void Send(Message message) => inner.Send(message);
            public void Send(Message message, TimeSpan timeout) => inner.Send(message, timeout);
            public IAsyncResult BeginSend(Message message, AsyncCallback callback, object state) => BeginSend(message, DefaultSendTimeout, callback, state);
            /// <summary>
            /// Sends need no sorting and go straight to the inner channel; the delegate only gives
            /// the timeout overload an async form.
            /// </summary>
            public IAsyncResult BeginSend(Message message, TimeSpan timeout, AsyncCallback callback, object state) => send.BeginInvoke(message, timeout, callback, state);
            public void EndSend(IAsyncResult result) => send.EndInvoke(result);

            protected override void OnOpen(TimeSpan timeout)
            {
                inner.Open(timeout);
                // The reader starts only after the inner channel is open, because it calls
                // inner.Receive at once. As a background thread it does not keep the process
                // alive.
                new Thread(Read) { IsBackground = true }.Start();
            }

            protected override IAsyncResult OnBeginOpen(TimeSpan timeout, AsyncCallback callback, object state) => inner.BeginOpen(timeout, callback, state);

            /// <summary>
            /// The async open starts the reader here, after the inner open completes, in the same
            /// order as OnOpen.
            /// </summary>
            protected override void OnEndOpen(IAsyncResult result)
            {
                inner.EndOpen(result);
                new Thread(Read) { IsBackground = true }.Start();
            }
            protected override void OnClose(TimeSpan timeout) => inner.Close(timeout);
            protected override IAsyncResult OnBeginClose(TimeSpan timeout, AsyncCallback callback, object state) => inner.BeginClose(timeout, callback, state);
            protected override void OnEndClose(IAsyncResult result) => inner.EndClose(result);
            protected override void OnAbort() => inner.Abort();

            /// <summary>
            /// Reads the agent's messages until its session ends (an end record or a broken connection).
            /// </summary>
            private void Read()
            {
                // Any exception from the inner read is treated like a null message, that is, as
                // the end of the session.
                Message message;
                do
                {
                    try
                    {
                        message = inner.Receive();
                    }
                    catch (Exception)
                    {
                        message = null;
                    }
                    // Enqueueing, marking the end and pulsing all happen under one lock, so a
                    // taker cannot miss a change between checking its queue and calling Wait.
                    lock (calls)
                    {
                        // A message counts as a reply when it is a fault or carries a RelatesTo
                        // header. For example, the answer to a device request sent from a callback
                        // relates to that request and goes to replies, while an agent's own call
                        // has no RelatesTo and goes to calls.
                        if (message == null)
                        {
                            ended = true;
                        }
                        else
                        {
                            (message.IsFault || message.Headers.RelatesTo != null ? replies : calls).Enqueue(message);
                        }
                        // PulseAll wakes both kinds of waiter because they share one monitor; each
                        // rechecks its own queue and waits again if that queue is still empty.
                        Monitor.PulseAll(calls);
                    }
                }
                while (message != null);
                // After the inner session ends, the wrapper aborts itself, which also aborts the
                // inner channel through OnAbort.
                Abort();
            }

            private Message Take(Queue<Message> queue, TimeSpan timeout)
            {
                lock (calls)
                {
                    // This loops because a pulse may be for the other queue; Monitor.Wait takes
                    // the lock again before the check reruns.
                    while (queue.Count == 0 && !ended)
                    {
                        // Each Wait gets the full timeout afresh, so the timeout limits the gap
                        // between wake-ups rather than the total wait.
                        if (!Monitor.Wait(calls, timeout))
                        {
                            throw new TimeoutException();
                        }
                    }
                    // Messages already queued are still handed out after the end; null comes back
                    // only when the session has ended and this queue is empty.
                    return queue.Count > 0 ? queue.Dequeue() : null;
                }
            }
        }
    }
}
