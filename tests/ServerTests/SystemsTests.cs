/*
 * Drives system management end to end against a running server and its PostgreSQL instance. One
 * test runs the server console's Systems commands and checks the listing and the database each
 * system gets. The others send queries and commands through the fixture's service channels and
 * read the outcome back through a new Context on the global store. All tests of the class share
 * one ServerFixture, so what one test creates stays visible to the others, and each test therefore
 * checks only the identifiers it created itself.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.KernelCommands;
using JaldeMex.ProcessExpert.Kernel;
using JaldeMex.ProcessExpert.Systems;
using Npgsql;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Systems.Commands;
using Xunit;

namespace JaldeMex.ProcessExpert.Tests
{
    public class SystemsTests : IClassFixture<ServerFixture>
    {
        private readonly ServerFixture server;

        public SystemsTests(ServerFixture server)
        {
            this.server = server;
        }

        /// <summary>Runs a console command as the system server's console does; what it wrote.</summary>
        internal static string Console(params string[] words)
        {
            // Shell.Writer is static, so setting it here captures whatever Execute writes.
            // LearnCommands runs before every Execute so that the shell knows the Systems
            // commands.
            var output = new StringWriter();
            Shell.Writer = new ConsoleWriter(output);
            Shell.LearnCommands();
            // The assertion's message is the captured output, so a failed command shows what it
            // wrote.
            Assert.True(Shell.Execute(words, null, false), output.ToString());
            return output.ToString();
        }

        internal static bool DatabaseExists(string name)
        {
            // Connects to the postgres maintenance database, because the database being checked
            // may not exist. Enlist=false keeps the connection out of any ambient transaction.
            using (var connection = new NpgsqlConnection(ServerFixture.ConnectionString + ";Database=postgres;Enlist=false"))
            using (var command = new NpgsqlCommand("SELECT count(*) FROM pg_database WHERE datname = @n", connection))
            {
                connection.Open();
                command.Parameters.AddWithValue("n", name);
                // count(*) comes back as a PostgreSQL bigint, hence the cast to long. A name
                // matches at most one row of pg_database, so the result is true exactly when the
                // database exists.
                return (long)command.ExecuteScalar() == 1;
            }
        }

        [Fact]
        public void TheConsoleCreatesListsAndDeletesSystemsEachADatabase()
        {
            // The new identifier is taken as the text between the first and second colon of the
            // command's output, trimmed of spaces.
            var created = Console("Systems", "Create").Split(':')[1].Trim();
            Assert.Contains("System's name: " + created, Console("Systems", "List"));
            // The database name comes from the stored system's Namespace through
            // Context.SqlDatabaseName. The same name is checked again after the delete.
            string database = Context.SqlDatabaseName(new Context(ServerFixture.ConnectionString, Context.GlobalName).First<PeSystem>("Identifier = ?", created).Namespace);
            Assert.True(DatabaseExists(database));

            Console("Systems", "Delete", created);
            Assert.DoesNotContain(created, Console("Systems", "List"));
            // Deleting a system must drop its database as well as its entry in the list.
            Assert.False(DatabaseExists(database));
        }

        [Fact]
        public void TheSystemsExplorerGetsTheSystemsRoot()
        {
            var result = server.Send(server.Queries, Context.GlobalName, q => q.ExecuteQuery(new Systems.Queries.GetSystemsRoot()));
            // The root the query answers and the root the global store holds must have the same
            // Key.
            Assert.Equal(new Context(ServerFixture.ConnectionString, Context.GlobalName).First<Root>().Key, ((ResultObject<Root>)result).Result.Key);
        }

        [Fact]
        public void TheSystemsExplorersContextMenuOnTheRootOffersItsBoundCommands()
        {
            var root = new Context(ServerFixture.ConnectionString, Context.GlobalName).First<Root>();
            // Asks for the commands bound to the root's context menu as a client would invoke
            // them, with no further arguments.
            var result = server.Send(server.Queries, Context.GlobalName, q => q.GetServerCommands(root, CommandTriggers.ContextMenu, CommandInvokingEnvironments.Client, null));
            Assert.True(result.IsSuccess, result.ReasonForFailure);
            // The cast holds only when the server answers a list of CommandInfo. The Update
            // command must be among them.
            Assert.Contains(((ResultObjectList<CommandInfo>)result).Result, c => c is Core.Commands.Update);
        }

        [Fact]
        public void AClientCreatesAGroupAndASystemInIt()
        {
            var root = new Context(ServerFixture.ConnectionString, Context.GlobalName).First<Root>();
            // The group is created under the root first, so that it can be the target of the
            // system created next.
            var group = ((ResultObject<Group>)server.Send(Context.GlobalName, s => s.ExecuteCommand(new CreateGroup { Target = root }))).Result;
            var created = server.Send(Context.GlobalName, s => s.ExecuteCommand(new CreateSystem { Target = group }));
            Assert.True(created.IsSuccess, created.ReasonForFailure);

            var system = ((ResultObject<PeSystem>)created).Result;
            // Reads the system back by Identifier to check that it was stored under the group and
            // not under the root.
            Assert.Equal(group.Key, new Context(ServerFixture.ConnectionString, Context.GlobalName).First<PeSystem>("Identifier = ?", system.Identifier).Parent.Key);
            Assert.True(DatabaseExists(Context.SqlDatabaseName(system.Namespace)));
        }

        [Fact]
        public void AGroupMovesIntoAnotherGroup()
        {
            var root = new Context(ServerFixture.ConnectionString, Context.GlobalName).First<Root>();
            var moved = ((ResultObject<Group>)server.Send(Context.GlobalName, s => s.ExecuteCommand(new CreateGroup { Target = root }))).Result;
            var into = ((ResultObject<Group>)server.Send(Context.GlobalName, s => s.ExecuteCommand(new CreateGroup { Target = root }))).Result;

            // Move takes its Target as the destination and moves the nodes in SourceList into it.
            var result = server.Send(Context.GlobalName, s => s.ExecuteCommand(new Move<Node> { Target = into, SourceList = new List<object> { moved } }));
            Assert.True(result.IsSuccess, result.ReasonForFailure);

            // The moved group is read back by Identifier. Its Parent must now be the second group.
            Assert.Equal(into.Key, new Context(ServerFixture.ConnectionString, Context.GlobalName).First<Group>("Identifier = ?", moved.Identifier).Parent.Key);
        }
    }
}
