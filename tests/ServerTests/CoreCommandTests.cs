/*
 * Exercises core commands through the server that the class fixture starts. Each test sends one
 * command for the Global system over the fixture's command service and checks the Result it
 * returns. Where a command touches locks, the lock table is read back through a separate Context
 * on the same connection string. The server's ReasonForFailure is passed as the assertion message,
 * so a failed run shows why the server refused.
 */
using System.Linq;
using JaldeMex.ProcessExpert.Core.Authentication;
using JaldeMex.ProcessExpert.Core.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Locking;
using Xunit;

namespace JaldeMex.ProcessExpert.Tests
{
    /// <summary>
    /// All tests of the class share one ServerFixture, so locks left by one test stay visible to
    /// the next; each test here locks a target of its own.
    /// </summary>
    public class CoreCommandTests : IClassFixture<ServerFixture>
    {
        private readonly ServerFixture server;

        public CoreCommandTests(ServerFixture server)
        {
            this.server = server;
        }

        [Fact]
        public void AcquireViewLockLeavesTheCallersViewingLockOnTheServer()
        {
            var result = server.Send("Global", s => s.ExecuteCommand(new AcquireViewLock { Target = "Template.Pump", Purpose = "review" }));

            Assert.True(result.IsSuccess, result.ReasonForFailure);
            var locks = new Context(ServerFixture.ConnectionString, "Global").GetLocks("Template.Pump").ToList();
            var held = Assert.Single(locks);
            Assert.Equal(LockMode.Viewing, held.Mode);
            // The lock's Owner holds the session id in its string form, which ties the Viewing
            // lock to the fixture's own session.
            Assert.Equal(server.SessionId.ToString(), held.Owner);
            Assert.Equal("review", held.Remarks);
        }

        [Fact]
        public void AViewFrameLockKeepsOtherSessionsOutUntilReleased()
        {
            // Registering a fresh Guid gives a second client session. Sending through
            // server.Commands under that id makes the server see a different caller from the
            // fixture's session.
            var other = ServerFixture.Register(System.Guid.NewGuid());
            Assert.True(server.Send("Global", s => s.ExecuteCommand(new SetViewFrameLock { Target = "Folder.Pumps", Purpose = "Template Creation Wizard" })).IsSuccess);
            // The frame lock is held by the fixture's session, so the other session's request for
            // the same target fails.
            Assert.False(server.Send(other, server.Commands, "Global", s => s.ExecuteCommand(new SetViewFrameLock { Target = "Folder.Pumps" })).IsSuccess);

            Assert.True(server.Send("Global", s => s.ExecuteCommand(new ReleaseViewFrameLock { Target = "Folder.Pumps" })).IsSuccess);
            // Once released, the target has no lock row at all, which is what lets the other
            // session take the frame lock next.
            Assert.Empty(new Context(ServerFixture.ConnectionString, "Global").GetLocks("Folder.Pumps"));
            Assert.True(server.Send(other, server.Commands, "Global", s => s.ExecuteCommand(new SetViewFrameLock { Target = "Folder.Pumps" })).IsSuccess);
        }

        [Fact]
        public void ACommandWithoutItsTargetComesBackFailed()
        {
            var result = server.Send("Global", s => s.ExecuteCommand(new AcquireViewLock { Purpose = "review" }));

            Assert.False(result.IsSuccess);
            // Without a Target the command fails with this fixed reason rather than with an
            // exception.
            Assert.Equal("Command Target is null", result.ReasonForFailure);
        }

        [Fact]
        public void ACommandThatThrowsComesBackFailedWithItsFault()
        {
            // CanLogOffUser throws on the server. The failure comes back inside the Result, as
            // Failure status with the exception carried in Fault, and not as a transport fault.
            var result = server.Send("Global", s => s.ExecuteCommand(new CanLogOffUser { TokenTarget = "localhost" }));

            Assert.False(result.IsSuccess);
            Assert.Equal(ExecutionStatus.Failure, result.ExecutionStatus);
            Assert.NotNull(result.Fault);
            Assert.Equal("Not implemented", result.Fault.Message);
        }
    }
}
