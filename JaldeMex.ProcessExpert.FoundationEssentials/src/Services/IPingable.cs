// A service that answers whether it is there. Not a contract of its own: the kernel gives each
// contract of a service an endpoint on the service's one port, and Mono's net.tcp can't share a port.
using System.ServiceModel;

namespace JaldeMex.ProcessExpert.FoundationEssentials.Services
{
    public interface IPingable
    {
        [OperationContract]
        bool Ping();
    }
}
