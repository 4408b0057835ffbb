// A service a client can ask whether it is still there.
using System.ServiceModel;

namespace JaldeMex.ProcessExpert.FoundationEssentials.Services
{
    [ServiceContract]
    public interface IPingable
    {
        [OperationContract]
        bool Ping();
    }
}
