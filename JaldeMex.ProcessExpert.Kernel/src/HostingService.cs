using System.Reflection;
using System.ServiceModel;
using JaldeMex.ProcessExpert.Branding;
using JaldeMex.ProcessExpert.CommunicationContracts.ServiceContract;
using JaldeMex.ProcessExpert.FoundationEssentials.Messaging;

namespace JaldeMex.ProcessExpert.Kernel
{
    /// <summary>
    /// The kernel's own service, answering what a client asks before it logs on.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerCall, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class HostingService : IHostingService
    {
        public string GetServerProductName()
        {
            return BrandingResourceMapper.ProductName;
        }

        public string GetServerVersion()
        {
            return typeof(Handler).Assembly.GetName().Version.ToString();
        }

        /// <summary>
        /// The name of the program the server runs in.
        /// </summary>
        public string GetServerProcess()
        {
            return (Assembly.GetEntryAssembly() ?? typeof(Handler).Assembly).GetName().Name;
        }

        /// <summary>
        /// The server is busy until it has started.
        /// </summary>
        public bool IsServerBusy(ref string serverBusyMessage)
        {
            serverBusyMessage = Handler.State.ToString();
            return Handler.State != ServerStatus.Started;
        }
    }
}
