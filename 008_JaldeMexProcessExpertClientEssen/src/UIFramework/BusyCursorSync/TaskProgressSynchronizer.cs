using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using JaldeMex.ProcessExpert.CommonResources;
// using JaldeMex.ProcessExpert.UtilitiesEssentials; (no such namespace; nothing of it is used)
using CE = JaldeMex.ProcessExpert.ClientEssentials.UIFramework;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.BusyCursorSync
{
    using Application = System.Windows.Application;

    /// <summary>
    /// The task progress synchronizer.
    /// </summary>
    public class TaskProgressSynchronizer : IBusyCursorSynchronizer, IDisposable
    {
        /// <summary>
        /// The completion callbacks list.
        /// </summary>
        private List<TaskCompletionCallback> completionCallbacks;

        /// <summary>
        /// The disposed value.
        /// </summary>
        private bool isDisposed;
        /// <summary>
        /// The get or sets the client operation ID.
        /// </summary>
        public Guid InvocationId { get; set; }

        /// <summary>
        /// OnSynchronize runs on the UI dispatcher once every subscriber has completed.
        /// </summary>
        public Action OnSynchronize { get; set; }
        private readonly object lockObj = new object();
        /// <summary>
        /// Initializes a new instance of the <see cref="TaskProgressSynchronizer"/> class.
        /// </summary>
        public TaskProgressSynchronizer(Guid invocationId)
        {
            this.InvocationId = invocationId;
            this.completionCallbacks = new List<TaskCompletionCallback>();            
        }

        /// <summary>
        /// Subscribes the specific busy indicator instance into this synchronizer.
        /// </summary>
        /// <param name="callback">The callback delegate.</param>
        /// <returns>The subscription ID used to unsubscribe in the future.</returns>
        public Guid Subscribe(Action callback)
        {
            // Each subscription gets a new ID, so the same callback can be subscribed more than
            // once and is then invoked once for each subscription.
            var busySubscriptionId = Guid.NewGuid();
           

            lock (lockObj)
            {
                // New subscriptions start in the Start status and keep the synchronizer from
                // completing until they are unsubscribed.
                this.completionCallbacks.Add(new TaskCompletionCallback
                {
                    BusyAction = callback,
                    Status = SyncTargetStatus.Start,
                    BusySubscriptionId = busySubscriptionId
                });
            }



            return busySubscriptionId;
        }

        /// <summary>
        /// Unsubscribes the busy indicator for the specific subscription.
        /// </summary>
        /// <param name="subscriptionId">The subscription ID.</param>
        public void Unsubscribe(Guid subscriptionId)
        {
            lock (lockObj)
            {
                // An unknown ID marks nothing, but the completion check below still runs.
                var callback = this.completionCallbacks.FirstOrDefault(cbk => cbk.BusySubscriptionId == subscriptionId);
                if (callback != null)
                {
                    callback.Status = SyncTargetStatus.Completed;
                }

                // The check runs under the lock, so callbacks and removal happen while the lock is
                // held. If the list is empty, All returns true and synchronization runs anyway. A
                // later Unsubscribe after completion runs it again.
                if (this.completionCallbacks.All(x => x.Status == SyncTargetStatus.Completed))
                {
                    this.Synchronize();
                }
            }
        }

        /// <summary>
        /// Performs the callback stack invocation.
        /// </summary>
        private void Synchronize()
        {
            
            
            // The trace is written only when more than one callback took part.
            if (this.completionCallbacks != null && this.completionCallbacks.Count>1)
            {
                CE.ClientContext.Instance.Logger.Trace(CultureInfo.InvariantCulture, "Busy Cursor Target and Notification Synchronize COMPLETED for operation Id: {0}", this.InvocationId);
            }
            foreach (var callback in this.completionCallbacks)
            {
                // Busy actions run on the thread that made the last Unsubscribe, not necessarily
                // the UI thread. If one throws, the callbacks after it, OnSynchronize and the
                // removal are all skipped.
                callback.BusyAction.Invoke();
            }

            // OnSynchronize is queued on the UI dispatcher without waiting, so the lock is not
            // held while blocking on the UI thread.
            Application.Current.Dispatcher.BeginInvoke((Action)(() =>
            {
                if (this.OnSynchronize != null)
                {
                    this.OnSynchronize();
                }
            }));
            // The synchronizer removes itself from the manager by invocation ID, but this does not
            // dispose it.
            BusyCursorsSyncManager.Instance.RemoveSyncable(this.InvocationId);
        }

        #region IDisposable members

        /// <summary>
        /// Finalizes an instance of the <see cref="TaskProgressSynchronizer"/> class.
        /// </summary>
        ~TaskProgressSynchronizer()
        {
            // The finalizer path only sets the disposed flag and leaves the list alone.
            this.Dispose(false);
        }

        /// <summary>
        /// Disposes the object for mutable and immutable elements.
        /// </summary>
        /// <param name="disposing">Value indicating whether to dispose mutable elements or not.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Disposing twice has no further effect.
            if (!this.isDisposed)
            {
                if (disposing)
                {
                    // Dispose mutable elements 
                    this.completionCallbacks.Clear();
                }

                // Dispose immutable elements 
                this.isDisposed = true;
            }
        }

        /// <summary>
        /// Disposes the object for all its elements (mutable and immutable).
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
