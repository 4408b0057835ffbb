using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.BusyCursorSync;
using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;
using JaldeMex.ProcessExpert.ServiceCommunication;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    ///   <para>
    /// Wraps service interaction does the following
    ///     1) executing a command on the server
    ///     2) waiting for results
    ///     3) handling feedback requests from the server
    /// It does those asynchronously.
    /// </para>
    /// </summary>
    public class CommandInvocation : ServiceInvocation, INotifiable
    {
        /// <summary>
        /// <para>The command</para>
        /// </summary>
        readonly CommandInfo command;

        /// <summary>
        /// <para>The command target</para>
        /// </summary>
        readonly Object cmdTarget;

        /// <summary>
        ///  <para>Defines the trigger for assigning a command</para>
        /// </summary>
        readonly CommandTriggers cmdTrigger;

        /// <summary>
        ///  <para>Additional arguments to a command trigger</para>
        /// </summary>
        readonly CommandTriggerArgs cmdTriggerArgs;

        /// <summary>
        /// <para>The environment context in which an invokable command is invoked </para>
        /// </summary>
        readonly CommandInvokingEnvironments cmdInvokingEnv;

        /// <summary>
        /// <para>Caller of the command invocation.</para>
        /// </summary>
        private readonly string callerName;

        /// <summary>
        ///   <para>Gets or sets the call back.</para>
        /// </summary>
        /// <value>
        ///   <para>Delegate for feedback call back. </para>
        /// </value>
        private Action<FeedbackRequest> Callback { get; set; }

        /// <summary>
        /// <para>Holds backup of feedback request.</para>
        /// </summary>
        private volatile FeedbackRequest feedbackRequestBackup;

        /// <summary>
        ///   <para>Gets the unique ID of this command invocation.</para>
        /// </summary>
        /// <value>
        ///   <para>The invocation id.</para>
        /// </value>
        public Guid InvocationId { get; private set; }

        /// <summary>
        ///   <para>Creates a new instance of the <see cref = "CommandInvocation" /> class.</para>
        /// </summary>
        /// <param name = "transaction"> 
        ///   <para>The <see cref = "ITransaction" /> to use while starting services for this invocation.</param>
        /// </para>
        /// <param name = "cmd">
        ///   <para>The command.</param>
        /// </para>
        /// <param name = "context">
        ///   <para>The current session context</param>
        /// </para>
        public CommandInvocation(ITransaction transaction, CommandInfo cmd, ViewContext context)
            : base(transaction)
        {
            // Only this constructor sets the command; the trigger constructor leaves it null,
            // which the completion log relies on.
            command = cmd;

            // Without a transaction or context, no service task is created, so the invocation has
            // nothing to run.
            if (transaction == null || context == null)
            {
                return;
            }

            FrameId = context.ViewId;
            callerName = context.ViewName;
            InvocationId = transaction.Id;
            // Registered before the task exists so busy-cursor tracking covers the whole
            // invocation.
            BusyCursorsSyncManager.Instance.AddSyncable(InvocationId);
            // false selects plain execution of the command.
            SetupTask(Transaction.CommunicationService.GetService<ICommandService>(context.System, context.Domain, context.EditingSessionId), false);
        }

        /// <summary>
        ///   <para>Creates a new instance of the <see cref = "CommandInvocation" /> class.</para>
        /// </summary>
        /// <param name = "transaction"> 
        ///   <para>The <see cref = "ITransaction" /> to use while starting services for this invocation.</param>
        /// </para>
        /// <param name = "cmd">
        ///   <para>The command.</param>
        /// </para>
        /// <param name = "context">
        ///   <para>The current session context</param>
        /// </para>
        public CommandInvocation(ITransaction transaction, ViewContext context, Object target, CommandTriggers cmdTrigger, CommandTriggerArgs args, CommandInvokingEnvironments commandInvokingContext)
            : base(transaction)
        {

            // These trigger fields are read only on the tryExecute path.
            cmdTarget = target;
            this.cmdTrigger = cmdTrigger;
            cmdTriggerArgs = args;
            cmdInvokingEnv = commandInvokingContext;

            // Unlike the other constructor there is no null guard; a null context or transaction
            // throws here.
            FrameId = context.ViewId;
            callerName = context.ViewName;
            InvocationId = transaction.Id;
            BusyCursorsSyncManager.Instance.AddSyncable(InvocationId);

            // true selects the trigger-based TryExecute path.
            SetupTask(Transaction.CommunicationService.GetService<ICommandService>(context.System, context.Domain, context.EditingSessionId), true);
        }

        /// <summary>
        ///   <para>Gets the command invocation Id</para>
        /// </summary>
        protected override Guid? GetClientInvocationId
        {
            get { return InvocationId; }
        }


        /// <summary>
        ///   <para>Gets the executed command info.</para>
        /// </summary>
        public CommandInfo CommandExecuted
        {
            get { return command; }
        }

        /// <summary>
        ///   <para>Call back for the delegate.</para>
        /// </summary>
        /// <param name = "callback">
        ///   <para>Delegate for feedback call back.</param>
        /// </para>
        public void Subscribe(Action<FeedbackRequest> callback)
        {
            lock (SyncRoot)
            {
                Callback = callback;
                // A feedback request that arrived before anyone subscribed is replayed
                // immediately, so none is lost between start and subscription.
                if (feedbackRequestBackup != null)
                {
                    Callback(feedbackRequestBackup);
                }
            }
        }
        /// <summary>
        ///   <para>Invokes the feedback handler</para>
        /// </summary>
        /// <param name = "feedback">
        ///   <para>representing the <see cref = "FeedbackRequest" />.</para>
        /// </param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This catch is OK here")]
        private void InvokeFeedbackHandler(FeedbackRequest feedback)
        {
            lock (SyncRoot)
            {
                // Only the most recent early request is kept; an earlier unsubscribed one is
                // overwritten.
                if (Callback == null)
                {
                    feedbackRequestBackup = feedback;
                }
                else
                {
                    try
                    {
                        // The callback runs on a thread-pool thread via BeginInvoke, so the lock
                        // is not held while the handler waits for the user; exceptions inside the
                        // callback are not caught here.
                        new Action(() => { Callback(feedback); }).BeginInvoke(null, null);
                    }
                    catch (Exception ex)
                    {
                        ClientContext.Instance.ExceptionHandler.Handle(ex,
                                                                        JaldeMex.ProcessExpert.ExceptionHandler.
                                                                            ExceptionSeverity.Error);
                    }
                }
            }
        }
        /// <summary>
        /// Notifies that a keyed item has been received.
        /// </summary>
        /// <param name="message">Notification item.</param>
        public void Notify(NotificationItemBase message)
        {
            var feedback = message as FeedbackRequest;
            // Requests for other invocations are ignored, since the publisher delivers every
            // FeedbackRequest to all subscribers.
            if (feedback != null && feedback.InvocationId == InvocationId)
            {
                InvokeFeedbackHandler(feedback);
            }
        }
        /// <summary>
        /// Sets up invocation task.
        /// </summary>
        /// <param name="proxy">The remote component that servers the request.</param>
        /// <param name="tryExecute">Inidcation of whether we wan to simply execute the command or test whether we can execute it.</param>
        private void SetupTask(ICommandService proxy, bool tryExecute)
        {
            // LongRunning gives the blocking server call its own thread instead of occupying a
            // pool thread; the transaction token cancels it only before it starts.
            InnerTask = new Task<Result>(() => ExecuteCommand(proxy, tryExecute), Transaction.CancellationToken,
                                         TaskCreationOptions.LongRunning);
            AttachContinuationTasks();
        }

        /// <summary>
        ///   <para>Described in the summary and complemented below.</para>
        /// </summary>
        /// <param name = "proxy">
        ///   <para>The remote component that serves the request.</param>
        /// </para>
        /// <param name = "tryExecute">
        ///   <para>Indication of whether we want to simply execute the command or test whether we can execute it.</param>
        /// </para>
        /// <returns>
        ///   <para>The execution result for the command.</returns>
        /// </para>
        Result ExecuteCommand(ICommandService proxy, bool tryExecute)
        {
            using (ClientContext.Instance.Host.CommunicationObject.CreateInvocationContextScope(proxy))
            {
                // Stored so the base class can reach the thread executing the blocking call.
                TaskThread = Thread.CurrentThread;

                // flow UI context info
                // Calling code in any methods visible to ICommandService interface
                // will get this context info in their invocation context.
                InvocationContext.Current.CallerId = FrameId;
                // These values flow with the call inside the invocation context scope, so the
                // server can route feedback requests back by InvocationId.
                InvocationContext.Current.CallerName = callerName;
                InvocationContext.Current.InvocationId = InvocationId;

                // Subscribed only for the span of the call; Unsubscribe below runs even if the
                // call throws.
                ClientContext.Instance.Host.CommunicationObject.NotificationPublisher.
                    Subscribe<FeedbackRequest>(this);

                var st = new Stopwatch();
                Result result;
                try
                {
                    st.Start();
                    result = tryExecute ? proxy.TryExecuteCommandUsingTrigger(cmdTarget, cmdTrigger, cmdTriggerArgs, cmdInvokingEnv) : proxy.ExecuteCommand(command);
                    st.Stop();
                }
                finally
                {
                    ClientContext.Instance.Host.CommunicationObject.NotificationPublisher.Unsubscribe(this);
                }

                // With no CommandInfo, as with trigger invocations, the invocation id names the
                // entry instead.
                ClientContext.Instance.Logger.Trace(
                        CultureInfo.InvariantCulture,
                        "Command Invocation {0} completed in {1} ms",
                        command != null ? command.GetType().FullName : InvocationId.ToString(),
                        st.ElapsedMilliseconds);

                return result;
            }
        }
        /// <summary>
        /// Attaches continuation tasks.
        /// </summary>
        private void AttachContinuationTasks()
        {
            // Note: We need to attach continuation tasks here in order to have the requests initiated 
            // in the sequence in which they came in. If we do not guarantee this then there is 
            // a race condition the FeedbackResponse can reach the server (where the command is running)
            // before the CommandInvocation request (and if enough continuations are pending which 
            // causes the thread pool to starve the deadlock situation can arise).
            TaskScheduler scheduler = SynchronizationContext.Current == null ? TaskScheduler.Default : TaskScheduler.FromCurrentSynchronizationContext();
            // The scheduler is captured when the invocation is constructed, so a continuation
            // created on the UI thread runs back on it.
            InnerTask.ContinueWith(
                (t) =>
                {
                    // Exceptions and cancellation are converted into a Result before the
                    // continuations run.
                    Result resultFromTask = HandleTaskExceptionsAndGetResult(t);
                    InvokeContinuations(resultFromTask);
                },
                scheduler);
        }
    }
}
