/*
 * Tracks one closable target's closing attempt, which may include background work and the closings
 * of child results, and decides when that attempt has finished or been cancelled. A new result
 * counts as closed. BeginClosure marks the target as closing and can run work on a long-running
 * task, and AttachInner adds unfinished child results; while either is pending, IsClosed is false.
 * Tasks queued with ExecuteOnSuccess run on the UI dispatcher at commit. AsyncCloseCompleted is
 * raised on both commit and cancel, so a parent result can react.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    public partial class ClosureResult
    {
        private bool isAsyncClosing;
        private bool isClosed;
        /// <summary>
        /// Pending child results; a non-empty list alone makes IsAsyncClosing true.
        /// </summary>
        private List<ClosureResult> innerClosureResults = new List<ClosureResult>();
        private readonly ICloseable target;

        public event EventHandler AsyncCloseCompleted;

        protected virtual void OnAsyncCloseCompleted()
        {
            var handler = AsyncCloseCompleted;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private readonly List<Action> completionTasks = new List<Action>();

        public ClosureResult(ICloseable target)
        {
            this.target = target;
            isAsyncClosing = false;
            isClosed = true;
        }

        public void BeginClosure(Action closureTask)
        {
            ClientContext.Instance.Logger.Trace(CultureInfo.InvariantCulture, "{0}#{1}", target.GetType().Name, target.GetHashCode());

            target.IsClosing = true;

            if (closureTask == null)
            {
                return;
            }

            var task = new System.Threading.Tasks.Task(closureTask, System.Threading.Tasks.TaskCreationOptions.LongRunning);
            // On failure the exception goes to the handler and the closure is cancelled. On
            // success the async flag is cleared first, because CommitClosure returns early while
            // IsClosed is false.
            task.ContinueWith(t =>
            {
                if (t.Exception != null)
                {
                    ClientContext.Instance.ExceptionHandler.Handle(t.Exception.Flatten());
                    CancelClosure();
                }
                else
                {
                    IsAsyncClosing = false;
                    CommitClosure();
                }
            }).ContinueWith(t2 =>
            {
                // Runs only when the first continuation itself threw, for example from
                // CancelClosure or CommitClosure, so that exception is still handled.
                if (t2.Exception != null)
                {
                    ClientContext.Instance.ExceptionHandler.Handle(t2.Exception.Flatten());
                }
            }, System.Threading.Tasks.TaskContinuationOptions.OnlyOnFaulted);

            // Asynchronously run and commit the closure: NOT on the UI thread
            IsAsyncClosing = true;
            // The flag is set before Start, so the continuation's reset cannot happen ahead of it.
            task.Start();
        }

        public bool IsClosed
        {
            get { return isClosed && !IsAsyncClosing; }
            private set
            {
                // Setting true takes effect only while the result is already closed or async
                // closing; setting false is unconditional.
                if (value)
                {
                    lock (this)
                    {
                        if (isClosed || IsAsyncClosing)
                        {
                            isClosed = true;
                        }
                    }
                }
                else
                {
                    isClosed = false;
                }
            }
        }

        public bool IsAsyncClosing
        {
            get { return innerClosureResults.Count > 0 || isAsyncClosing; }
            private set
            {
                if (value)
                {
                    lock (this)
                    {
                        if (isClosed || IsAsyncClosing)
                        {
                            isAsyncClosing = true;
                        }
                    }
                }
                else
                {
                    isAsyncClosing = false;
                }
            }
        }

        public void AttachInner(IList<ClosureResult> innerTasks)
        {
            if (innerTasks == null)
            {
                throw new ArgumentNullException("innerTasks");
            }

            lock (this)
            {
                // An empty list, or one whose results are all closed, adds nothing.
                if (innerTasks.All(i => i.IsClosed))
                {
                    return;
                }

                foreach (var item in innerTasks)
                {
                    if (!item.IsClosed)
                    {
                        item.AsyncCloseCompleted += InnerOnAsyncCloseCompleted;
                        innerClosureResults.Add(item);
                    }
                }
            }
        }

        private void InnerOnAsyncCloseCompleted(object sender, EventArgs eventArgs)
        {
            ClientContext.Instance.Logger.Trace(CultureInfo.InvariantCulture, "{0}#{1}", target.GetType().Name, target.GetHashCode());

            bool commit = false;
            // A child that finished without closing cancels this result. A closed child commits
            // this result only when it was the last pending child and no work of this result's own
            // is still running.
            lock (this)
            {
                ClosureResult result = (ClosureResult)sender;

                innerClosureResults.Remove(result);
                if (!result.IsClosed)
                {
                    CancelClosure();
                }
                else if (IsClosed)
                {
                    commit = true;
                }
            }

            // Commit runs outside the lock, so the lock is not held while Dispatcher.Invoke waits
            // for the UI thread.
            if (commit)
            {
                CommitClosure();
            }
        }

        public void CancelClosure()
        {
            ClientContext.Instance.Logger.Trace(CultureInfo.InvariantCulture, "{0}#{1}", target.GetType().Name, target.GetHashCode());

            lock (this)
            {
                IsClosed = false;
                IsAsyncClosing = false;
                target.IsClosing = false;
                innerClosureResults.Clear();
                completionTasks.Clear();
                // Raised on cancel as well; a parent's handler then sees IsClosed false and
                // cancels itself in turn.
                OnAsyncCloseCompleted();
            }
        }

        private void CommitClosure()
        {
            if (!IsClosed)
            {
                return;
            }

            ClientContext.Instance.Logger.Trace(CultureInfo.InvariantCulture, "{0}#{1}", target.GetType().Name, target.GetHashCode());

            // Invoke blocks until the queued tasks have run on the UI thread, so the list is
            // cleared and parents are notified only afterwards.
            System.Windows.Application.Current.Dispatcher.Invoke(
                new Action(() =>
                {
                    foreach (var task in completionTasks)
                    {
                        task();
                    }
                }));

            completionTasks.Clear();

            OnAsyncCloseCompleted();
        }

        public void ExecuteOnSuccess(Action task)
        {
            lock (this)
            {
                // If the result is already closed, the task is posted to the dispatcher at once.
                // Otherwise it waits for commit, and it is dropped if the closure is cancelled.
                if (IsClosed)
                {
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(task);
                }
                else
                {
                    lock (completionTasks)
                    {
                        completionTasks.Add(task);
                    }
                }
            }
        }
    }
}
