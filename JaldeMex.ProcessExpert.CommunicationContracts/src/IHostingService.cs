using System.ServiceModel;

namespace JaldeMex.ProcessExpert.CommunicationContracts.ServiceContract
{
    /// <summary>
    /// The server's own service: what a client asks before it logs on.
    /// </summary>
    [ServiceContract]
    public interface IHostingService
    {
        [OperationContract]
        string GetServerProductName();

        [OperationContract]
        string GetServerVersion();

        [OperationContract]
        string GetServerProcess();

        [OperationContract]
        bool IsServerBusy(ref string serverBusyMessage);
    }
}
