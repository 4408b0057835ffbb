using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.VmEssentials.Info;
using System.ServiceModel;
using ProtectionLevel = System.Net.Security.ProtectionLevel;

namespace JaldeMex.ProcessExpert.VmEssentials.Services
{
    /// <summary>
    /// Transport security with EncryptAndSign applies to every operation and callback on this
    /// contract, and session validation is disabled.
    /// </summary>
    [ServiceConfiguration(ValidateSession = false, DataAccessMode = DataAccessMode.None, EnableCaching = false, SecurityMode = SecurityMode.Transport, ProtectionLevel = ProtectionLevel.EncryptAndSign)]
    [ServiceContract(Name = "HostAgentService", CallbackContract = typeof(IHostAgent))]
    public interface IHostAgentService : IPingable
    {
        /// <summary>
        /// Registers the calling host agent, whose channel then receives IHostAgent callbacks; the
        /// heartbeat is an int value.
        /// </summary>
        [OperationContract]
        void Register(string toolCreator, HostAgentInfo info, int heartbeat, bool isRemoteClient, bool isRequestFromOC);

        [OperationContract]
        void Unregister(string toolCreator, HostAgentInfo info, int terminalsessionID);

        [OperationContract]
        void Verify(HostAgentInfo info);

        /// <summary>
        /// Notify operations take a composite format string and its arguments, so the arguments
        /// must serialise over WCF.
        /// </summary>
        [OperationContract]
        void NotifyStart(string identifier, string action, string format, params object[] arguments);

        [OperationContract]
        void NotifyEvent(TrailSeverity severity, string format, params object[] arguments);

        [OperationContract]
        void NotifyProgress(string identifier, string format, params object[] arguments);

        /// <summary>
        /// Closes the trail entry opened by NotifyStart under the same identifier.
        /// </summary>
        [OperationContract]
        void NotifyResult(string identifier, TrailState state);

        [OperationContract]
        VmInfo GetVmInfo(string name);

        [OperationContract]
        bool HasCompatibleSavedStates(string origin, VmInfo vmInfo, string processorFeatures);

        /// <summary>
        /// This method is used to ask Host Agent to generate login state.
        /// This method is used by tool connector
        /// </summary>
        /// <param name="vmName"></param>
        /// <returns>Return returns Username|Password or false if failed.</returns>
        [OperationContract]
        string GenerateLoginStateInServer(string vmName, string refDiskInfo);

        [OperationContract]
        void NotifyEventWithUser(string identifier, TrailSeverity severity, string format, params object[] arguments);

        [OperationContract]
        string GetLicenseManagerIpAddress();

        /// <summary>
        /// Allows a tool connector to register to the host agent.
        /// </summary>
        /// <param name="toolCreator">The creator of the tool: ideal to sort informations
        /// in the logs</param>
        /// <param name="info">Alive identifier by the virtual machine name.</param>
        [OperationContract]
        void RegisterTools(string toolCreator, HostAgentInfo info, int clientSessionTerminalId, bool isRequestFromClient, bool isRequestFromRemoteClient, bool isRequestFromOC);

        [OperationContract]
        VmInfo GetToolsConfiguration(bool requestFromClient, bool remoteClient, bool isStartedViaService, bool isRequestFromOC);

        [OperationContract]
        void UnregisterHostAgent(HostAgentInfo info);
    }
}
