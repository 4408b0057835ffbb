using System;

namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    /// Holds the Deployment Constants.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Identifier for IPAddress parameter
        /// </summary>
        public const string IpAddress = "IPAddress";

        /// <summary>
        /// The name to display for Invocation Info.
        /// </summary>
        /// <value>
        /// The name to display.
        /// </value>
        public const string InvocationDisplayName = "Invocation for storing information of deployment.";

        /// <summary>
        /// Represents Communication Mapping Usage.
        /// </summary>
        public const string CommunicationMappingUsage = "Communication Mapping";
        
        /// <summary>
        /// Crash Message while start hold or reset operation
        /// </summary>
        public const string ServerCrashMessage = "Last {0} operation was unsuccessful due to server crash. Please do the {0} operation again";

        /// <summary>
        /// Crash Message while build and deploy
        /// </summary>
        public const string BuildAndDeployChangesCrash = "Last {0} operation was unsuccessful due to server crash. Please do the {0} operation in refine online editor again";

        /// <summary>
        /// Represents Controller.
        /// </summary>
        public const string Controller = "Controller";
        
        /// <summary>
        /// Represents the Configuration mismatch message
        /// </summary>
        public const string ConfigurationMismatchMessage = "Configuration mismatch bit is not reset properly. Reset the system bit '%SW60.3' to '0' in the animation table of RefineOnline editor";

        /// <summary>
        /// Standardized SubnetMask
        /// </summary>
        public const string SubnetMask = "SubnetMask";

        /// <summary>
        /// Wrongly written SubnetMask for compatibity
        /// </summary>
        public const string SubnetMask2 = "SubNetMask";

        /// <summary>
        /// Represents default alias.
        /// </summary>
        public const string Alias = "Alias";

        /// <summary>
        /// Represents the name of topology.
        /// </summary>
        public const string Topology = "Topology";

        /// <summary>
        /// Represents name of the folder.
        /// </summary>
        public const string Folder = "Folder";

        /// <summary>
        /// Hyphen Separator to refer Name dollar UId
        /// </summary>
        public const char HyphenSeparator = '-';

        /// <summary>
        /// Separator is used between base and network card device when a device
        /// </summary>
        public const char DotSeparator = '.';

        /// <summary>
        /// Underscore Separator
        /// </summary>
        public const string UnderscoreSeparator = "_";

        /// <summary>
        /// Represents name of the parent folder
        /// </summary>
        public const string ParentFolder = "ParentFolder";

        /// <summary>
        /// Represents root configured in Constants file
        /// </summary>
        public const string Root = "Root";

        /// <summary>
        /// Represents the Hardware Reference for the Hardware Family in reference entity.
        /// </summary>
        public const string HardwareReference = "Hardware Reference";

        /// <summary>
        /// Represents the Network reference in reference entity.
        /// </summary>
        public const string NetworkReference = "Network Type";

        /// <summary>
        /// Represents the parameter for Hardware family.
        /// </summary>
        public const string HardwareFamily = "Hardware Family";

        /// <summary>
        /// Represents the Modbus TCP Device referenced by Ethernet device.
        /// </summary>
        public const string ModbusTcpDeviceFamily = "Modbus TCP Device";

        /// <summary>
        /// Represents the Ethernet network template identifier.
        /// </summary>
        public const string EthernetNetworkTemplate = "$EthernetNetwork";

        /// <summary>
        /// Represents the expression label defined in Reference Entity.
        /// </summary>
        public const string ExpressionLabel = "Expression";

        /// <summary>
        /// Represents the Network label defined in the reference entity.
        /// </summary>
        public const string Network = "Network";

        /// <summary>
        /// Sets the string for variable options
        /// </summary>
        public const string EthernetNetwork = "Ethernet";

        /// <summary>
        /// Represents the Ethernet Interface Card template identifier.
        /// </summary>
        public const string NicTemplateIdentifier = "$NIC";

        /// <summary>
        /// Represents the StationNode default identifier.
        /// </summary>
        public const string StationNodeDefaultIdentifier = "StationNode";
        
        /// <summary>
        /// Identifier allowed length
        /// </summary>
        public const int IdentifierAllowedLength = 32;
        
        /// <summary>
        /// Represents the $Name string
        /// </summary>
        public const string NameParameter = "$Name";

        /// <summary>
        /// Represents the Physical interface link in network reference entity.
        /// </summary>
        public const string PhysicalInterfaceLink = "PhysicalInterfaceLink";

        /// <summary>
        /// Represents the OFS template identifier.
        /// </summary>
        public const string OfsTemplateIdentifier = "$OFS";

        /// <summary>
        /// Represents the OFS Hardware Family.
        /// </summary>
        public const string OfsHardwareFamily = "OFS";

        /// <summary>
        /// Represents the NIC Hardware Family.
        /// </summary>
        public const string NicHardwareFamily = "NIC";

        /// <summary>
        /// Represents the Separator 
        /// </summary>
        public const string Separator = ":";

        /// <summary>
        /// Represents the topology temp folder
        /// </summary>
        public const string TopologyTempFolder = "TopologyTemp";

        /// <summary>
        /// Represents the UnknownModule
        /// </summary>
        public const string UnknownModule = "$UnknownModule";

        /// <summary>
        /// Represents the EthernetDevice
        /// </summary>
        public const string EthernetDevice = "$EthernetDevice";

        /// <summary>
        /// Represents the Identifier query used in Find
        /// </summary>
        public const string IdentifierQuery = "Identifier = ?";

        /// <summary>
        /// Represents the $MBTCPService identifier.
        /// </summary>
        public const string MbtcpServerTemplateIdentifier = "$MBTCPService";

        /// <summary>
        /// Represents the Server role identifier.
        /// </summary>
        public const string ServerRoleIdentifier = "Server";

        /// <summary>
        /// Represents the client role identifier.
        /// </summary>
        public const string ClientRoleIdentifier = "Client";

        /// <summary>
        /// Identifier for HardwareFamily parameter.
        /// </summary>
        public const string ModbusTcp = "ModbusTCP";

        /// <summary>
        /// Represents the description node.
        /// </summary>
        public const string DescriptionParameter = "Description";

        /// <summary>
        /// Represents the privilege node.
        /// </summary>
        public const string PrivilegeParameter = "Privilege";

        /// <summary>
        /// Represents the IOS Type.
        /// </summary>
        public const string IOSTypeParameter = "IOSType";
        
        /// <summary>
        /// Represents the IOS Type TesysTEFast.
        /// </summary>
        public const string IOSTypeParameterTesysTEFast = "TesysTEFast";
        
        /// <summary>
        /// Represents the IOS Type TesysTE.
        /// </summary>
        public const string IOSTypeParameterTesysTE = "TesysTE";
        
        /// <summary>
        /// Represents the Description Identifier
        /// </summary>
        public const string DescriptionIdentifier = "$Description";

        /// <summary>
        /// Identifier for ReadAddress parameter.
        /// </summary>
        public const string ReadAddressParameter = "ReadAdress";

        /// <summary>
        /// Identifier for WriteAddress parameter.
        /// </summary>
        public const string WriteAddressParameter = "WriteAddress";

        /// <summary>
        /// Identifier for ReadLength parameter.
        /// </summary>
        public const string ReadLengthParameter = "ReadLength";

        /// <summary>
        /// Identifier for WriteLength parameter.
        /// </summary>
        public const string WriteLengthParameter = "WriteLength";

        /// <summary>
        /// Identifier for Device ID parameter.
        /// </summary>
        public const string DeviceIdParameter = "DeviceID";

        /// <summary>
        /// Identifier for Device Address parameter.
        /// </summary>
        public const string DeviceAddressParameter = "DeviceAddress";

        /// <summary>
        /// Identifier for LocalReadAddress parameter.
        /// </summary>
        public const string LocalReadAddressParameter = "LocalReadAddress";

        /// <summary>
        /// Identifier for LocalWriteAddress parameter.
        /// </summary>
        public const string LocalWriteAddressParameter = "LocalWriteAddress";

        /// <summary>
        /// Identifier for DiagnosisAddress parameter.
        /// </summary>
        public const string DiagnosisAddressParameter = "DiagnosisAddress";

        /// <summary>
        /// Identifier for DisablingAddress parameter.
        /// </summary>
        public const string DisablingAddressParameter = "DisablingAddress";

        /// <summary>
        /// Identifier for Communication configuration folder.
        /// </summary>
        public const string Configuration = "Configuration";
        
        /// <summary>
        /// The deployment folder name
        /// </summary>
        public const string Deployment = "Deployment";

        /// <summary>
        /// Represents the Backup
        /// </summary>
        public const string Backup = "Back Up Data";

        /// <summary>
        /// Represents the Restore
        /// </summary>
        public const string Restore = "Deploy Data";

        /// <summary>
        /// Represents the Execution which change the state
        /// </summary>
        public const string Execution = "Start/Stop operation";

        /// <summary>
        /// Identifier for RootEntity parameter.
        /// </summary>
        public const string RootEntity = "RootEntity";

        /// <summary>
        /// Identifier for RootEntityType parameter.
        /// </summary>
        public const string RootEntityType = "RootEntityType";
                
        /// <summary>
        /// Identifier for Device parameter.
        /// </summary>
        public const string Device = "Device";

        /// <summary>
        /// Identifier for DeviceTemplateIdentifier parameter.
        /// </summary>
        public const string DeviceTemplateIdentifier = "DeviceTemplateIdentifier";

        /// <summary>
        /// Identifier for ChannelNumber parameter.
        /// </summary>
        public const string ChannelNumber = "ChannelNumber";
        
        /// <summary>
        /// Represents the node shapes used in NLU
        /// </summary>
        public const string NodeEntities = "NodeEntities";

        /// <summary>
        /// Represents the Reference Instance used in NLU Configuration.
        /// </summary>
        public const string ReferenceInstance = "ReferenceInstance";
       
        /// <summary>
        /// Represents the Equipments container in Topology
        /// </summary>
        public const string Equipments = "Equipments";

        /// <summary>
        /// Represents the Services container in topology
        /// </summary>
        public const string Services = "Services";
        
        /// <summary>
        /// Represents the Physical Connections container in Topology
        /// </summary>
        public const string PhysicalConnections = "PhysicalConnections";
        
        /// <summary>
        /// Represents the Network Interface Cards container in Topology
        /// </summary>
        public const string NetworkInterfaceCards = "NetworkInterfaceCards";
        
        /// <summary>
        /// Represents the Hardware Mapping
        /// </summary>
        public const string HardwareMapping = "Hardware Mapping";
        
        /// <summary>
        /// Represents the Communication Mapping
        /// </summary>
        public const string CommunicationMapping = "Communication Mapping";
        
        /// <summary>
        /// Represents the Service Mapping
        /// </summary>
        public const string ServiceMapping = "Service Mapping";
        
        /// <summary>
        /// Represents the container for holding Device configurations in Deployment/Configurations folder.
        /// </summary>
        public const string DeviceConfigurations = "DeviceConfigurations";
        
        /// <summary>
        /// Represents the parameter name Content
        /// </summary>
        public const string ConfigurationContent = "Content";

        /// <summary>
        /// Represents the Reference name
        /// </summary>
        public const string Reference = "Reference";

        /// <summary>
        /// Represents the Executable name
        /// </summary>
        public const string Executable = "Executable";

        /// <summary>
        /// Represents the Order name
        /// </summary>
        public const string Order = "Order";

        /// <summary>
        /// Represents the ScanRate Configuration
        /// </summary>
        public const string ScanRate = "ScanRate";

        /// <summary>
        /// Represents the TimeoutValue Configuration
        /// </summary>
        public const string TimeoutValue = "TimeOut";

        /// <summary>
        /// Represents the HoldLastValue Configuration
        /// </summary>
        public const string HoldLastValue = "HoldLastValue";

        /// <summary>
        /// Represents the ReadDescription Configuration
        /// </summary>
        public const string ReadDescription = "ReadDescription";

        /// <summary>
        /// Represents the WriteDescription Configuration
        /// </summary>
        public const string WriteDescription = "WriteDescription";

        /// <summary>
        /// Represents the Server Communication Service
        /// </summary>
        public const string ServerCommunicationService = "ServerCommunicationService";

        /// <summary>
        /// Represents the file path of the IO scanner
        /// </summary>
        public const string IoScannerFullPath = "IoScannerFullPath";

        /// <summary>
        /// Represents the IOScanner owner root
        /// </summary>
        public const string IoScannerOwnerRoot = "IoScannerOwnerRoot";

        /// <summary>
        /// Represents the IOScanner owner device
        /// </summary>
        public const string IoScannerOwnerDevice = "IoScannerOwnerDevice";

        /// <summary>
        /// Represents the IOScanner owner device templateIdentifier
        /// </summary>
        public const string IoScannerOwnerDeviceTemplateIdentifier = "IoScannerOwnerDeviceTemplateIdentifier";

        /// <summary>
        /// Represents the ioscanner ownerType
        /// </summary>
        public const string IoScannerOwnerRootType = "IoScannerOwnerRootType";

        /// <summary>
        /// Represents the Server Resource type
        /// </summary>
        public const string ServerResourceType = "ServerResourceType";

        /// <summary>
        /// Represents the Client Resource type
        /// </summary>
        public const string ClientResourceType = "ClientResourceType";

        /// <summary>
        /// Represents the Client Resource parent Id
        /// </summary>
        public const string ClientResourceParentIdentifier = "ClientResourceParentIdentifier";

        /// <summary>
        /// Represents the Client Resource root identifier
        /// </summary>
        public const string ClientResourceRootIdentifier = "ClientResourceRootIdentifier";

        /// <summary>
        /// Represents the ClientResource root type
        /// </summary>
        public const string ClientResourceRootType = "ClientResourceRootType";

        /// <summary>
        /// To Find by Root Entity
        /// </summary>
        public const string CheckRootEntity = "RootEntity = ?";

        /// <summary>
        /// Represents the TargetSignature
        /// </summary>
        public const string TargetSignature = "TargetSignature";

        /// <summary>
        /// Represents the Safe Signature
        /// </summary>
        public const string SafeSignature = "SafeSignature";

        /// <summary>
        /// Represents the Executable Key
        /// </summary>
        public const string ExecutableKey = "ExecutableKey";

        /// <summary>
        /// Represents the Hardware Identifier
        /// </summary>
        public const string HardwareIdentifier = "HardwareIdentifier";

        /// <summary>
        /// Represents the Hardware Address
        /// </summary>
        public const string HardwareAddress = "HardwareAddress";

        /// <summary>
        /// Represents the Deployment DateTime
        /// </summary>
        public const string DeploymentDateTime = "DeploymentDateTime";

        /// <summary>
        /// Represents the Execution DateTime
        /// </summary>
        public const string ExecutionDateTime = "ExecutionDateTime";

        /// <summary>
        /// Represents the EditOnline DateTime
        /// </summary>
        public const string EditOnlineDateTime = "EditOnlineDateTime";

        /// <summary>
        /// Represents the Sync DateTime
        /// </summary>
        public const string SyncDateTime = "SyncDateTime";

        /// <summary>
        /// Represents the Deployed Content
        /// </summary>
        public const string DeployedContent = "DeployedContent";

        /// <summary>
        /// Represents the Deploy Temporary Content
        /// </summary>
        public const string DeployTemporaryContent = "DeployTemporaryContent";

        /// <summary>
        /// Represents the Engine name
        /// </summary>
        public const string EngineType = "EngineType";

        /// <summary>
        /// Represents the Engine Identifier name
        /// </summary>
        public const string EngineIdentifier = "EngineIdentifier";

        /// <summary>
        /// Represents the ServiceHandler Identifier name
        /// </summary>
        public const string ServiceHandlerIdentifier = "ServiceHandlerIdentifier";

        /// <summary>
        /// Represents the ServiceHandler Type name
        /// </summary>
        public const string ServiceHandlerType = "ServiceHandlerType";

        /// <summary>
        /// Represents the ServiceHandler Parent name
        /// </summary>
        public const string ServiceHandlerParentIdentifier = "ServiceHandlerParentIdentifier";
        /// <summary>
        /// Msg to send for Hold
        /// </summary>
        public const string Hold = "Hold";
        /// <summary>
        /// Msg to send for Reset
        /// </summary>
        public const string Reset = "Reset";
        
        /// <summary>
        /// Represents the Address starts with zero
        /// </summary>
        public const string AddressStartingWithZero = "0.";
        
        /// <summary>
        /// Represents message to be displayed when identifier lock acquisition fails.
        /// </summary>
        public const string IdentifierValidationLockAcquisitionFailedMessage = "Identifier validation logic is currently locked to prevent concurrent access.";

        /// <summary>
        /// Represents the Module Name attribute
        /// </summary>
        public const string ModuleName = "ModuleName";

        /// <summary>
        /// Represents the Modules element in APX
        /// </summary>
        public const string ModulesElement = "Modules";

        /// <summary>
        /// Represents the Module element in APX
        /// </summary>
        public const string ModuleElement = "Module";

        /// <summary>
        /// Represents the ReadSize
        /// </summary>
        public const string ReadSize = "ReadSize";

        /// <summary>
        /// Represents the WriteSize
        /// </summary>
        public const string WriteSize = "WriteSize";

        /// <summary>
        /// Identifies IOScanner Type
        /// </summary>
        public const string Client = "Client";
        /// <summary>
        /// Identifies IOScanner Type
        /// </summary>
        public const string Server = "Server";
        /// <summary>
        /// Gets the string for IsPeerToPeer
        /// </summary>
        public const string IsPeerToPeer = "IsPeerToPeer";
        /// <summary>
        /// Gets the string for Server Executable Unique Id
        /// </summary>
        public const string ServerExecutableKey = "ServerExecutableKey";
        /// <summary>
        /// Gets the string for VariableList
        /// </summary>
        public const string VariableList = "VariableList";
        
        /// <summary>
        /// Gets the string for VariableName
        /// </summary>
        public const string VariableName = "VariableName";

        /// <summary>
        /// Gets the string for VariableType
        /// </summary>
        public const string VariableType = "VariableType";

        /// <summary>
        /// Gets the string for DdtType
        /// </summary>
        public const string DdtType = "DdtType";

        /// <summary>
        /// Gets the string for VariableSignature
        /// </summary>
        public const string VariableSignature = "VariableSignature";

        /// <summary>
        /// Gets the string for VariablePosition
        /// </summary>
        public const string VariablePosition = "VariablePosition";
        
        /// <summary>
        /// Gets the string for Variable Size
        /// </summary>
        public const string VariableSize = "VariableSize";
        
        /// <summary>
        /// Gets the string for UniqueIdentifier
        /// </summary>
        public const string UniqueIdentifier = "UniqueIdentifier";
        
        /// <summary>
        /// Identifies IOScanner unique key
        /// </summary>
        public const string ClientIoScannerKey = "ClientIoScannerKey";
        
        /// <summary>
        /// Identifies Server Root Identifier
        /// </summary>
        public const string ServerResourceRootIdentifier = "ServerResourceRootIdentifier";
        
        /// <summary>
        /// Identifies the Parent Identifier of Server Resource 
        /// </summary>
        public const string ServerResourceParentIdentifier = "ServerResourceParentIdentifier";

        /// <summary>
        /// Identify the name of the parameter to be overwritten
        /// </summary>
        public const string ExecutableName = "ExecutableName";
        
        /// <summary>
        /// Identify the Executable Path Exposed
        /// </summary>
        public const string ExecutablePath = "ExecutableParent";
        
        /// <summary>
        /// Identify the Executable Project Name
        /// </summary>
        public const string ExecutableProject = "ExecutableProject";
        
        /// <summary>
        /// Identify the Domain Name
        /// </summary>
        public const string ExecutableDomain = "ExecutableDomain";
        
        /// <summary>
        /// Identify the Partner Executable Parent
        /// </summary>
        public const string PartnerExecutableParent = "PartnerExecutableParent";
        
        /// <summary>
        /// Identify the Partner Executable Name
        /// </summary>
        public const string PartnerExecutableName = "PartnerExecutableName";
        
        /// <summary>
        /// Identify the Partner Executable Path
        /// </summary>
        public const string PartnerExecutablePath = "PartnerExecutablePath";

        /// <summary>
        /// Represents the external content Name of the Ethernet Device 
        /// </summary>
        public const string CommunicationIpConfig = "CommunicationIPConfig.xml";
        
        /// <summary>
        /// Represents the MBTCPService interface
        /// </summary>
        public const string MbtcpServiceInterface = "$MBTCPService";

        /// <summary>
        /// Represents the parameter name IoScannerBlock in Ethernet device configuration
        /// </summary>
        public const string IoScannerBlock = "IoScannerBlock";
        
        /// <summary>
        /// Represents the parameter name EnforceSecurity in Ethernet device configuration
        /// </summary>
        public const string EnforceSecurity = "EnforceSecurity";

        /// <summary>
        /// Represents the parameter name IsProtected in Ethernet device configuration for IDMZ
        /// </summary>
        public const string IsProtected = "IsProtected";
        
        /// <summary>
        /// Represents the parameter name EnableDHCP in Ethernet device configuration
        /// </summary>
        public const string EnableDHCP = "EnableDHCP";
        
        /// <summary>
        /// Represents the mac address
        /// </summary>
        public const string MacAddress = "MacAddress";
        
        /// <summary>
        /// Represents the parameter for Ethernet Network
        /// </summary>
        public const string EthernetNetworkParameter = "EthernetNetwork";
        
        /// <summary>
        /// Gets the path for ethernet mac address.
        /// </summary>
        public const string MacAddressPath = "MACAddress";
        
        /// <summary>
        /// Represents the IdentifyBy 
        /// </summary>
        public const string IdentifiedBy = "IdentifyByDeviceName";
        
        /// <summary>
        /// Represents the Identifier
        /// </summary>
        public const string Identifier = "DTMDeviceName";
        
        /// <summary>
        /// Represents the association of controller and control project message
        /// </summary>
        public const string ControllerProjectAssociation = "{0} and the associated Control Project {1}";

        /// <summary>
        /// Represents the ReadLength
        /// </summary>
        public const string ReadLength = "ReadLength";

        /// <summary>
        /// Represents the WriteLength
        /// </summary>
        public const string WriteLength = "WriteLength";

        /// <summary>
        /// Defines the Comma Separated Values file extension.
        /// </summary>
        public const string CsvExtension = ".csv";
    }
}
