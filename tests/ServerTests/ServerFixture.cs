using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.Kernel;
using JaldeMex.ProcessExpert.ServerManager.ServerManagerControl;
using Xunit;
using Xunit.Abstractions;

[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: TestCollectionOrderer("JaldeMex.ProcessExpert.Tests.ClassesByName", "JaldeMex.ProcessExpert.Tests")]

namespace JaldeMex.ProcessExpert.Tests
{
    /// <summary>
    /// Runs the test classes in the order of their names (xunit's own order changes from run to run), so that
    /// a run repeats the one before.
    /// </summary>
    public sealed class ClassesByName : ITestCollectionOrderer
    {
        public System.Collections.Generic.IEnumerable<ITestCollection> OrderTestCollections(System.Collections.Generic.IEnumerable<ITestCollection> collections)
        {
            return System.Linq.Enumerable.OrderBy(collections, c => c.DisplayName, StringComparer.Ordinal);
        }
    }

    /// <summary>
    /// The server started as ServerConsole starts it, on databases of its own (a prefix of their
    /// own), and a client of its command service.
    /// </summary>
    public sealed class ServerFixture : IDisposable, ICommandServiceCallback
    {
        public const string ConnectionString = "Host=localhost;Port=5432;Username=processexpert;Password=processexpert";

        private readonly DuplexChannelFactory<ICommandService> factory;
        private readonly ChannelFactory<IQueryService> queryFactory;
        private readonly ChannelFactory<IEditingSessionService> editingFactory;

        public ServerFixture()
        {
            UseDatabasesOfItsOwn();
            ServiceManager.Start(null);
            Register(SessionId);
            factory = new DuplexChannelFactory<ICommandService>(new InstanceContext(this), WcfBindingHelper.CreateTcpIpBindingWithNoSecurityMaxTimeout(),
                new EndpointAddress(Handler.Addresses[typeof(ICommandService)]));
            Commands = factory.CreateChannel();
            // Mono's channel connects when made but sends its preamble only when opened, and the service's listener
            // takes no other client (ApplicationTests' SendAnswering) until it has read it: opened now.
            ((ICommunicationObject)Commands).Open();
            queryFactory = new ChannelFactory<IQueryService>(WcfBindingHelper.CreateTcpIpBindingWithNoSecurityMaxTimeout(),
                new EndpointAddress(Handler.Addresses[typeof(IQueryService)]));
            Queries = queryFactory.CreateChannel();
            ((ICommunicationObject)Queries).Open();
            editingFactory = new ChannelFactory<IEditingSessionService>(WcfBindingHelper.CreateTcpIpBindingWithNoSecurityMaxTimeout(),
                new EndpointAddress(Handler.Addresses[typeof(IEditingSessionService)]));
            EditingSessions = editingFactory.CreateChannel();
            ((ICommunicationObject)EditingSessions).Open();
        }

        private static long installations;

        /// <summary>
        /// Names the databases the server opens from now on with a prefix of their own. One process plays
        /// many installations: the Global database of each hands keys past the earlier ones', since what the
        /// server keeps by a template's key (its compiled assembly, the cache of compiled templates) outlives them.
        /// </summary>
        public static void UseDatabasesOfItsOwn()
        {
            Context.DatabasePrefix = "pe_test_" + Guid.NewGuid().ToString("N").Substring(0, 8) + "_";
            new Context(ConnectionString, Context.GlobalName).CreateDatabase(Context.GlobalName);
            using (var connection = new Npgsql.NpgsqlConnection(ConnectionString + ";Database=" + Context.SqlDatabaseName(Context.GlobalName) + ";Enlist=false"))
            using (var command = new Npgsql.NpgsqlCommand("SELECT setval('jaldemex_processexpert_data.keys', @start)", connection))
            {
                connection.Open();
                command.Parameters.AddWithValue("start", ++installations * 10000000L);
                command.ExecuteScalar();
            }
        }

        public Guid SessionId { get; } = Guid.NewGuid();

        /// <summary>
        /// Adds a session to the server's sessions, as StartSession does after the licence answer.
        /// </summary>
        public static Guid Register(Guid sessionId)
        {
            ServiceHub.Instance.SessionManager.Add(new ClientSession(sessionId, new UserInfo { LoginId = "tester" }, ClientType.Engineering, "localhost", 0));
            return sessionId;
        }

        public ICommandService Commands { get; }

        /// <summary>The notifications the server sent this client.</summary>
        public System.Collections.Concurrent.ConcurrentBag<object> Notifications { get; } = new System.Collections.Concurrent.ConcurrentBag<object>();

        public IQueryService Queries { get; }

        public IEditingSessionService EditingSessions { get; }

        /// <summary>
        /// Sends a call as a client does: with its session, name and system in the message headers.
        /// </summary>
        public T Send<T>(string system, Func<ICommandService, T> call)
        {
            return Send(Commands, system, call);
        }

        public T Send<TService, T>(TService channel, string system, Func<TService, T> call)
        {
            return Send(SessionId, channel, system, call);
        }

        public T Send<TService, T>(Guid sessionId, TService channel, string system, Func<TService, T> call, Guid edition = default(Guid))
        {
            using (new OperationContextScope((IContextChannel)channel))
            {
                var headers = OperationContext.Current.OutgoingMessageHeaders;
                headers.Add(MessageHeader.CreateHeader("SessionID", "urn:pe", sessionId));
                headers.Add(MessageHeader.CreateHeader("CallerName", "urn:pe", "tester"));
                headers.Add(MessageHeader.CreateHeader("System", "urn:pe", system));
                headers.Add(MessageHeader.CreateHeader("InMemoryLongEditionID", "urn:pe", edition));
                return call(channel);
            }
        }

        /// <summary>Calls the editing-session service as this client does, on the global system.</summary>
        public T Editing<T>(Func<IEditingSessionService, T> call)
        {
            return Send(EditingSessions, Context.GlobalName, call);
        }

        public void Editing(Action<IEditingSessionService> call)
        {
            Editing(e => { call(e); return true; });
        }

        public FeedbackReply GetFeedback(FeedbackRequest request)
        {
            return null;
        }

        public void Notify(Guid originClient, object notification)
        {
            Notifications.Add(ClientNotificationPublisher.Unpack(notification));
        }

        public void Dispose()
        {
            factory.Abort();
            queryFactory.Abort();
            editingFactory.Abort();
            ServiceManager.Stop();
            new Context(ConnectionString, Context.GlobalName).DeleteDatabase(Context.GlobalName);
        }
    }
}

namespace System.Runtime.CompilerServices
{
    /// <summary>Marks a method the runtime runs when the test assembly is loaded (the compiler's module initializer; net48 lacks the type).</summary>
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    internal sealed class ModuleInitializerAttribute : Attribute
    {
    }
}
