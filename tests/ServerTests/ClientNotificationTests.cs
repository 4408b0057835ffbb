using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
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
using Xunit;

namespace JaldeMex.ProcessExpert.Tests
{
    /// <summary>
    /// A commit's changes reach a client: the engineering client's own communication object (without WPF), whose
    /// session the server holds, keeps the copies it received in its object store and the server's notifications bring
    /// them up to date.
    /// </summary>
    public class ClientNotificationTests : IClassFixture<ServerFixture>, IDisposable
    {
        private const string Sys = "NotifyTest";
        private readonly ServerFixture server;
        private readonly CommunicationServiceObject client = new CommunicationServiceObject(null);
        private readonly DuplexChannelFactory<ICommandService> commands;

        public ClientNotificationTests(ServerFixture server)
        {
            this.server = server;
            ServiceHub.Instance.Run(Sys, new ContextInfo { System = Sys }, c => { ApplicationRoot.CreateRootOnSystemCreation(null, null); return true; });
            ServerFixture.Register(client.Session.ClientId);
            // The fixture's client first: a duplex channel opened before any other to the command service hangs under Mono.
            server.Send(Sys, s => s.ExecuteCommand(new CreateFolder { Target = Store.First<ApplicationRoot>(), DefaultFolderPath = "First" }));
            commands = new DuplexChannelFactory<ICommandService>(new InstanceContext(client), WcfBindingHelper.CreateTcpIpBindingWithNoSecurityMaxTimeout(),
                new EndpointAddress(Handler.Addresses[typeof(ICommandService)]));
        }

        private static Context Store => new Context(ServerFixture.ConnectionString, Sys);

        /// <summary>
        /// The client creates a folder over the command service, its communication object taking the server's calls
        /// back; the copy the answer brings goes to its store as its own channels put it there.
        /// </summary>
        private ApplicationFolder NewFolder(string name)
        {
            var result = (ResultObject<Folder>)server.Send(client.Session.ClientId, commands.CreateChannel(), Sys, s => s.ExecuteCommand(new CreateFolder { Target = Store.First<ApplicationRoot>(), DefaultFolderPath = name }));
            client.ObjectStore.Register(result, Guid.Empty);
            var copy = (ApplicationFolder)result.Result;
            Assert.Same(copy, client.ObjectStore.GetCachedObject(copy.UId, Guid.Empty));
            return copy;
        }

        [Fact]
        public void AClientsCopyOfAFolderTakesTheNameAnotherSessionGaveIt()
        {
            var copy = NewFolder("Pumps");
            var changed = new ConcurrentQueue<string>();
            copy.PropertyChanged += (s, e) => changed.Enqueue(e.PropertyName);

            var stored = Store.All<ApplicationFolder>().Single(f => f.Key == copy.Key);
            Assert.True(server.Send(Sys, s => s.ExecuteCommand(new Update { Target = stored, Arguments = new UpdateArgs { Expression = "Identifier", NewValue = "Valves" } })).IsSuccess);

            Assert.True(SpinWait.SpinUntil(() => changed.Contains("Identifier"), 5000), "the copy tells its change");
            Assert.Equal("Valves", copy.Identifier);
        }

        [Fact]
        public void ACommittedShowLockSetsTheMarkOnTheCopy()
        {
            var copy = NewFolder("Locked");
            Assert.False(copy.ShowLock);

            ServiceHub.Instance.ClientNotificationPublisher.PushNotification(Guid.Empty,
                new CommittedChanges { Database = Sys, Changes = new List<DataChange> { new PropertyChange(copy, "ShowLock", true, false) } });

            Assert.True(SpinWait.SpinUntil(() => copy.ShowLock, 5000), "the copy shows the lock");
        }

        public void Dispose()
        {
            commands.Abort();
        }
    }
}
