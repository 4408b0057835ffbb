using System;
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

        /// <summary>
        /// Whether the server runs on a trial licence, and the name of the machine it runs on.
        /// </summary>
        [OperationContract]
        Tuple<bool, string> IsServerUsingTrialLicense();

        [OperationContract]
        string GetActiveRootCertificateSerialNumber();

        /// <summary>
        /// Expiry of the server's entity certificate; DateTime.MinValue when it has none.
        /// </summary>
        [OperationContract]
        DateTime GetServerEntityCertificateExpiryDate();
    }
}
