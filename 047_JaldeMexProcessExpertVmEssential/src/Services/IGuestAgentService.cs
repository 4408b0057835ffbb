#region Directives
using System;
using System.ServiceModel;
using JaldeMex.ProcessExpert.VmEssentials.Commands;
using JaldeMex.ProcessExpert.VmEssentials.Info;
#endregion

namespace JaldeMex.ProcessExpert.VmEssentials.Services
{
    /// <summary>
    /// This is the primary interface between the server and the tool within the Vm. 
    /// Implementation of any action such as message exchange or passing of an object is here. 
    /// </summary>
    [ServiceContract(Name = "GuestAgentService", CallbackContract = typeof(IToolAgent))]
    [JaldeMex.ProcessExpert.FoundationUtils.Extensibility.ServiceConfigurationAttribute(ValidateSession = false, DataAccessMode = FoundationUtils.Extensibility.DataAccessMode.NoDataAccess, EnableCaching = false, SecurityMode = SecurityMode.Transport, ProtectionLevel = System.Net.Security.ProtectionLevel.EncryptAndSign)]
    public interface IGuestAgentService : FoundationEssentials.Services.IPingable
    {
        #region events from server

        /// <summary>
        /// Ask to the Tool to verify its connection.
        /// </summary>
        /// <param name="id">Id of the Tool.</param>
        [OperationContract]
        void Verify(string id);

        #endregion

        #region Methods and Commands from VM's

        /// <summary>
        /// The data sent from the server.
        /// </summary>
        /// <param name="filepath">File path to save as.</param>
        /// <param name="knownFolder">Known folder such as "TEMP".</param>
        /// <param name="relativePath">Relative path below the folder.</param>
        /// <param name="requestedExtension">Requested Extension.</param>
        /// <returns>Path to request file.</returns>
        [OperationContract]
        String PutFileNewName(string filepath, string knownFolder, string relativePath, string requestedExtension);

        /// <summary>
        /// Gets the product name.
        /// </summary>
        /// <returns>The product Name.</returns>
        [OperationContract]
        String GetProductName();

        /// <summary>
        /// Gets the product Name with Version
        /// </summary>
        /// <returns>Product Name with Version.</returns>
        [OperationContract]
        String GetProductNameWithVersion();

        /// <summary>
        /// Gets the product name for Registry.
        /// </summary>
        /// <returns>The Product name for registry.</returns>
        [OperationContract]
        String GetProductNameForRegistry();

        /// <summary>
        /// Gets the license server ip address.
        /// </summary>
        /// <returns>License server ip address.</returns>
        [OperationContract]
        String GetLicenseServerIpAddress();

        /// <summary>
        /// Determines whether [is trial license used].
        /// </summary>
        /// <returns>Whether trial license is used.</returns>
        [OperationContract]
        Boolean IsTrialLicenseUsed();

        /// <summary>
        /// Gets the root certificate serial number.
        /// </summary>
        /// <returns>root certificate serial number.</returns>
        [OperationContract]
        String GetRootCertificateSerialNumber();

        /// <summary>
        /// Determines whether allowed license server change is Allowed.
        /// </summary>
        /// <returns>Whether allowed license server change is Allowed.</returns>
        [OperationContract]
        bool IsLicenseTypeModified();

        /// <summary>
        /// Updates the tool connector process information in VM.
        /// </summary>
        /// <param name="processInfo">The process information.</param>
        /// <param name="isDelete">if set to <c>true</c> [is delete].</param>
        [OperationContract]
        void UpdateToolConnectorProcessInfo(ToolConnectorProcessInfo processInfo, Boolean isDelete);

        /// <summary>
        /// Returns the name of the machine the server runs on.
        /// </summary>
        [OperationContract]
        String GetSeverMachineName();

        /// <summary>
        /// Registers the tool for given client session.
        /// </summary>
        /// <param name="toolCreator">The tool creator.</param>
        /// <param name="clientSessionTerminalId">The client session id.</param>
        /// <param name="isRequestFromOC">Boolean indicating if request is from Operation Coordinator.</param>
        [OperationContract]
        void RegisterTools(string toolCreator, Int32 clientSessionTerminalId, bool isRequestFromOC);

        /// <summary>
        /// Gets the tool info collection.
        /// </summary>
        /// <param name="isFromClient">if set to <c>true</c> [is from client].</param>
        /// <param name="isRequestFromOC">if set to <c>true</c> [is request from oc].</param>
        /// <returns>The vm info.</returns>
        [OperationContract]
        VmInfo GetToolInfoCollection(bool isFromClient, bool isRequestFromOC);

        /// <summary>
        /// Unregisters the tools for given client session.
        /// </summary>
        [OperationContract]
        void UnregisterTools(string toolCreator, Int32 clientSessionTerminalId);

        /// <summary>
        /// Tells whether the server was started from a Windows service.
        /// </summary>
        [OperationContract]
        bool IsServerStartedFromService();
        #endregion

    }
}
