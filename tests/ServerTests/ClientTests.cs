using System;
using JaldeMex.ProcessExpert.ServiceCommunication;
using Xunit;

namespace JaldeMex.ProcessExpert.Tests
{
    /// <summary>
    /// The engineering client's connection without WPF: its session starts at the server's hosting
    /// service, and the licence manager's stand-in refuses it.
    /// </summary>
    public class ClientTests : IClassFixture<ServerFixture>
    {
        public ClientTests(ServerFixture server)
        {
        }

        [Fact]
        public void TheClientsSessionComesBackWithTheLicenceErrorAndNoSession()
        {
            var communication = new CommunicationServiceObject(null);
            communication.InitializeProxyFactory("localhost", TimeSpan.FromSeconds(5));

            var result = communication.Session.Connect("engineer");

            Assert.Equal(InitSessionStatus.ServerLicenseError, result.Status);
            Assert.Equal(Guid.Empty, communication.Session.SessionId);
            Assert.False(communication.Session.LogOnAs("engineer"));
            communication.Shutdown();
        }
    }
}
