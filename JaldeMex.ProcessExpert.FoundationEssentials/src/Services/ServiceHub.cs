using System;
using System.Collections.Generic;
using System.Linq;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Locking;
using JaldeMex.ProcessExpert.Data.Notification;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.Licensing;
using JaldeMex.ProcessExpert.FoundationEssentials.Messaging;
using NLog;

namespace JaldeMex.ProcessExpert.FoundationEssentials.Services
{
    public interface IServiceHub
    {
        Logger Logger { get; }

        MessageBus MessageBus { get; }

        ILicenseManager LicenseManager { get; }

        SessionManager SessionManager { get; }

        ExtensionManager ExtensionManager { get; }

        CommandRegistry CommandRegistry { get; }

        IServiceConfiguration Configuration { get; }

        ClientFeedbackProvider ClientFeedbackProvider { get; }

        ClientNotificationPublisher ClientNotificationPublisher { get; }

        IResourceProvider ResourceProvider { get; }

        object AuthenticationService { get; }

        Func<string, string> SystemNameResolver { get; set; }

        ProcessSynchronizer ProcessSynchronizer { get; }

        UndoRedoServiceProvider UndoRedoServiceProvider { get; }

        ISvcExecutionContextScope CreateNewExecutionContextScope(string system, ContextInfo info = null);

        IMultiCommitContextScope CreateNewMultiCommitContextScope(string system, IContextInfo info);
    }

    /// <summary>
    /// Reads the server's settings (the service's config file).
    /// </summary>
    public interface IServiceConfiguration
    {
        string GetParameterValue(string path, string name);
    }

    /// <summary>
    /// The server's services, one per process. The server start fills in the data store
    /// (DataProviderFactory, LockProviderFactory), the configuration and the authentication service.
    /// </summary>
    public class ServiceHub : IServiceHub
    {
        private static ServiceHub instance = new ServiceHub();

        public ServiceHub()
        {
            this.Logger = LogManager.GetLogger("Server");
            this.MessageBus = new MessageBus();
            this.LicenseManager = new LicenseManager();
            this.SessionManager = new SessionManager();
            this.ExtensionManager = new ExtensionManager();
            this.ClientFeedbackProvider = new ClientFeedbackProvider();
            this.ClientNotificationPublisher = new ClientNotificationPublisher(this.SessionManager);
            this.SystemNameResolver = name => name;
        }

        public static ServiceHub Instance
        {
            get { return instance; }
            protected set { instance = value; }
        }

        /// <summary>Opens the data store of a system (database) for one transaction.</summary>
        public Func<string, IDataProvider> DataProviderFactory { get; set; }

        /// <summary>Gives the lock provider of a transaction, for the caller's session.</summary>
        public Func<IDataProvider, ContextInfo, ILockProvider> LockProviderFactory { get; set; }

        public Logger Logger { get; private set; }

        public MessageBus MessageBus { get; private set; }

        public ILicenseManager LicenseManager { get; set; }

        public SessionManager SessionManager { get; private set; }

        public ExtensionManager ExtensionManager { get; private set; }

        public CommandRegistry CommandRegistry { get; } = new CommandRegistry();

        public IServiceConfiguration Configuration { get; set; }

        public ClientFeedbackProvider ClientFeedbackProvider { get; private set; }

        public ClientNotificationPublisher ClientNotificationPublisher { get; private set; }

        public IResourceProvider ResourceProvider { get; set; }

        public object AuthenticationService { get; set; }

        public Func<string, string> SystemNameResolver { get; set; }

        public ProcessSynchronizer ProcessSynchronizer { get; } = new ProcessSynchronizer();

        public UndoRedoServiceProvider UndoRedoServiceProvider { get; } = new UndoRedoServiceProvider();

        public ISvcExecutionContextScope CreateNewExecutionContextScope(string system, ContextInfo info = null)
        {
            return new ExecutionContextScope(this, system, info);
        }

        public IMultiCommitContextScope CreateNewMultiCommitContextScope(string system, IContextInfo info)
        {
            return new ExecutionContextScope(this, system, (ContextInfo)info);
        }

        /// <summary>
        /// Opens the jobs' data store: PostgreSQL through <paramref name="connectionString"/> (Npgsql's,
        /// without Database). Each transaction gets a context of its own, owner of its locks is the
        /// caller's session, and what each commit wrote is pushed to the clients.
        /// </summary>
        public void UseDataStore(string connectionString)
        {
            this.DataProviderFactory = system => new Context(connectionString, system);
            this.LockProviderFactory = (dataProvider, info) =>
            {
                var context = dataProvider as Context;
                if (context != null && info.Session != null)
                {
                    context.OwnerId = info.Session.SessionId.ToString();
                }

                return dataProvider as ILockProvider;
            };
            Context.CommittedChanges -= this.OnCommitted;
            Context.CommittedChanges += this.OnCommitted;
        }

