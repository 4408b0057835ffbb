/*
 * Checks that log-on and session start go through the licence check, and that ending a session
 * releases what it held. The log-on travels as an AuthenticateUser command over the fixture's
 * command channel. The session tests open their own channel to the hosting service, because
 * StartSession and EndSession belong to that contract. The outcome is read back from the session
 * manager and, for locks, straight from the database.
 */
using System;
using System.ServiceModel;
using JaldeMex.ProcessExpert.CommunicationContracts.ServiceContract;
using JaldeMex.ProcessExpert.Core.Commands;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.Kernel;
using Xunit;

namespace JaldeMex.ProcessExpert.Tests
{
    /// <summary>
    /// Log-on and session start stay behind the licence check: the licence manager refuses, so
    /// even a user of the server's settings with the right password is turned away.
    /// </summary>
    public class AuthenticationTests : IClassFixture<ServerFixture>
    {
        /// <summary>
        /// Shared by every test in the class through IClassFixture, so the server is started once
        /// for all of them.
        /// </summary>
        private readonly ServerFixture server;

        public AuthenticationTests(ServerFixture server)
        {
            this.server = server;
        }

        [Fact]
        public void ALogOnOverTheServiceIsRefusedBecauseTheLicenceManagerRefuses()
        {
            // The failure comes back as a result value, not as a fault, so the reason string can
            // be compared.
            var result = server.Send("Global", s => s.ExecuteCommand(new AuthenticateUser { UserName = "engineer", Password = "secret", TokenTarget = "localhost" }));

            Assert.False(result.IsSuccess);
            Assert.Equal("AUTHENTICATION_FAILED", result.ReasonForFailure);
        }

        [Fact]
        public void AnEndedSessionNoLongerHoldsItsLocks()
        {
            // The registered id becomes the session under which the lock is taken, and the same id
            // is ended below.
            var sessionId = ServerFixture.Register(Guid.NewGuid());
            var result = server.Send(sessionId, server.Commands, "Global", s => s.ExecuteCommand(new AcquireViewLock { Target = "Template.Valve", Purpose = "review" }));
            // The reason is passed as the message, so a refused lock shows why it was refused.
            Assert.True(result.IsSuccess, result.ReasonForFailure);

            // A plain channel to the hosting service's published address, with the binding that
            // has no security.
            var factory = new ChannelFactory<IHostingService>(WcfBindingHelper.CreateTcpIpBindingWithNoSecurityMaxTimeout(), new EndpointAddress(Handler.Addresses[typeof(IHostingService)]));
            try
            {
                factory.CreateChannel().EndSession(sessionId);
            }
            finally
            {
                // Abort tears the factory down at once, even if the call faulted the channel, so
                // the finally block cannot throw on close.
                factory.Abort();
            }

            // A fresh context reads the locks as stored, not through the server's session.
            using (var context = new Context(ServerFixture.ConnectionString, "Global"))
            {
                Assert.Empty(context.GetLocks("Template.Valve"));
            }

            Assert.Null(ServiceHub.Instance.SessionManager.GetOwner(sessionId));
        }

        [Fact]
        public void AClientSessionStartIsRefusedWithTheLicenceError()
        {
            var factory = new ChannelFactory<IHostingService>(WcfBindingHelper.CreateTcpIpBindingWithNoSecurityMaxTimeout(), new EndpointAddress(Handler.Addresses[typeof(IHostingService)]));
            try
            {
                var sessionId = Guid.NewGuid();
                // The refusal is reported in the result's status and message, so the call itself
                // returns normally.
                var result = factory.CreateChannel().StartSession(sessionId, Guid.Empty, "engineer", (int)ClientType.MainClient, "localhost", 1);

                Assert.Equal(SessionStartStatus.ServerLicenseError, result.Status);
                Assert.Equal(FoundationEssentials.Licensing.LicenseManager.Refusal, result.Message);
                // No owner means the refused start left no session behind.
                Assert.Null(ServiceHub.Instance.SessionManager.GetOwner(sessionId));
            }
            finally
            {
                factory.Abort();
            }
        }
    }
}
