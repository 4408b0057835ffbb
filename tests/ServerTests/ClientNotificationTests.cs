/*
 * Checks that objects a client holds are kept current by the server's notifications. The client is
 * a real CommunicationServiceObject that takes the server's calls back, in a session registered
 * with the fixture. The client creates or fetches objects over its own services, and each answer's
 * copy is placed in its object store. Then another session, or the publisher directly, changes the
 * stored object. Each test subscribes to the copy's change events and waits up to five seconds for
 * the notification to reach it, because notifications arrive asynchronously. The template tests
 * also run inside an in-memory editing session, whose edits and undo must show in the editor's
 * copy.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using JaldeMex.ProcessExpert.Application;
using JaldeMex.ProcessExpert.Application.Commands;
using JaldeMex.ProcessExpert.Core.Commands;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Notification;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Kernel;
using JaldeMex.ProcessExpert.ServiceCommunication;
using JaldeMex.ProcessExpert.Systems;
using JaldeMex.ProcessExpert.Templatization.Commands.Generic;
using Xunit;

namespace JaldeMex.ProcessExpert.Tests
{
    /// <summary>
    /// A commit's changes reach a client: the engineering client's own communication object (without WPF), whose
    /// session the server holds, keeps the copies it received in its object store and the server's notifications bring
    /// them up to date.
    /// </summary>
    public class ClientNotificationTests : IClassFixture<ServerFixture>
    {
        /// <summary>
        /// Name of the system every folder test works in.
        /// </summary>
        private const string Sys = "NotifyTest";
        private readonly ServerFixture server;
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own client and
        /// session.
        /// </summary>
        private readonly CommunicationServiceObject client = new CommunicationServiceObject(null);

        public ClientNotificationTests(ServerFixture server)
        {
            this.server = server;
            // Ensures the system has its application root before any folder is created under it.
            ServiceHub.Instance.Run(Sys, new ContextInfo { System = Sys }, c => { ApplicationRoot.CreateRootOnSystemCreation(null, null); return true; });
            // The client's id is registered with the fixture before its channels are opened.
            ServerFixture.Register(client.Session.ClientId);
            // The fixture's client first: a duplex channel opened before any other to the command service hangs under Mono.
            server.Send(Sys, s => s.ExecuteCommand(new CreateFolder { Target = Store.First<ApplicationRoot>(), DefaultFolderPath = "First" }));
            client.InitializeProxyFactory("localhost", TimeSpan.FromSeconds(5));
        }

        /// <summary>
        /// A new context on each access, so reads see what has been committed so far.
        /// </summary>
        private static Context Store => new Context(ServerFixture.ConnectionString, Sys);

        /// <summary>
        /// The client creates a folder over its command service, its communication object taking the server's calls
        /// back; the copy the answer brings goes to its store.
        /// </summary>
        private ApplicationFolder NewFolder(string name)
        {
            // Guid.Empty selects no editing session, so the folder is created directly in the
            // system.
            var result = (ResultObject<Folder>)client.GetService<ICommandService>(Sys, null, Guid.Empty).ExecuteCommand(new CreateFolder { Target = Store.First<ApplicationRoot>(), DefaultFolderPath = name });
            var copy = (ApplicationFolder)result.Result;
            // The answer and the store hold the same instance. Notifications that update the
            // stored copy therefore update the object the tests watch.
            Assert.Same(copy, client.ObjectStore.GetCachedObject(copy.UId, Guid.Empty));
            return copy;
        }

        [Fact]
        public void AClientsCopyOfAFolderTakesTheNameAnotherSessionGaveIt()
        {
            var copy = NewFolder("Pumps");
            // The handler fills the queue while the test thread reads it, hence a concurrent
            // queue.
            var changed = new ConcurrentQueue<string>();
            copy.PropertyChanged += (s, e) => changed.Enqueue(e.PropertyName);

            // The server-side object is found by key and renamed through the fixture's session,
            // not the client's.
            var stored = Store.All<ApplicationFolder>().Single(f => f.Key == copy.Key);
            Assert.True(server.Send(Sys, s => s.ExecuteCommand(new Update { Target = stored, Arguments = new UpdateArgs { Expression = "Identifier", NewValue = "Valves" } })).IsSuccess);

            // Waits up to 5000 ms for the notification to arrive.
            Assert.True(SpinWait.SpinUntil(() => changed.Contains("Identifier"), 5000), "the copy tells its change");
            Assert.Equal("Valves", copy.Identifier);
        }

        [Fact]
        public void ACommittedShowLockSetsTheMarkOnTheCopy()
        {
            var copy = NewFolder("Locked");
            Assert.False(copy.ShowLock);

            // A change is pushed straight through the publisher, with no command or commit, to
            // show the client applies it on its own.
            ServiceHub.Instance.ClientNotificationPublisher.PushNotification(Guid.Empty,
                new CommittedChanges { Database = Sys, Changes = new List<DataChange> { new PropertyChange(copy, "ShowLock", true, false) } });

            Assert.True(SpinWait.SpinUntil(() => copy.ShowLock, 5000), "the copy shows the lock");
        }

        private Root SystemsRoot()
        {
            // Fetched over the client's query service, so the root is the client's copy.
            return ((ResultObject<Root>)client.GetService<IQueryService>(Context.GlobalName, null, Guid.Empty).ExecuteQuery(new Systems.Queries.GetSystemsRoot())).Result;
        }

        [Fact]
        public void AClientsCopiesLoadTheirListsAndReferencesFromTheServer()
        {
            var stored = new Context(ServerFixture.ConnectionString, Context.GlobalName).First<Root>();
            // The identifiers must match the stored ones, in the same order.
            Assert.Equal(stored.Children.Select(c => c.Identifier), SystemsRoot().Children.Select(c => c.Identifier));
            Assert.NotEmpty(stored.Children);

            // The folder's Parent reference is resolved from the server and points at the system's
            // application root.
            Assert.Equal(Store.First<ApplicationRoot>().Key, NewFolder("Pumps").Parent.Key);
            var uid = new FoundationEssentials.ObjUid(Sys, typeof(ApplicationRoot), Store.First<ApplicationRoot>().Key);
            // Asks the client's object store service for the root by its uid. Exactly one object
            // must come back, with the same key.
            Assert.Equal(uid.Id, ((ApplicationRoot)Assert.Single((List<object>)client.GetService<IObjectStoreService>(Sys, null, Guid.Empty).GetUncachedObjects(new List<FoundationEssentials.ObjUid> { uid }))).Key);
        }

        [Fact]
        public void AGroupAnotherSessionCreatesArrivesInTheClientsCopyOfTheSystemsRoot()
        {
            // A command over the client's channel gives its session the server's calls back.
            NewFolder("Listening");
            var root = SystemsRoot();
            var added = new ConcurrentQueue<object>();
            ((INotifyCollectionChanged)root.Children).CollectionChanged += (s, e) => { if (e.Action == NotifyCollectionChangedAction.Add) { added.Enqueue(e.NewItems[0]); } };

            var stored = new Context(ServerFixture.ConnectionString, Context.GlobalName).First<Root>();
            // Created through the fixture's session, so the client learns of it only by
            // notification.
            var group = ((ResultObject<Group>)server.Send(Context.GlobalName, s => s.ExecuteCommand(new Systems.Commands.CreateGroup { Target = stored }))).Result;

            // Waits until an Add event has carried the new group into the root's children.
            Assert.True(SpinWait.SpinUntil(() => added.OfType<Group>().Any(g => g.Key == group.Key), 5000), "the root's copy tells of the group");
            Assert.Contains(root.Children, c => c.Key == group.Key && c.Identifier == group.Identifier);
        }

        /// <summary>A template of the global system created over the client's command service: the client holds the copy answered.</summary>
        private Templatization.BaseTemplate NewTemplate()
        {
            // Makes sure the templatization root exists in the global system before a template is
            // created.
            Assert.True(ServiceHub.Instance.Run(Context.GlobalName, new ContextInfo { System = Context.GlobalName }, c => Templatization.Root.GetOrCreateRoot() != null));
            return ((ResultObject<Templatization.BaseTemplate>)Templates(Guid.Empty).ExecuteCommand(new Templatization.Commands.CreateTemplate { Type = typeof(Templatization.Composites.Application).FullName })).Result;
        }

        /// <summary>
        /// The edition id chooses the editing session; Guid.Empty means none.
        /// </summary>
        private ICommandService Templates(Guid edition) => client.GetService<ICommandService>(Context.GlobalName, null, edition);

        /// <summary>
        /// Element identifiers as stored, reading the template by key.
        /// </summary>
        private static List<string> StoredElements(Templatization.BaseTemplate template) =>
            new Context(ServerFixture.ConnectionString, Context.GlobalName).First<Templatization.BaseTemplate>("%ID = ?", template.Key).Elements.Select(e => e.Identifier).ToList();

        [Fact]
        public void TheTemplateEditorsCopyListsItsElementsAndTakesItsEditingSessionsEditsAndUndo()
        {
            var template = NewTemplate();
            // Edits in this session stay in memory until it is rolled back at the end of the test.
            var edition = client.Session.InitInMemoryLongEdition(Context.GlobalName);
            var commands = Templates(edition);
            // Opens the template for editing inside the session; the copy comes from the result.
            var copy = ((ResultObject<Templatization.Commands.GetTemplateResult>)commands.ExecuteCommand(new Templatization.Commands.GetAndLockTemplate { Target = template, Edit = true })).Result.BaseTemplate;
            Assert.NotEmpty(StoredElements(template));
            Assert.Equal(StoredElements(template), copy.Elements.Select(e => e.Identifier));

            var changes = new ConcurrentQueue<NotifyCollectionChangedEventArgs>();
            ((INotifyCollectionChanged)copy.Elements).CollectionChanged += (s, e) => changes.Enqueue(e);
            // Waits up to 5 s for an event of the given action that carries an element named
            // "Level". NewItems is checked for an add and OldItems for a remove, through the ??.
            Func<NotifyCollectionChangedAction, bool> told = action => SpinWait.SpinUntil(() => changes.Any(e => e.Action == action && (e.NewItems ?? e.OldItems).OfType<Templatization.Element>().Any(p => p.Identifier == "Level")), 5000);
            Assert.True(commands.ExecuteCommand(new Templatization.Commands.CreateParameter { Aggregate = copy, Identifier = "Level", Position = new Templatization.Position(30, 120) }).IsSuccess);
            Assert.True(told(NotifyCollectionChangedAction.Add), "the copy tells of the parameter created in the session");

            // Undo removes the parameter, which the copy's list must report as a Remove.
            Assert.True(commands.ExecuteCommand(new Templatization.Commands.Undo { Aggregate = copy }).IsSuccess);
            Assert.True(told(NotifyCollectionChangedAction.Remove), "the copy tells of the parameter the undo took out");
            client.Session.RollbackInMemoryLongEdition(Context.GlobalName, edition);
        }

        [Fact]
        public void AnElementCreatedOnAHeldTemplateIsAnsweredAsTheCopyInItsListAndTakesLaterChanges()
        {
            var template = NewTemplate();
            // The copy answered at creation already lists the same elements as the database.
            Assert.Equal(StoredElements(template), template.Elements.Select(e => e.Identifier));

            var parameter = (Templatization.Parameter)((ResultObject<Templatization.Element>)Templates(Guid.Empty).ExecuteCommand(new Templatization.Commands.CreateParameter { Aggregate = template, Identifier = "Flow", Position = new Templatization.Position(30, 120) })).Result;
            Assert.True(SpinWait.SpinUntil(() => template.Elements.Any(e => e.Identifier == "Flow"), 5000), "the template's copy lists the parameter");
            // The parameter answered by the command is the same instance as the one in the
            // template's list.
            Assert.Same(parameter, template.Elements.Single(e => e.Identifier == "Flow"));

            // The value is passed as text; the copy's DefaultValue must later read "12.5".
            Assert.True(Templates(Guid.Empty).ExecuteCommand(new UpdateElementProperty { Aggregate = template, Element = parameter, Property = "DefaultValue", Value = "12.5" }).IsSuccess);
            Assert.True(SpinWait.SpinUntil(() => parameter.DefaultValue == "12.5", 5000), "the answer's copy takes the change");
        }
    }
}
