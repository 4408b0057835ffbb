using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using System;
using System.Collections.Generic;
using System.Linq;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Locking;
using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;

namespace JaldeMex.ProcessExpert.FoundationEssentials.Services
{
    public interface ISvcExecutionContext
    {
        IDataProvider DataProvider { get; }

        AuditProvider AuditProvider { get; }

        IServiceHub ServiceHub { get; }

        ContextInfo Info { get; }

        ILockProvider LockProvider { get; }

        IResourceProvider ResourceProvider { get; }

        bool IsCancellationRequested { get; }

        void NotifyClient(NotificationItemBase notification, bool afterCommit = true);

        void ExecuteOnTransactionEnd(Action action);

        void ExecuteIfTransactionCommitted(Action action);

        void ExecuteIfTransactionAborted(Action action);

        void CommitServiceTransaction(string action, string message, Guid callerId, bool notifyClients);

        void DoNotCommit();
    }

    /// <summary>
    /// What a server job sees while it runs: its data store, audit, locks, the caller and the
    /// service hub. One per thread; set by the command service (or an execution context scope).
    /// </summary>
    public class SvcExecutionContext : ISvcExecutionContext
    {
        [ThreadStatic]
        private static SvcExecutionContext current;

        private static readonly System.Collections.Concurrent.ConcurrentDictionary<string, string> suspended = new System.Collections.Concurrent.ConcurrentDictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        private readonly List<Action> onEnd = new List<Action>();

        /// <summary>
        /// Stops the commands on <paramref name="database"/> (a backup or restore works on its files):
        /// until ResumeDatabaseActions, a command sent for it fails with <paramref name="reason"/>.
        /// </summary>
        public static void SuspendDatabaseActions(string database, string reason)
        {
            suspended[database] = reason;
        }

        public static void ResumeDatabaseActions(string database)
        {
            string reason;
            suspended.TryRemove(database, out reason);
        }

        /// <summary>Why commands on <paramref name="database"/> are suspended; null when they are not.</summary>
        public static string SuspensionOf(string database)
        {
            string reason;
            return database != null && suspended.TryGetValue(database, out reason) ? reason : null;
        }
        private readonly List<Action> onCommit = new List<Action>();
        private readonly List<Action> onAbort = new List<Action>();
        private readonly List<NotificationItemBase> pending = new List<NotificationItemBase>();
        private readonly List<Action> preCommit = new List<Action>();

        // Each entity change is published once in its state, with the changes its handlers make after it.
        private readonly Dictionary<Data.Notification.EntityChange, EntityState> published = new Dictionary<Data.Notification.EntityChange, EntityState>();

        static SvcExecutionContext()
        {
            // A commit the job makes on its data provider itself publishes what it holds first, as the transaction's end does.
            Context.Committing = c => (current != null && current.DataProvider == c ? current : null)?.RunPreCommit();
        }

        public SvcExecutionContext(IServiceHub serviceHub, IDataProvider dataProvider, ILockProvider lockProvider, ContextInfo info)
        {
            this.ServiceHub = serviceHub;
            this.DataProvider = dataProvider;
            this.LockProvider = lockProvider;
            this.Info = info ?? new ContextInfo();
            this.AuditProvider = new AuditProvider(this);
        }

        public static SvcExecutionContext Current
        {
            get { return current; }
        }

        public IDataProvider DataProvider { get; private set; }

        public AuditProvider AuditProvider { get; private set; }

        /// <summary>Puts <paramref name="auditProvider"/> in place of the job's audit (for instance a NullAuditProvider, then the one it replaced).</summary>
        public void SetAuditProvider(IAuditProvider auditProvider)
        {
            this.AuditProvider = (AuditProvider)auditProvider;
        }

        public IServiceHub ServiceHub { get; private set; }

        public ContextInfo Info { get; private set; }

        public ILockProvider LockProvider { get; private set; }

        public IResourceProvider ResourceProvider
        {
            get { return this.ServiceHub.ResourceProvider; }
        }

