/*
 * Base for asynchronous service calls. A derived type supplies InnerTask, and Dispatch starts it
 * and adds the instance to a static active list. When the task ends, a continuation passes the
 * Result to InvokeContinuations. That method sends faults to well-known global handlers, to a
 * caller's fault handler or to a delayed error report, and sends successes to the ProceedWith
 * callback; completion callbacks run afterwards. Callbacks may be attached before or after the
 * result arrives, because early results are kept in resultBackUp or in flags and replayed on
 * attach. SyncRoot guards all callback state, and an optional busy-cursor mode can defer the
 * proceed callbacks until a synchronizer fires.
 */
namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.ServiceModel;
    using System.Threading;
    using System.Threading.Tasks;
    using JaldeMex.ProcessExpert.ClientEssentials.Exceptions;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.BusyCursorSync;
    using JaldeMex.ProcessExpert.CommonResources.Resources;
    using JaldeMex.ProcessExpert.ExceptionHandler;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;
    using JaldeMex.ProcessExpert.ServiceCommunication;

    /// <summary>
    /// Inherit this class to create invocations
    /// </summary>
    public abstract class ServiceInvocation : IDisposable
    {
        #region Fields
        readonly object syncRoot = new object();
        /// <summary>
        /// HandleFaults signals this event, so the background report in HandleExceptionInternally
        /// stops waiting once a handler is attached.
        /// </summary>
        readonly ManualResetEvent faultHandlerAttachedEvent = new ManualResetEvent(false);
        /// <summary>
        /// Shared by every instance and locked on itself; the abort methods read it to reach
        /// running invocations, optionally those of one frame.
        /// </summary>
        static List<ServiceInvocation> activeInvocations = new List<ServiceInvocation>();
        private Action targetBusyCursorCallback;
        /// <summary>
        /// When false, a successful result skips the proceed callbacks in InvokeContinuations, and
        /// they run later from the busy-cursor synchronizer's OnSynchronize instead.
        /// </summary>
        private bool waitForProceedWithCallbackCompletion = true;
        /// <summary>
        /// Makes UnsubscribeBusyCursorSyncHandler act at most once; it is set only when a
        /// subscription is actually removed.
        /// </summary>
        private bool busyHandlerUnsusbscribed = false;
        /// <summary>
        /// Holds a result that arrived before the matching callback was attached, so that
        /// ProceedWith(Action&lt;Result&gt;) or HandleFaults can replay it.
        /// </summary>
        private volatile Result resultBackUp;
        /// <summary>
        /// Chooses which ProceedWith overload InvokeProceedWithCallback runs.
        /// </summary>
        private volatile bool hasProceedWithResCallback;
        /// <summary>
        /// Set when the success path ran with no ProceedCallback attached, so that a later
        /// ProceedWith(Action) runs at once.
        /// </summary>
        private volatile bool hasSuccesFullyFinished;
        private volatile bool hasInvocationCompleted;
        private volatile bool resultAccessed;
        private bool isDisposed;
        private bool overrideGlobalFaultHandlers;
        private Guid busyCursorSyncSubscriptionId;
        /// <summary>
        /// UnsubscribeBusyCursorSyncHandler checks this value's Fault, and a deferred
        /// InvokeProceedWithCallback passes it to the callback.
        /// </summary>
        private Result commandResult;
        #endregion


        #region Properties
        private Action ProceedCallback
        {
            get;
            set;
        }

        private Action<Result> ProceedCallbackWithResult
        {
            get;
            set;
        }

        private Action<Result> FaultHandler
        {
            get;
            set;
        }

        private List<Action> InvocationCompletedCallbacks
        {
            get;
            set;
        }

        public Result Result
        {
            get
            {
                // Blocks until the task ends if it is still running, because task.Exception is
                // still null and only task.Result waits; if the task then faults, the generic
                // fault is returned. A fault with no fault handler and no well-known global
                // handler is thrown as ServerInternalFaultException instead of being returned.
                var res = ServiceInvocation.HandleTaskExceptionsAndGetResult(this.InnerTask);
                // Set before any throw, so HandleExceptionInternally, which checks it after its
                // wait, does not report the same fault again.
                this.resultAccessed = true;
                if (res != null && res.Fault != null && FaultHandler == null
                    && !WellKnownFaultHandlers.CanHandleFault(res.Fault.GetType()))
                {
                    throw new ServerInternalFaultException(res.Fault);
                }
                return res;
            }
        }

        public Guid FrameId { get; set; }
        public ITransaction Transaction { get; protected set; }

        protected static List<ServiceInvocation> ActiveInvocations
        {
            get { return activeInvocations; }
        }

        protected object SyncRoot
        {
            get { return syncRoot; }
        }

        protected Task<Result> InnerTask { get; set; }
        protected Thread TaskThread { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Sole constructor
        /// </summary>
        /// <param name="transaction"></param>
        protected ServiceInvocation(ITransaction transaction)
        {
            this.Transaction = transaction;
            InvocationCompletedCallbacks = new List<Action>();
        }

        #endregion

        #region Invocation handlers
        /// <summary>
        /// Invokes proceed with callback
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Gerenric catch is required here")]
        protected void InvokeCallbackAction()
        {
            // The lock is reentrant, so ProceedWith can call this method while it already holds
            // SyncRoot.
            lock (this.SyncRoot)
            {
                if (this.ProceedCallback != null)
                {
                    // A ClientExceptionWrapper is logged at its own severity and any other
                    // exception at Warn, so a failing callback does not escape to the
                    // continuation.
                    try
                    {
                        this.ProceedCallback.Invoke();
                    }
                    catch (ClientExceptionWrapper e)
                    {
                        ClientContext.Instance.ExceptionHandler.Handle(e, e.ExceptionSeverity);
                    }
                    catch (Exception e)
                    {
                        ClientContext.Instance
                            .ExceptionHandler
                            .Handle(e, ExceptionSeverity.Warn);
                    }
                }
                else
                {
                    // No callback is attached yet: the success is recorded so that
                    // ProceedWith(Action) runs the callback when it is attached.
                    this.hasSuccesFullyFinished = true;
                }
            }
        }

        /// <summary>
        /// Invokes the proceed with method having result as parameter
        /// </summary>
        /// <param name="res">Invocation Result</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Gerenric catch is required here")]
        protected void InvokeCallbackAction(Result res)
        {
            lock (this.SyncRoot)
            {
                if (this.ProceedCallbackWithResult != null)
                {
                    try
                    {
                        this.ProceedCallbackWithResult.Invoke(res);
                    }
                    catch (Exception e)
                    {
                        ClientContext.Instance
                            .ExceptionHandler
                            .Handle(e, ExceptionSeverity.Error);
                    }
                }
                else
                {
                    // No callback is attached yet: the result is kept for
                    // ProceedWith(Action<Result>).
                    this.resultBackUp = res;
                }
            }
        }

        /// <summary>
        /// Invokes the fault handler
        /// </summary>
        /// <param name="res">Invocation Result</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Generic ")]
        protected void InvokeFaultHandler(Result res)
        {
            lock (this.SyncRoot)
            {
                // Requires res.Fault to be non-null, which both callers check. Well-known global
                // handlers take precedence unless HandleFaults set overrideGlobalFaultHandling; a
                // globally handled fault is not stored, so a later HandleFaults never sees it.
                if (!this.overrideGlobalFaultHandlers && WellKnownFaultHandlers.CanHandleFault(res.Fault.GetType()))
                {
                    WellKnownFaultHandlers.HandleFault(res.Fault);
                    return;
                }

                if (this.FaultHandler != null)
                {
                    try
                    {
                        this.FaultHandler.Invoke(res);
                    }
                    catch (Exception e)
                    {
                        ClientContext.Instance
                            .ExceptionHandler.Handle(e, ExceptionSeverity.Error);
                    }
                }
                else
                {
                    // Without a handler the fault is stored for a later HandleFaults. A background
                    // task then gives the caller up to one second to attach a handler or read
                    // Result before the fault is reported as an error.
                    this.resultBackUp = res;
                    Task exceptionHandlingTask = new Task(HandleExceptionInternally, TaskCreationOptions.LongRunning);
                    exceptionHandlingTask.Start(TaskScheduler.Default);
                }
            }
        }

        /// <summary>
        /// Invokes invocation complete callbacks
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Generic ")]
        protected void InvokeInvocationCompleteCallbacks()
        {
            lock (this.SyncRoot)
            {
                // The busy-cursor subscription is released before the callbacks run; after the
                // first time this call does nothing.
                this.UnsubscribeBusyCursorSyncHandler();
                
                if (this.InvocationCompletedCallbacks.Count > 0)
                {
                    try
                    {
                        // Null entries are skipped. The callbacks run in registration order inside
                        // one try, so an exception stops the remaining ones, and the list is
                        // cleared either way so that nothing runs twice.
                        foreach (
                            var invocationCompletedCallback in
                                this.InvocationCompletedCallbacks.Where(
                                    invocationCompletedCallback => invocationCompletedCallback != null))
                        {
                            invocationCompletedCallback.Invoke();
                        }
                    }
                    catch (Exception e)
                    {
                        ClientContext.Instance
                                .ExceptionHandler
                                .Handle(e, ExceptionSeverity.Error);
                    }
                    this.InvocationCompletedCallbacks.Clear();
                }

                // Later OnInvocationCompleted calls run their callback immediately instead of
                // queueing it.
                this.hasInvocationCompleted = true;
            }
        }

        #endregion

        #region Callback Attachers

        private void UnsubscribeBusyCursorSyncHandler()
        {
            if (busyHandlerUnsusbscribed) return;
            
            // GetClientInvocationId is null in this class, so this step only applies to derived
            // types that override it, and only after PostInvocationCompleteHandleBusyStatus has
            // set a callback.
            if(this.GetClientInvocationId != null)
            {
                var busyCursorSyncronizer =
                    BusyCursorsSyncManager.Instance.GetSyncable((Guid) this.GetClientInvocationId);
                
                if (busyCursorSyncronizer != null && targetBusyCursorCallback != null)
                {
                    // In deferred mode with no fault, InvokeContinuations skipped the proceed
                    // callbacks; they are handed to the synchronizer, which runs
                    // InvokeProceedWithCallback when it synchronizes.
                    if(!waitForProceedWithCallbackCompletion) 
                    {
                        //NOTE: This is a work around for getting the view updated as we are skiping proceed with
                        //completion of busy cursor update. This need a better solution. This issue came up when we marked
                        //the proceed with method as obsolete.
                        if(commandResult == null || commandResult.Fault == null)
                            busyCursorSyncronizer.OnSynchronize = InvokeProceedWithCallback;
                    }    
                    busyHandlerUnsusbscribed = true;
                    busyCursorSyncronizer.Unsubscribe(busyCursorSyncSubscriptionId);
                }

            }
        }

        /// <summary>
        /// The base value of null disables busy-cursor synchronization.
        /// </summary>
        protected virtual Guid? GetClientInvocationId
        {
            get
            {
               return null;
            }
        }
        
        private void HandleExceptionInternally()
        {
            // Waits at most one second; HandleFaults sets the event to end the wait early.
            faultHandlerAttachedEvent.WaitOne(TimeSpan.FromSeconds(1));
            // A handler attached in time, or a read of Result, means the fault is dealt with
            // elsewhere; otherwise the stored fault is reported at Error.
            if (this.FaultHandler == null && !this.resultAccessed)
            {
                ClientContext.Instance.ExceptionHandler.Handle(new ServerInternalFaultException(this.resultBackUp.Fault), ExceptionSeverity.Error);
            }
        }

        /// <summary>
        /// Attaches the proceed callback
        /// </summary>
        /// <param name="callback">Callback to be attached</param>
        public ServiceInvocation ProceedWith(Action callback)
        {
            lock (this.SyncRoot)
            {
                this.ProceedCallback = callback;
                // If the success path already ran without a callback, the new callback runs now on
                // the calling thread while the lock is held.
                if (this.hasSuccesFullyFinished)
                {
                    this.InvokeCallbackAction();
                }
            }

            return this;
        }
        /// <summary>
        /// Attaches the pass result to proceed with callback
        /// </summary>
        /// <param name="callback">Callback to be attached</param>
        public ServiceInvocation ProceedWith(Action<Result> callback)
        {
            lock (this.SyncRoot)
            {
                this.hasProceedWithResCallback = true;
                this.ProceedCallbackWithResult = callback;
                // resultBackUp can also hold a faulted result stored by InvokeFaultHandler, and
                // this callback then receives it.
                if (this.resultBackUp != null)
                {
                    this.InvokeCallbackAction(this.resultBackUp);
                }
            }

            return this;
        }

        /// <summary>
        /// Attaches the Invocation completed callback
        /// </summary>
        /// <param name="callback">Callback to be attached</param>
        public void OnInvocationCompleted(Action callback)
        {
            lock (this.SyncRoot)
            {
                // After completion the callback runs immediately on the calling thread while
                // SyncRoot is held; before completion it is queued for
                // InvokeInvocationCompleteCallbacks.
                if (this.hasInvocationCompleted)
                {
                    callback.Invoke();
                }
                else
                {
                    this.InvocationCompletedCallbacks.Add(callback);
                }
            }
        }
        
        /// <summary>
        /// Use this method instead of OnInvocationComplete to actually synchronize the busy cursors associated
        /// with the invocations using BusyCursorSync.BusyCursorsSyncManager. Do not use this method along with
        /// OnInvocationComplete or Proceed methods as this will be overriding their callbacks they set. 
        /// This method enables synchronization
        /// between backgrounds Invocations being handled by service invocation and getting synchronous on busy cursor.
        /// This method must be just either before or after using ProceedWith method.
        /// </summary>
        /// <param name="callback">Synchronous callback to application view model.</param>
        /// <param name="waitForProceedWithCallbackCompletion">if true, synchronization will wait for proceed with callbacks
        /// to be completed. Default is true.</param>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Reviewed. Suppression is OK here.")]
        public void PostInvocationCompleteHandleBusyStatus(Action callback, bool waitForProceedWithCallbackCompletion = true)
        {
            lock (this.syncRoot)
            {
                targetBusyCursorCallback = callback;
                this.waitForProceedWithCallbackCompletion = waitForProceedWithCallbackCompletion;
                // Subscribes only when a derived type supplies a client invocation id and a
                // synchronizer exists for it; the returned id is kept so that
                // UnsubscribeBusyCursorSyncHandler can remove the subscription.
                if(this.GetClientInvocationId != null && callback != null)
                {
                    var busyCursorSyncronizer = BusyCursorsSyncManager.Instance.GetSyncable((Guid)this.GetClientInvocationId);
                    if(busyCursorSyncronizer != null)
                        busyCursorSyncSubscriptionId = busyCursorSyncronizer.Subscribe(callback);
                }
            }
        }
        /// <summary>
        /// Attaches the fault handler which handles the fault scenarios during invocation.
        /// </summary>
        /// <param name="faultHandler"></param>
        public ServiceInvocation HandleFaults(Action<Result> faultHandler)
        {
            // The default keeps the well-known global fault handlers in front of this handler.
            return HandleFaults(faultHandler, false);
        }

        public ServiceInvocation HandleFaults(Action<Result> faultHandler, bool overrideGlobalFaultHandling)
        {
            lock (this.SyncRoot)
            {
                this.overrideGlobalFaultHandlers = overrideGlobalFaultHandling;
                this.FaultHandler = faultHandler;
                // Wakes HandleExceptionInternally, which then finds the handler and skips its own
                // report.
                faultHandlerAttachedEvent.Set();
                // Replays a fault that arrived before this call; a stored success result has no
                // Fault and is ignored here.
                if (this.resultBackUp != null && this.resultBackUp.Fault != null)
                {
                    this.InvokeFaultHandler(this.resultBackUp);
                }
            }

            return this;
        }
        #endregion

        /// <summary>
        /// Marks the method ready for dispatch.
        /// </summary>
        internal protected virtual void Dispatch()
        {
            // Only a non-null task that is not currently Running is started, on the thread pool
            // scheduler; the instance is then listed so that the abort methods can reach it.
            if (this.InnerTask != null && this.InnerTask.Status != TaskStatus.Running)
            {
                this.InnerTask.Start(TaskScheduler.Default);
            }

            lock (activeInvocations) ActiveInvocations.Add(this);
        }
        
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Gerenric catch is required here")]
        public static Result HandleTaskExceptionsAndGetResult(Task<Result> task)
        {
            Result result = null;

            try
            {
               
                // A null task yields null. A faulted task is turned into a fault Result. A task
                // result of null, which GenericInvocation returns for handled exceptions, becomes
                // the generic communication fault.
                if (task != null)
                {
                    if (task.Exception != null)
                    {
                        result = HandleTaskAggregateException(task.Exception);
                    }
                    else
                    {
                        result = task.Result ?? GetInvocationFault();
                    }
                }
            }
            catch
            {
                // Anything thrown while reading the result, such as the Result of a canceled task,
                // also becomes the generic fault, so this method does not throw.
                result = GetInvocationFault();
            }


            return result;
        }

        protected void InvokeContinuations(Result result)
        {
            // Stored first because UnsubscribeBusyCursorSyncHandler and a deferred
            // InvokeProceedWithCallback read this value.
            this.commandResult = result;
            
            // The invocation leaves the active list before any callback runs.
            lock (activeInvocations) ActiveInvocations.Remove(this);
            if (result != null && result.Fault != null)
            {
                // The subscription is released before the fault handler runs; with a fault, the
                // proceed callbacks are never deferred.
                UnsubscribeBusyCursorSyncHandler();
                this.InvokeFaultHandler(result);
            }
            else
            {
                // In deferred mode, UnsubscribeBusyCursorSyncHandler hands
                // InvokeProceedWithCallback to the synchronizer, and that later call runs the
                // completion callbacks, so they are skipped here.
                if(!waitForProceedWithCallbackCompletion)
                {
                    UnsubscribeBusyCursorSyncHandler();
                    return;
                }
                InvokeProceedWithCallback();
            }
            // Reached on the fault path and on the non-deferred success path.
            this.InvokeInvocationCompleteCallbacks();
        }

        private void InvokeProceedWithCallback()
        {
            // If neither callback is attached yet, the chosen overload stores the result or the
            // success flag so that a later ProceedWith can use it.
            if (this.hasProceedWithResCallback)
            {
                this.InvokeCallbackAction(commandResult);
            }
            else
            {
                this.InvokeCallbackAction();
            }
            // In deferred mode InvokeContinuations returned early, so the completion callbacks run
            // here instead.
            if (!waitForProceedWithCallbackCompletion)
            {
                //NOTE: This is for refreshing the UI when proceedwith are called after await.
                //This can be fixed with better sync for proceedwith and busy curosr
                this.InvokeInvocationCompleteCallbacks();
            }
        }



        internal static void AbortActiveInvocations()
        {
            List<ServiceInvocation> invocations;
            // A snapshot is taken under the lock so that Abort runs without holding the shared
            // list.
            lock (activeInvocations) invocations = ActiveInvocations.ToList();
            foreach (var invocation in invocations)
            {
                invocation.Abort();
                lock (activeInvocations) ActiveInvocations.Remove(invocation);
            }
        }

        internal static void AbortActiveInvocationsOfFrame(Guid frameId)
        {
            List<ServiceInvocation> frameInvocations;
            // Only invocations with a matching FrameId are aborted; unlike AbortActiveInvocations,
            // this method does not remove them from the list.
            lock (activeInvocations) frameInvocations = ActiveInvocations.Where(i => i.FrameId == frameId).ToList();
            foreach(var invocation in frameInvocations)
            {
                invocation.Abort();
            }
        }

        internal static Result GetInvocationFault()
        {
            // Fallback failure result, used when no specific fault can be derived.
            return new Result
            {
                IsSuccess = false,
                Fault = new ServerInternalFault { Message = TextResources.MsgUnexpectedCommunicationError },
                ReasonForFailure = TextResources.MsgUnexpectedCommunicationError
            };
        }

        /// <summary>
        /// Marks every inner exception as handled so that Handle does not rethrow, then looks for a
        /// WCF FaultException wrapped in a CommunicationProcessingException and maps it by its
        /// sub-code name.
        /// </summary>
        private static Result HandleTaskAggregateException(AggregateException ex)
        {
            //Mark all exceptions as handled
            ex.Handle(e => true);
            //scan the exception to see if it is a WCF Fault
            FaultException firstFaultException = GetFirstFaultException(ex);

            if (firstFaultException != null)
            {
                var res = new Result { IsSuccess = false };
                // Only the sub-code "DataAccessSuspended" gets a Fault. Any other sub-code returns
                // IsSuccess false with Fault null, and InvokeContinuations sends that result down
                // the success path because it checks only Fault.
                var faultReason = firstFaultException.Code.SubCode.Name;//take it from the fault.
                switch (faultReason)
                {
                    case "DataAccessSuspended":
                        res.Fault = new DataAccessSuspendedFault { Message = firstFaultException.Reason.ToString(), Reason = faultReason };
                        break;
                    default:
                        break;
                }
                return res;

            }
            else
            {
                // No wrapped FaultException was found, so the generic communication fault is
                // returned.
                return GetInvocationFault();
            }
        }

        private static FaultException GetFirstFaultException(AggregateException ex)
        {
            // Inner exceptions are logged at Trace until the first match; only a FaultException
            // directly inside a CommunicationProcessingException counts as a match.
            foreach (var innerException in ex.InnerExceptions)
            {
                ClientContext.Instance.ExceptionHandler.Handle(innerException, ExceptionSeverity.Trace);
                var ce = innerException as CommunicationProcessingException;
                if (ce != null)
                {
                    if (ce.InnerException != null)
                    {
                        var fx = ce.InnerException as FaultException;
                        if (fx != null)
                            return fx;
                    }
                }
            }

            return null;
        }

        private void Abort()
        {
            try
            {
                // TaskThread is never set in this class, so Abort only has an effect for derived
                // types that record the thread running InnerTask.
                if (this.InnerTask != null && this.TaskThread != null)
                {
                    this.TaskThread.Abort();
                }
            }
            catch (ThreadAbortException ex)
            {
                ClientContext.Instance.Logger.LogException(LogLevel.Error, ex.Message, ex);
            }
        }


        public static void NotifyCompletionForAllInvocations(IList<ServiceInvocation> serviceInvocations, Action callback)
        {
            // Runs on a thread-pool task with one event per invocation, each set by that
            // invocation's completion callback. The callback runs on the pool thread once every
            // event is set, not on the caller's context.
            Task.Factory.StartNew(()=>
            {
                var events = new ManualResetEvent[serviceInvocations.Count];

                for (int i = 0; i < serviceInvocations.Count; i++)
                {
                    events[i] = new ManualResetEvent(false);
                    // Copies the loop variable so that each lambda sets its own event.
                    int index = i;
                    serviceInvocations[i].OnInvocationCompleted(() =>
                    {
                        events[index].Set();
                    });

                }

                WaitHandle.WaitAll(events);
                callback.Invoke();
            });
        } 

        #region IDisposable implelementation

        ~ServiceInvocation()
        {
            // The finalizer path only marks the object disposed; the list, the callbacks and the
            // event are touched only by Dispose().
            Dispose(false);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!this.isDisposed)
            {
                if (disposing)
                {
                    // Explicit disposal removes the instance from the active list, drops pending
                    // completion callbacks and disposes the wait event.
                    lock (activeInvocations) ActiveInvocations.Remove(this);
                    this.InvocationCompletedCallbacks.Clear();
                    this.faultHandlerAttachedEvent.Dispose();
                }
                this.isDisposed = true;
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }



        #endregion
    }
}