        private void OnCommitted(object sender, CommittedEventArgs e)
        {
            if (e.Changes == null || e.Changes.Count == 0)
            {
                return;
            }

            SvcExecutionContext current = SvcExecutionContext.Current;
            var changes = new CommittedChanges { Database = e.Context.Database, Changes = e.Changes.Cast<DataChange>().ToList() };
            bool editionEnd = current != null && EditingSession.Find(current.Info.InvocationInfo.InMemoryLongEditionId)?.DataProvider == e.Context;
            this.ClientNotificationPublisher.PushCommittedChanges(current == null ? Guid.Empty : current.Info.ClientId, changes, editionEnd);
        }

        /// <summary>
        /// Runs <paramref name="job"/> as the current execution context of this thread on a
        /// transaction of its own: committed when the job returns true, rolled back when it returns
        /// false or throws. The previous context is restored afterwards. Returns true if committed.
        /// </summary>
        public bool Run(string system, ContextInfo info, Func<SvcExecutionContext, bool> job)
        {
            if (this.DataProviderFactory == null)
            {
                throw new InvalidOperationException("The server's data store is not opened.");
            }

            info = info ?? new ContextInfo { System = system };
            EditingSession edition = EditingSession.Find(info.InvocationInfo.InMemoryLongEditionId);
            if (edition != null && string.Equals(edition.System, system, StringComparison.OrdinalIgnoreCase))
            {
                return edition.Run(this, info, this.LockProviderFactory == null ? null : this.LockProviderFactory(edition.DataProvider, info), job);
            }

            IDataProvider dataProvider = this.DataProviderFactory(system);
            ILockProvider lockProvider = this.LockProviderFactory == null ? null : this.LockProviderFactory(dataProvider, info);
            var context = new SvcExecutionContext(this, dataProvider, lockProvider, info);
            // The commit or rollback is announced in the transaction's context (identifier pools, licence capacity).
            context.ExecuteIfTransactionCommitted(() => this.MessageBus.Publish<object, ServiceExecutionCompletionNotification>(this, new ServiceExecutionCompletionNotification(info.InvocationInfo.InvocationId, TransactionStatus.Commit)));
            context.ExecuteIfTransactionAborted(() => this.MessageBus.Publish<object, ServiceExecutionCompletionNotification>(this, new ServiceExecutionCompletionNotification(info.InvocationInfo.InvocationId, TransactionStatus.Abort)));
            try
            {
                return this.Within(context, () =>
                {
                    bool commit;
                    try
                    {
                        commit = job(context);
                    }
                    catch
                    {
                        context.EndTransaction(false);
                        throw;
                    }

                    return context.EndTransaction(commit);
                });
            }
            finally
            {
                // The transaction is over: locks of its scope taken after its commit (a new
                // instance locks itself once committed) end with it.
                (dataProvider as Context)?.ReleaseLocks(((Context)dataProvider).Id);
                (dataProvider as IDisposable)?.Dispose();
            }
        }

        /// <summary>
        /// Runs <paramref name="job"/> with <paramref name="context"/> as the current execution
        /// context (and its data provider as the current data context) of this thread; the
        /// previous ones are restored afterwards.
        /// </summary>
        public T Within<T>(SvcExecutionContext context, Func<T> job)
        {
            SvcExecutionContext previous = SvcExecutionContext.SetCurrent(context);
            Context previousData = Context.Current;
            Context.Current = context.DataProvider as Context;
            try
            {
                return job();
            }
            finally
            {
                SvcExecutionContext.SetCurrent(previous);
                Context.Current = previousData;
            }
        }
    }

    /// <summary>
    /// The server extensions loaded at start, handed out by the type asked for.
    /// </summary>
    public class ExtensionManager
    {
        private readonly List<object> extensions = new List<object>();

        public void Register(object extension)
        {
            lock (this.extensions)
            {
                this.extensions.Add(extension);
            }
        }

        public IEnumerable<T> GetExtension<T>(Type requester)
        {
            lock (this.extensions)
            {
                return this.extensions.OfType<T>().ToList();
            }
        }

        public IEnumerable<object> GetExtensions()
        {
            lock (this.extensions)
            {
                return this.extensions.ToList();
            }
        }
    }
}
