using System;
using System.Linq;
using JaldeMex.ProcessExpert.Core.Commands;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationServices;
using JaldeMex.ProcessExpert.Topology;
using JaldeMex.ProcessExpert.Topology.Commands;
using Xunit;

namespace JaldeMex.ProcessExpert.Tests
{
    /// <summary>
    /// A system's topology (part 031), laid out over the command service as a client does.
    /// </summary>
    public sealed class TopologyTests : IClassFixture<ServerFixture>, IDisposable
    {
        private readonly ServerFixture server;
        private readonly string system = "TopologyTest" + Guid.NewGuid().ToString("N").Substring(0, 8);
        private readonly DomainRoot root;

        public TopologyTests(ServerFixture server)
        {
            this.server = server;

            // The root a new system gets: DomainRoot answers the system's NewSystemCreated message.
            DomainRoot created = null;
            PlatformServiceHub.Instance.Run(system, null, context =>
            {
                DomainRoot.CreateRootOnSystemCreation(null, null);
                created = DomainRoot.Instance;
                return true;
            });
            root = created;
        }

        public void Dispose()
        {
            Context.Current = null;
            new Context(ServerFixture.ConnectionString, Context.GlobalName).DeleteDatabase(system);
        }

        private Context Store()
        {
            return Context.Current = new Context(ServerFixture.ConnectionString, system);
        }

        private TopologyFolder CreateFolder(TopologyFolder parent)
        {
            var result = server.Send(system, s => s.ExecuteCommand(new CreateFolder { Target = parent }));
            Assert.True(result.IsSuccess, result.ReasonForFailure);
            return (TopologyFolder)((ResultObject<NodeEntity>)result).Result;
        }

        [Fact]
        public void FoldersAreCreatedAndDeletedWithTheirContentInTheTopology()
        {
            var first = CreateFolder(root);
            var second = CreateFolder(root);
            var inner = CreateFolder(first);
            Assert.Equal(new[] { "Folder_1", "Folder_2", "Folder_1" }, new[] { first, second, inner }.Select(f => Store().Open<TopologyFolder>(f.Key).Identifier));
            Assert.Equal("Folder_1", Store().Open<TopologyFolder>(inner.Key).ParentFolder.Identifier);

            Assert.True(server.Send(system, s => s.ExecuteCommand(new Delete { Target = first })).IsSuccess);
            Assert.Equal(new[] { "Folder_2" }, Store().Where<TopologyFolder>("Identifier LIKE ?", "Folder%").Select(f => f.Identifier));
        }

        [Fact]
        public void TheTopologyRootCannotBeDeleted()
        {
            var result = server.Send(system, s => s.ExecuteCommand(new Delete { Target = root }));

            Assert.False(result.IsSuccess);
            Assert.NotNull(Store().First<DomainRoot>());
        }
    }
}
