/*
 * Checks that writes made inside an in-memory long edition reach the Global database only when the
 * edition is committed through the fixture's editing service. Write runs a job on the ServiceHub
 * with the edition's id in its invocation info, so whatever it creates belongs to that edition.
 * Stored opens a separate context on Global and so sees only what was actually stored. The tests
 * cover a commit, failed commands, a call under a session that was never started, a rollback, and
 * refinement-session registration.
 */
using System;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using JaldeMex.ProcessExpert.Core.Authentication;
using JaldeMex.ProcessExpert.Core.Commands;
using JaldeMex.ProcessExpert.Core.DataObjects;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Notification;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationUtils;
using Xunit;

namespace JaldeMex.ProcessExpert.Tests
{
    /// <summary>
    /// An editing session keeps what its jobs write uncommitted until the client commits it.
    /// </summary>
    public class EditingSessionTests : IClassFixture<ServerFixture>
    {
        private readonly ServerFixture server;

        public EditingSessionTests(ServerFixture server)
        {
            this.server = server;
        }

        /// <summary>
        /// A new context outside any edition, disposed after the single lookup.
        /// </summary>
        private static bool Stored(string description)
        {
            using (var context = new Context(ServerFixture.ConnectionString, Context.GlobalName))
            {
                return context.Any<UsageContainer>("UsageDescription = ?", description);
            }
        }

        private static void Write(System.Guid edition, string description)
        {
            var info = new ContextInfo { System = Context.GlobalName };
            // This id ties the job's writes to the edition instead of committing them directly.
            info.InvocationInfo.InMemoryLongEditionId = edition;
            // Run returns the delegate's result, so true here means the job ran through to the
            // end.
            Assert.True(ServiceHub.Instance.Run(Context.GlobalName, info, context =>
            {
                new UsageContainer(null, null, description);
                return true;
            }));
        }

        [Fact]
        public void WhatAnEditingSessionWroteIsStoredOnlyOnceCommitted()
        {
            var edition = server.Editing(e => e.InitInMemoryLongEdition("Global"));
            Write(edition, "edited");
            Assert.False(Stored("edited"));

            server.Editing(e => e.CommitInMemoryLongEdition("Global", null, edition, Guid.Empty));
            Assert.True(Stored("edited"));
        }

        [Fact]
        public void AFailedCommandDropsTheEditionsChangesAndACommandThatCannotRunKeepsThem()
        {
            var edition = server.Editing(e => e.InitInMemoryLongEdition("Global"));
            Write(edition, "lost");
            // The command is expected to fail. Because "lost" is missing after the commit, the
            // failure discarded what the edition held up to that point.
            Assert.False(server.Send(server.SessionId, server.Commands, "Global", s => s.ExecuteCommand(new CanLogOffUser { TokenTarget = "localhost" }), edition).IsSuccess);
            Write(edition, "kept");
            // This command also reports no success, but "kept", written before it, survives the
            // commit.
            Assert.False(server.Send(server.SessionId, server.Commands, "Global", s => s.ExecuteCommand(new AcquireViewLock()), edition).IsSuccess);

            server.Editing(e => e.CommitInMemoryLongEdition("Global", null, edition, Guid.Empty));
            Assert.False(Stored("lost"));
            Assert.True(Stored("kept"));
            // Polls for up to 5000 ms for the notification, since it arrives asynchronously after
            // the commit.
            Assert.True(SpinWait.SpinUntil(() => server.Notifications.OfType<CommittedChanges>().Any(), 5000), "the client is told what was committed");
        }

        [Fact]
        public void ACallFromASessionNeverStartedIsRefusedAndChangesNothing()
        {
            var edition = server.Editing(e => e.InitInMemoryLongEdition("Global"));
            Write(edition, "stranger's");

            // The random Guid is a session that was never started. ThrowsAny also accepts
            // subclasses of FaultException.
            var fault = Assert.ThrowsAny<FaultException>(() => server.Send(Guid.NewGuid(), server.EditingSessions, "Global",
                e => { e.CommitInMemoryLongEdition("Global", null, edition, Guid.Empty); return true; }));
            Assert.Equal(WcfFaultReasons.InvalidSession, fault.Reason.ToString());
            // The fault carries the invalid-session reason both as its text and as its subcode
            // name.
            Assert.Equal(GlobalConstants.InvalidSessionFaultReason, fault.Code.SubCode.Name);
            Assert.False(Stored("stranger's"));
        }

        [Fact]
        public void ARolledBackEditingSessionLeavesNothing()
        {
            var edition = server.Editing(e => e.InitInMemoryLongEdition("Global"));
            Write(edition, "dropped");

            server.Editing(e => e.RollbackInMemoryLongEdition("Global", edition));
            Assert.False(Stored("dropped"));
        }

        [Fact]
        public void ARefinementSessionRegisteredTwiceForTheSameProjectIsStillASingleEditSession()
        {
            // A fresh CallerId gives the run a caller of its own.
            var info = new ContextInfo { System = Context.GlobalName, CallerId = Guid.NewGuid() };
            // Run returns what IsMultipleEditSession reports. Expecting false shows that
            // registering the same project twice does not count as a second edit session.
            Assert.False(ServiceHub.Instance.Run(Context.GlobalName, info, context =>
            {
                Project.ContainerEditSession.RegisterRefinementSession(-65);
                Project.ContainerEditSession.RegisterRefinementSession(-65);
                return Project.ContainerEditSession.IsMultipleEditSession(-65);
            }));
        }
    }
}
