using System;
using System.Runtime.Serialization;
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

        /// <summary>
        /// Opens the client's session (its id, user, kind of client, machine and terminal
        /// session) when the server is ready, its licence allows it and the user may use it.
        /// </summary>
        [OperationContract]
        SessionStartResult StartSession(Guid sessionId, Guid clientId, string userId, int clientType, string machineName, int terminalSessionId);

        [OperationContract]
        void EndSession(Guid sessionId);

        /// <summary>Asks that the operation the session's invocation runs stop (the client aborts a long operation).</summary>
        [OperationContract]
        void CancelInvocation(Guid sessionId, Guid invocationId);

        /// <summary>Tells the server which tab (view frame) of the session is open on which system.</summary>
        [OperationContract]
        void RegisterViewFrameSession(Guid sessionId, Guid frameId, string system, string name);

        [OperationContract]
        void UnregisterViewFrameSession(Guid sessionId, Guid frameId);
    }

    public enum SessionStartStatus
    {
        Ok,
        ServerLicenseError,
        UserAccessDeniedError,
        ServerNotReady
    }

    /// <summary>How a session start ended, and why when refused.</summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.CommunicationContracts")]
    public class SessionStartResult
    {
        [DataMember]
        public SessionStartStatus Status { get; set; }

        [DataMember]
        public string Message { get; set; }
    }
}