        /// <summary>The invocations a client asked to stop (IHostingService.CancelInvocation) while they run.</summary>
        private static readonly System.Collections.Concurrent.ConcurrentDictionary<Guid, bool> cancelledInvocations = new System.Collections.Concurrent.ConcurrentDictionary<Guid, bool>();

        public static void Cancel(Guid invocationId)
        {
            cancelledInvocations[invocationId] = true;
        }

        /// <summary>The invocation has ended: a stop asked for it no longer applies.</summary>
        public static void Forget(Guid invocationId)
        {
            bool unused;
            cancelledInvocations.TryRemove(invocationId, out unused);
        }

        private bool cancellationRequested;

        /// <summary>Set by the job itself, or asked by the client for the invocation the context runs.</summary>
        public bool IsCancellationRequested
        {
            get { return this.cancellationRequested || (this.Info != null && this.Info.InvocationInfo != null && cancelledInvocations.ContainsKey(this.Info.InvocationInfo.InvocationId)); }
            set { this.cancellationRequested = value; }
        }

        /// <summary>
        /// True once DoNotCommit was called: the transaction ends in a rollback.
        /// </summary>
        public bool CommitSuppressed { get; private set; }

        /// <summary>
        /// Makes <paramref name="context"/> the current one of this thread and returns the one it replaces.
        /// </summary>
        public static SvcExecutionContext SetCurrent(SvcExecutionContext context)
        {
            SvcExecutionContext previous = current;
            current = context;
            return previous;
        }

        public void NotifyClient(NotificationItemBase notification, bool afterCommit = true)
        {
            if (notification.OriginClient == Guid.Empty)
            {
                notification.OriginClient = this.Info.ClientId;
            }

            if (afterCommit && !notification.DispatchImmediately)
            {
                this.pending.Add(notification);
            }
            else
            {
                this.ServiceHub.ClientNotificationPublisher.PushNotification(this.Info.ClientId, notification);
            }
        }

        public void ExecuteOnTransactionEnd(Action action)
        {
            this.onEnd.Add(action);
        }

        public void ExecuteIfTransactionCommitted(Action action)
        {
            this.onCommit.Add(action);
        }

        public void ExecuteIfTransactionAborted(Action action)
        {
            this.onAbort.Add(action);
        }

        /// <summary>
        /// Publishes <paramref name="message"/> on the message bus just before the transaction commits
        /// (not at all when it is rolled back).
        /// </summary>
        public void RaisePreCommitEvent<TSource, TMessage>(TSource source, TMessage message)
        {
            this.preCommit.Add(() => this.ServiceHub.MessageBus.Publish(source, message));
        }

        public void DoNotCommit()
        {
            this.CommitSuppressed = true;
        }

        /// <summary>
        /// Commits what the job did so far and goes on in a fresh transaction.
        /// </summary>
        public void CommitServiceTransaction(string action, string message, Guid callerId, bool notifyClients)
        {
            this.RunPreCommit();
            this.DataProvider.Commit();
            if (!string.IsNullOrEmpty(message))
            {
                this.AuditProvider.Record(action, string.Empty, string.Empty, message);
            }

            this.Publish(notifyClients);
        }

        /// <summary>
        /// Drops what the job did so far on <paramref name="database"/> (this context's system) and
        /// goes on in a fresh transaction; the notifications it had queued are dropped too.
        /// </summary>
        public void RollbackServiceTransaction(string database, Guid callerId)
        {
            if (string.IsNullOrEmpty(database) || string.Equals(database, this.DataProvider.Database, StringComparison.OrdinalIgnoreCase))
            {
                this.DataProvider.Rollback();
                this.pending.Clear();
            }
        }

