using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Locking;
using JaldeMex.ProcessExpert.Data.Notification;
using JaldeMex.ProcessExpert.FoundationEssentials.Messaging;

namespace JaldeMex.ProcessExpert.FoundationEssentials.Services
{
    /// <summary>
    /// A client's editing session (in-memory long edition) on a system: one transaction of the
    /// data store kept open across the calls that name it (header InMemoryLongEditionID). What
    /// its commands do stays uncommitted until the client commits it (or saves and goes on); a
    /// command that fails, or a rollback, drops the whole edition's changes. Each end is published
    /// as a <see cref="ServiceExecutionCompletionNotification"/> on the message bus; after each job
    /// it keeps, its pending changes go to the clients tagged with its id (their copies under it).
    /// </summary>
    public sealed class EditingSession
    {
        private static readonly ConcurrentDictionary<Guid, EditingSession> Open = new ConcurrentDictionary<Guid, EditingSession>();

        private EditingSession(Guid id, string system, IDataProvider dataProvider)
        {
            this.Id = id;
            this.System = system;
            this.DataProvider = dataProvider;
        }

        public Guid Id { get; private set; }

        public string System { get; private set; }

        public IDataProvider DataProvider { get; private set; }

        /// <summary>Takes the changes the running job leaves in the edition, once it is kept (its undo step).</summary>
        internal Action<IList<EntityChange>> Kept { get; set; }

        public static EditingSession Start(ServiceHub hub, string system)
        {
            var session = new EditingSession(Guid.NewGuid(), system, hub.DataProviderFactory(system));
            Open[session.Id] = session;
            return session;
        }

        public static EditingSession Find(Guid id)
        {
            EditingSession session;
            return id != Guid.Empty && Open.TryGetValue(id, out session) ? session : null;
        }

        /// <summary>
        /// Runs a job of the edition: what it did stays (uncommitted) in the edition. A job that
        /// throws or asks not to commit (DoNotCommit, as a failed command does) rolls back the
        /// edition's changes so far, which goes on empty; a job that only answers false (a query,
        /// a command that can't execute) leaves the edition as it was. Jobs of one edition run one
        /// at a time.
        /// </summary>
        public bool Run(ServiceHub hub, ContextInfo info, ILockProvider lockProvider, Func<SvcExecutionContext, bool> job)
        {
            lock (this)
            {
                var edition = this.DataProvider as Context;
                edition?.Checkpoint();
                this.Kept = null;
                var context = new SvcExecutionContext(hub, this.DataProvider, lockProvider, info);
                bool done;
                try
                {
                    done = hub.Within(context, () => job(context));
                }
                catch
                {
                    this.End(hub, info, TransactionStatus.Abort, true);
                    throw;
                }

                if (context.CommitSuppressed)
                {
                    this.End(hub, info, TransactionStatus.Abort, true);
                    return false;
                }

                if (done)
                {
                    var kept = edition?.Checkpoint();
                    hub.Within(context, () =>
                    {
                        if (kept != null && kept.Count > 0)
                        {
                            this.Kept?.Invoke(kept);
                        }

                        hub.MessageBus.Publish<object, ServiceExecutionCompletionNotification>(hub, new ServiceExecutionCompletionNotification(this.Id, TransactionStatus.Success));
                        var pending = edition == null ? new List<DataChange>() : edition.PendingChanges.Cast<DataChange>().ToList();
                        if (pending.Count > 0)
                        {
                            hub.ClientNotificationPublisher.PushNotification(info.ClientId, new CommittedChanges { Database = edition.Database, Changes = pending, EditingSessionId = this.Id });
                        }

                        return true;
                    });
                }

                return done;
            }
        }

        /// <summary>
        /// Commits (<paramref name="commit"/>) or rolls back what the edition did; it stays open
        /// when <paramref name="keepOpen"/>.
        /// </summary>
        public void End(ServiceHub hub, ContextInfo info, TransactionStatus status, bool keepOpen)
        {
            lock (this)
            {
                var context = new SvcExecutionContext(hub, this.DataProvider, null, info);
                hub.Within(context, () =>
                {
                    context.EndTransaction(status == TransactionStatus.Commit);
                    hub.MessageBus.Publish<object, ServiceExecutionCompletionNotification>(hub, new ServiceExecutionCompletionNotification(this.Id, status));
                    return true;
                });
                if (!keepOpen)
                {
                    EditingSession removed;
                    Open.TryRemove(this.Id, out removed);
                    (this.DataProvider as IDisposable)?.Dispose();
                }
            }
        }
    }
}
