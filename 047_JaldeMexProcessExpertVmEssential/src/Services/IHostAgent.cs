using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Net;
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;
using JaldeMex.ProcessExpert.VmEssentials.Info;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.RepositoryCache;
using JaldeMex.ProcessExpert.ServiceCommunication;
using System.ServiceModel;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.VmEssentials.Commands;
using ProtectionLevel = System.Net.Security.ProtectionLevel;

namespace JaldeMex.ProcessExpert.VmEssentials.Services
{
    /// <summary>
    /// Callback contract of HostAgentService, so each operation here is a call from the service
    /// back into a connected host agent.
    /// </summary>
    public interface IHostAgent : IAgent
    {
        // get product name from HostAgentInfo
        [OperationContract]
        string GetProductName();

        // get product name with version from HostAgentInfo
        [OperationContract]
        string GetProductNameWithVersion();

        // get product name for registry from HostAgentInfo
        [OperationContract]
        string GetProductNameForRegistry();

        [OperationContract]
        string GetLicenseServerIpAddress();

        [OperationContract]
        bool IsTrialLicenseUsed();

        [OperationContract]
        bool IsLicenseTypeModified();

        /// <summary>
        /// One-way, so the caller does not wait and never learns whether the agent received the
        /// request.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void AskToSendAlive();

        /// <summary>
        /// Every vmIndex-based operation here addresses one virtual machine managed by this host
        /// agent.
        /// </summary>
        [OperationContract]
        bool IsVmStarted(int vmIndex);

        [OperationContract]
        bool StartVm(int vmIndex);

        [OperationContract]
        bool StartVmForEdition(int vmIndex);

        [OperationContract]
        bool StartCloneVm(int vmIndex);

        [OperationContract]
        bool StopVm(int vmIndex);

        /// <summary>
        /// The saveEdition flag decides whether the edition session's changes are kept or dropped
        /// when the machine stops.
        /// </summary>
        [OperationContract]
        bool StopVmAfterEdition(int vmIndex, bool saveEdition);

        /// <summary>
        /// The parameters are the same string key and value pairs that IsVmMatching and
        /// HasCloneMatching compare against.
        /// </summary>
        [OperationContract]
        bool StopCloneVm(int vmIndex, bool saveEdition, Dictionary<string, string> parameters);

        [OperationContract]
        void ExecuteAutoTests(int vmIndex);

        [OperationContract]
        string GetVmStatus(int vmIndex);

        [OperationContract]
        bool IsVmUnderHighCpu(int vmIndex);

        [OperationContract]
        bool KillVm(int vmIndex);

        /// <summary>
        /// Text describing the last failure for this machine, to be read after an operation
        /// returned false.
        /// </summary>
        [OperationContract]
        string LastFailedReason(int vmIndex);

        [OperationContract]
        bool CanReach(IPAddress ipAddress);

        /// <summary>
        /// The toolIndex selects one tool's display within the machine given by vmIndex.
        /// </summary>
        [OperationContract]
        DisplayInfo GetDisplayInfo(int vmIndex, int toolIndex);

        [OperationContract]
        void SetScreenResolution(int vmIndex, string resolution);

        [OperationContract]
        string[] GetSupportedCommand(int vmIndex);

        [OperationContract]
        string SendCommand(int vmIndex, string[] args);

        [OperationContract]
        string CopyAndExecBatch(int vmIndex, string path, IEnumerable<string> files);

        [OperationContract]
        HostAgentInfo Info();

        [OperationContract]
        void RequestRegister();

        [OperationContract]
        bool IsVmMatching(int vmIndex, Dictionary<string, string> parameters);

        [OperationContract]
        bool HasCloneMatching(int vmIndex, Dictionary<string, string> parameters);

        [OperationContract]
        void SetVmParameters(int vmIndex, Dictionary<string, string> parameters);

        [OperationContract]
        IEnumerable<VmInfo> GetClones(int vmIndex);

        [OperationContract]
        string GetRootCertificateSerialNumber();

        #region Communication with Host

        /// <summary>
        /// These members carry no OperationContract, so they are not sent over the callback channel
        /// and are only callable in-process.
        /// </summary>
        VmInfo GetVmInfo(string name);
        bool HasCompatibleSavedStates(string origin, VmInfo vmInfo, string processorFeatures);
        void RegisterGuestAgent(string id);
        string PutFileNewName(string filepath, string knownFolder, string relativePath, string requestedExtension);

        #endregion

        /// <summary>
        /// This method is called by the HostAgent to aks guest agent to generate the login file 
        /// </summary>
        /// <param name="vmName"></param>
        /// <returns>Return returns Username|Password or false if failed.</returns>
        [OperationContract]
        string GenerateLoginState(string vmName, string refDiskInfo);

        [OperationContract]
        bool CheckHostEntityCertificate();
        
        [OperationContract]
        void OnEntityCertificateNotFound(int vmIndex);

        /// <summary>
        /// This method returns information about vm certificate
        /// </summary>
        /// <returns>thumbprint + ";"+ issuer + ";"+ subject</returns>     
        [OperationContract]
        string GetCertificateInfo();

        /// <summary>
        /// Ask the Guest Agent to check if the specified tool connector contains the good participant process identifier. Should be called after a about 1 or 2 minutes after the tool connector has started as a participant process can start more than 20s after the tool connector has Finished the Start command.  
        /// </summary>
        [OperationContract]
        bool GetIsValidToolConnector(int vmIndex, ToolInfo toolInfo);

        [OperationContract]
        bool IsGuestAgentChannelValid(int vmIndex);


        /// <summary>
        /// Returns true if the process of the tool is alive in the guest.
        /// </summary>
        [OperationContract]
        bool GetIsParticipantProcessAlive(int vmIndex, ToolInfo toolInfo);

        /// <summary>
        /// The isDelete flag selects removal of the given process info instead of adding or
        /// updating it.
        /// </summary>
        void UpdateToolConnectorProcessInfo(ToolConnectorProcessInfo processInfo, bool isDelete);

        /// <summary>
        /// The frequency is a double with a default of 5000, passed on as a metric collection
        /// interval.
        /// </summary>
        [OperationContract]
        void CollectVmMetrics(bool collect, double frequency = 5000);

        /// <summary>
        /// The default frequency of 30000 makes priority watching run far less often than the 5000
        /// default for metric collection.
        /// </summary>
        [OperationContract]
        void ChangesProcessPriority(bool watch, double frequency = 30000);

        [OperationContract]
        string GetSeverMachineName();
	
        [OperationContract]
        void RegisterTools(string toolCreator, int clientSessionTerminalId, bool isRequestFromClient, bool isRequestFromOC);
		
        [OperationContract]
        VmInfo GetToolsConfiguration(bool requestFromClient, bool isRequestFromOC);

        [OperationContract]
        bool IsServerStartedFromService();

        [OperationContract]
        void NotifyClient(string message);
		
        /// <summary>
        /// Takes the same creator and terminal session pair passed to RegisterTools.
        /// </summary>
        [OperationContract]
        void Unregister(string toolCreator, int clientSessionTerminalId);
    }
}