        /// <summary>
        /// Ends the transaction: commits it, or rolls it back when <paramref name="commit"/> is false
        /// or DoNotCommit was called, then runs the registered end actions and publishes the
        /// client notifications of a committed transaction. Returns true when it committed.
        /// </summary>
        public bool EndTransaction(bool commit)
        {
            commit = commit && !this.CommitSuppressed;
            try
            {
                if (commit)
                {
                    this.RunPreCommit();
                    this.DataProvider.Commit();
                    this.AuditProvider.Flush();
                }
                else
                {
                    this.preCommit.Clear();
                    this.DataProvider.Rollback();
                    this.pending.Clear();
                }
            }
            catch
            {
                commit = false;
                this.pending.Clear();
                throw;
            }
            finally
            {
                Run(commit ? this.onCommit : this.onAbort);
                Run(this.onEnd);
            }

            this.Publish(true);
            return commit;
        }

        private void RunPreCommit()
        {
            var context = this.DataProvider as Context;
            while (true)
            {
                while (this.preCommit.Count > 0)
                {
                    Action raise = this.preCommit[0];
                    this.preCommit.RemoveAt(0);
                    raise();
                }

                EntityState state;
                var changes = context == null ? new List<Data.Notification.EntityChange>()
                    : context.PendingChanges.Where(c => c.State != EntityState.Unchanged && (!published.TryGetValue(c, out state) || state != c.State)).ToList();
                if (changes.Count == 0)
                {
                    return;
                }

                foreach (var change in changes)
                {
                    published[change] = change.State;
                    this.ServiceHub.MessageBus.Publish(change.Entity, change);
                }
            }
        }

        private void Publish(bool notifyClients)
        {
            if (notifyClients)
            {
                foreach (NotificationItemBase notification in this.pending)
                {
                    this.ServiceHub.ClientNotificationPublisher.PushNotification(this.Info.ClientId, notification);
                }
            }

            this.pending.Clear();
        }

        private static void Run(List<Action> actions)
        {
            Action[] copy = actions.ToArray();
            actions.Clear();
            foreach (Action action in copy)
            {
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    Services.ServiceHub.Instance.Logger.Error(ex, "Transaction end action failed");
                }
            }
        }
    }

    /// <summary>
    /// Who called and for what, as a job hands it on to the scopes it opens.
    /// </summary>
    public interface IContextInfo
    {
        IClientSession Session { get; }

        InvocationInfo InvocationInfo { get; }

        Guid ClientId { get; }

        string System { get; }
    }

    /// <summary>
    /// Who called and for what: the client session, the system (database) and the invocation.
    /// </summary>
    public class ContextInfo : IContextInfo
    {
        public ContextInfo()
        {
            this.InvocationInfo = new InvocationInfo { InvocationId = Guid.NewGuid() };
        }

        public ContextInfo(IClientSession session, string system, string domain, InvocationInfo invocationInfo, Guid clientId, Guid callerId, string clientMachineName)
        {
            this.Session = session;
            this.System = system;
            this.Domain = domain;
            this.InvocationInfo = invocationInfo ?? new InvocationInfo();
            this.ClientId = clientId;
            this.CallerId = callerId;
            this.ClientMachineName = clientMachineName;
        }

        public IClientSession Session { get; set; }

        public InvocationInfo InvocationInfo { get; set; }

        public Guid ClientId { get; set; }

        public Guid CallerId
        {
            get { return this.InvocationInfo.CallerId; }
            set { this.InvocationInfo.CallerId = value; }
        }

        public string ClientMachineName { get; set; }

        public string System { get; set; }

        public string Domain { get; set; }

        /// <summary>
        /// The same caller on another system (database).
        /// </summary>
        public ContextInfo For(string system)
        {
            return new ContextInfo
            {
                Session = this.Session,
                ClientId = this.ClientId,
                ClientMachineName = this.ClientMachineName,
                System = system,
                Domain = this.Domain,
                InvocationInfo = new InvocationInfo { InvocationId = this.InvocationInfo.InvocationId, CallerId = this.InvocationInfo.CallerId, Database = system }
            };
        }
    }

    /// <summary>
    /// Server resources (tool slots) a job may ask about.
    /// </summary>
    public interface IResourceProvider
    {
        bool IsToolSlotReleased(string toolSlotIdentity);
    }
}
