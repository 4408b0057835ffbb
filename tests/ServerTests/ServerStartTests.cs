/*
 * Starts the server against databases of its own and checks that it reports itself started,
 * accepts TCP connections on the fixed port and answers a hosting-service call over WCF. It then
 * stops the server, drops the global database and checks that the port is closed.
 */
using System;
using System.Net.Sockets;
using System.ServiceModel;
using JaldeMex.ProcessExpert.CommunicationContracts.ServiceContract;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.Messaging;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.Kernel;
using JaldeMex.ProcessExpert.ServerManager.ServerManagerControl;
using Xunit;

namespace JaldeMex.ProcessExpert.Tests
{
    public class ServerStartTests
    {
        /// <summary>
        /// Must match the port the server is configured to listen on, since the probe checks only
        /// this number.
        /// </summary>
        private const int Port = 8745;

        /// <summary>
        /// A refused connect raises SocketException and gives false, so the same probe shows the
        /// listener is up after Start and gone after Stop.
        /// </summary>
        private static bool Listens()
        {
            try
            {
                using (var client = new TcpClient("localhost", Port))
                {
                    return client.Connected;
                }
            }
            catch (SocketException)
            {
                return false;
            }
        }

        [Fact]
        public void ServerStartsOnTheConfiguredPortAndStops()
        {
            ServerFixture.UseDatabasesOfItsOwn();
            ServiceManager.Start(null);
            try
            {
                Assert.Equal(ServerStatus.Started, Handler.State);
                Assert.True(Listens());

                var factory = new ChannelFactory<IHostingService>(WcfBindingHelper.CreateTcpIpBindingWithNoSecurityMaxTimeout(),
                    new EndpointAddress(Handler.Addresses[typeof(IHostingService)]));
                var hosting = factory.CreateChannel();
                string message = null;
                Assert.False(hosting.IsServerBusy(ref message));
                Assert.Equal("Started", message);
                factory.Close();
            }
            finally
            {
                // Stopping and dropping the database sit in finally, so a failed assertion still
                // frees the port and leaves no global database behind.
                ServiceManager.Stop();
                new Context(ServerFixture.ConnectionString, Context.GlobalName).DeleteDatabase(Context.GlobalName);
            }
            Assert.Equal(ServerStatus.Stopped, Handler.State);
            Assert.False(Listens());
        }
    }
}
