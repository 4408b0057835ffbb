namespace JaldeMex.ProcessExpert.Topology
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Defines Resource class to define all resource data
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "To reduce the conflicts between namespace and type Resource.")]
    public static class Resource
    {
        /// <summary>
        /// Constant String Variable "Not Assigned"
        /// </summary>
        public const string NotAssigned = "Not Assigned";

        /// <summary>
        /// Constant String Variable InvalidAddress
        /// </summary>
        public const string InvalidAddress = "Invalid IP Address";

        /// <summary>
        /// Constant String Variable CannotRemoveAddress
        /// </summary>
        public const string CannotRemoveAddress = "IP Address cannot be removed when a physical connection to Ethernet network exists";

        /// <summary>
        /// Constant String Variable NotValidAddress
        /// </summary>
        public const string NotValidAddress = "'{0}' is not a valid IP Address";

        /// <summary>
        /// Constant String Variable PropertyUpdated
        /// </summary>
        public const string PropertyUpdated = "'{0}\\{1}' is updated with value '{2}'";

        /// <summary>
        /// Constant String Variable CannotCheckPhysicalConnection
        /// </summary>
        public const string CannotCheckPhysicalConnection = "'{0}' is not connected to Ethernet network '{1}' - IP Address is not unique";

        /// <summary>
        /// Constant String Variable TemplateNameEmpty
        /// </summary>
        public const string TemplateNameEmpty = "Empty Template Name";

        /// <summary>
        /// Constant String Variable TemplateInvalidName
        /// </summary>
        public const string TemplateInvalidName = "Invalid Template Name";

        /// <summary>
        /// Constant String Variable TemplateNameExists
        /// </summary>
        public const string TemplateNameExists = "Template does not exist";

        /// <summary>
        /// Constant String Variable TemplateNotDeviceType
        /// </summary>
        public const string TemplateNotDeviceType = "Only device template is allowed";

        /// <summary>
        /// Constant String Variable NotValidSubnetMask
        /// </summary>
        public const string NotValidSubnetMask = "'{0}' is not a valid subnet mask";

        /// <summary>
        /// Constant String Variable NotValidTcpPortNumber
        /// </summary>
        public const string NotValidTcpPortNumber = "Port value must be between 49152 and 65535";

        /// <summary>
        /// Constant String Variable NotUniqueAddress
        /// </summary>
        public const string NotUniqueAddress = "'{0}' is already used on Ethernet network '{1}'";

        /// <summary>
        /// Constant String Variable DeleteMessage
        /// </summary>
        public const string DeleteMessage = "Are you sure you want to delete {0}?";

        /// <summary>
        /// Constant String Variable CannotCreateFolder
        /// </summary>
        public const string CannotCreateFolder = "Not able to create folder.";

        /// <summary>
        /// Constant String Variable CreateFolder
        /// </summary>
        public const string CreateFolder = "Create Folder";

        /// <summary>
        /// Constant String Variable CreateEthernetNetwork
        /// </summary>
        public const string CreateEthernetNetwork = "Create Ethernet Network";

        /// <summary>
        /// Constant String Variable CreateModbusTcpDeviceIo
        /// </summary>
        public const string CreateModbusTcpDeviceIo = "Create Modbus TCP Device-IO";

        /// <summary>
        /// Constant String Variable CreateEthernetIpDeviceIo
        /// </summary>
        public const string CreateEthernetIpDeviceIo = "Create Ethernet IP Device-IO";

        /// <summary>
        /// Constant String Variable NothingToUpdate
        /// </summary>
        public const string NothingToUpdate = "The value is unchanged. Nothing to update.";

        /// <summary>
        /// Constant String Variable CannotDeleteLockedFolder
        /// </summary>
        public const string CannotDeleteLockedFolder = "Unable to delete {0} - it is locked.";

        /// <summary>
        /// Constant String Variable MissingTarget
        /// </summary>
        public const string MissingTarget = "Target object is expected";

        /// <summary>
        /// Constant String Variable NullUpdateArgument
        /// </summary>
        public const string NullUpdateArgument = "Update argument is null.";

        /// <summary>
        /// Constant String Variable CannotUpdateIdentifier
        /// </summary>
        public const string CannotUpdateIdentifier = "Unable to update because name is not unique.";

        /// <summary>
        ///  Constant String Variable IdentifierViolationMessage
        /// </summary>
        public const string IdentifierViolationMessage = "The identifier\n- Must start with a letter.\n- Cannot contain any special character other than underscore ( _ ).\n- Length cannot exceed 32 characters.";

        /// <summary>
        /// Constant String Variable DeviceNameInvalidMessage
        /// </summary>
        public const string DeviceNameInvalidMessage = "The device name\n- Cannot contain space or any special character other than underscore (_).\n- Length cannot exceed 16 characters.";

        /// <summary>
        /// Constant String Variable DTMDeviceNameInvalidMessage
        /// </summary>
        public const string DTMDeviceNameInvalidMessage = "'{0}'\n- Cannot contain space or any special character other than underscore (_).\n- Length cannot exceed 16 characters.";

        /// <summary>
        /// Constant String Variable NameValidationError
        /// </summary>
        public const string NameValidationError = "Value cannot be empty. Please enter a valid name.";

        /// <summary>
        /// Constant String Variable PhysicalLinkingNotPossible
        /// </summary>
        public const string PhysicalLinkingNotPossible = "Physical connection is not possible because of one of the following reasons:\n- No communication module exists.\n- Communication module has no valid IP address.\n- No ethernet network exists.";

        /// <summary>
        /// Constant String Variable CannotCreateOfsService
        /// </summary>
        public const string CannotCreateOfsService = "Unable to create OFS because only 1 instance per station node is allowed.";

        /// <summary>
        /// Constant String Variable CreateStationNodeCanceled
        /// </summary>
        public const string CreateStationNodeCanceled = "Create Station Node cancelled";

        /// <summary>
        /// Constant String Variable CreateOfsCanceled
        /// </summary>
        public const string CreateOfsCanceled = "Create OFS Service cancelled";

        /// <summary>
        /// Constant String Variable CreateNicCanceled
        /// </summary>
        public const string CreateNicCanceled = "Create NIC cancelled";

        /// <summary>
        /// Constant String Variable UserCancelMessage
        /// </summary>
        public const string UserCancelMessage = "Save Configuration cancelled";

        /// <summary>
        /// Constant String Variable ActionSave
        /// </summary>
        public const string ActionSave = "Save";

        /// <summary>
        /// Constant String Variable ActionDeploy
        /// </summary>
        public const string ActionDeploy = "Deploy Built Project";
         
        /// <summary>
        /// Constant String Variable ActionReDeploy
        /// </summary>
        public const string ActionReDeploy = "Re-Deploy Last Project";

        /// <summary>
        /// Constant String Variable ExportingTopology
        /// </summary>
        public const string ExportingTopology = "Obtaining topology data to export";

        /// <summary>
        /// Constant String Variable ImportingTopology
        /// </summary>
        public const string ImportingTopology = "Obtaining topology data to import";

        /// <summary>
        /// Constant String Variable Topology
        /// </summary>
        public const string Topology = "Topology";

        /// <summary>
        /// Constant String Variable Devices
        /// </summary>
        public const string Devices = "devices";

        /// <summary>
        /// Constant String Variable ActionFetchStatus
        /// </summary>
        public const string ActionFetchStatus = "Obtaining status of engine [{0}] ";

        /// <summary>
        /// Constant String Variable Configure
        /// </summary>
        public const string Configure = "Configure";

        /// <summary>
        /// Constant String Variable CountMismatch
        /// </summary>
        public const string CountMismatch = "Unable to open Topology Explorer. \nExisting count of application instances exceeds the limit allowed by the license.\nPlease see details in the About dialog box.";

        /// <summary>
        /// Constant String Variable PhysicalConnection
        /// </summary>
        public const string PhysicalConnection = "Physical Connection";

        /// <summary>
        /// Constant String Variable TopologicalEntityRemark
        /// </summary>
        public const string TopologicalEntityRemark = "topological entities";

        /// <summary>
        /// Constant String Variable FolderRemark
        /// </summary>
        public const string FolderRemark = "folder(s)";

        /// <summary>
        /// Constant String Variable FolderParameterRemark
        /// </summary>
        public const string FolderParameterRemark = "folder parameter(s)";

        /// <summary>
        /// Constant String Variable UpdateFolderPropertiesRemark
        /// </summary>
        public const string UpdateFolderPropertiesRemark = "updating folder properties";

        /// <summary>
        /// Constant String Variable PhysicalConnectionRemark
        /// </summary>
        public const string PhysicalConnectionRemark = "physical connection(s)";

        /// <summary>
        /// Constant String Variable EngineNotReachable
        /// </summary>
        public const string EngineNotReachable = "Not Reachable";

        /// <summary>
        /// Constant String Variable ServiceHandlerRemark
        /// </summary>
        public const string ServiceHandlerRemark = "service handler";

        /// <summary>
        /// Constant String Variable NetworkInterfaceCardRemark
        /// </summary>
        public const string NetworkInterfaceCardRemark = "Network interface card";

        /// <summary>
        /// Constant String Variable ConflictTemplatesMessage
        /// </summary>
        public const string ConflictTemplatesMessage = "Checking conflicting templates";

        /// <summary>
        /// Constant String Variable RefineOnlineLockMessage
        /// </summary>
        public const string RefineOnlineLockMessage = "Refining Online";

        /// <summary>
        /// Constant String Variable EngineStopped
        /// </summary>
        public const string EngineStopped = "Engine [{0}] is stopped";

        /// <summary>
        /// Constant String Variable ConnectedToEngine
        /// </summary>
        public const string ConnectedToEngine = "Connected to engine [{0}]";

        /// <summary>
        /// Constant String Variable DisconnectedFromEngine
        /// </summary>
        public const string DisconnectedFromEngine = "Disconnected from engine [{0}]";

        /// <summary>
        /// Constant String Variable BackupFileCreated
        /// </summary>
        public const string BackupFileCreated = "DTX file '{0}' for Control Project '{1}' and Executable '{2}' created";
        
        /// <summary>
        /// Constant String Variable BuildAndDeployChanges
        /// </summary>
        public const string BuildAndDeployChanges = "Build and Deploy Changes";

        /// <summary>
        /// Constant String Variable ImportSectionsFromLogicalProject
        /// </summary>
        public const string ImportSectionsFromLogicalProject = "Import Sections From Logical Project";

        /// <summary>
        /// Constant String Variable AnalyzeFailed
        /// </summary>
        public const string AnalyzeFailed = "Analysis of control project changes is unsuccessful.";
        
        /// <summary>
        /// Constant String Variable RefineOnline
        /// </summary>
        public const string RefineOnline = "Open Refine Online Editor";

        /// <summary>
        /// Constant String Variable ActionRefineOnline
        /// </summary>
        public const string ActionRefineOnline = "RefineOnline";

        /// <summary>
        /// Constant String Variable PerformRefineOnline
        /// </summary>
        public const string PerformRefineOnline = "Refine Online";

        /// <summary>
        /// Constant String Variable RefineOnlineEditor
        /// </summary>
        public const string RefineOnlineEditor = "Close Refine Online Editor";

        /// <summary>
        /// Constant String Variable EngineStopRequired
        /// </summary>
        public const string EngineStopRequired = "Checking if engine [{0}] needs to be stopped";

        /// <summary>
        /// Constant String Variable DeployedChanges
        /// </summary>
        public const string DeployedChanges = "Deployed changes to engine [{0}]";

        /// <summary>
        /// Constant String Variable BuildAndDeployedChanges
        /// </summary>
        public const string BuildAndDeployedChanges = "Built and Deployed changes to engine [{0}]";

        /// <summary>
        /// Constant String Variable EngineStarted
        /// </summary>
        public const string EngineStarted = "Engine [{0}] is started";

        /// <summary>
        /// Constant String Variable BuildAndSavedChanges
        /// </summary>
        public const string BuildAndSavedChanges = "Built and saved the changes";

        /// <summary>
        /// Constant String Variable DeployChangesSaved
        /// </summary>
        public const string DeployChangesSaved = "Deployed changes are saved";

        /// <summary>
        /// Constant String Variable SavingSignature
        /// </summary>
        public const string SavingSignature = "Obtaining and saving engine signature";

        /// <summary>
        /// Constant String Variable HoldLastValue
        /// </summary>
        public const string HoldLastValue = "Last value";

        /// <summary>
        /// Constant String Variable Timeout
        /// </summary>
        public const string Timeout = "Timeout";

        /// <summary>
        /// Constant String Variable ScanRate
        /// </summary>
        public const string ScanRate = "Scan rate (ms)";

        /// <summary>
        /// Constant String Variable ActionDeployChanges
        /// </summary>
        public const string ActionDeployChanges = "Deploy Changes / Undo Online Changes";

        /// <summary>
        /// Constant String Variable ActionObtainingChangesForDeploy
        /// </summary>
        public const string ActionObtainingChangesForDeploy = "Obtaining Candidates for Deploy Changes / Undo Online Changes";

        /// <summary>
        /// Constant String Variable Bus
        /// </summary>
        public const string Bus = "Bus";

        /// <summary>
        /// Constant String Variable Rack
        /// </summary>
        public const string Rack = "Rack";

        /// <summary>
        /// Constant String Variable Module
        /// </summary>
        public const string Module = "Module";

        /// <summary>
        /// Constant String Variable Drop
        /// </summary>
        public const string Drop = "Drop";

        /// <summary>
        /// Constant String Variable IpAddress
        /// </summary>
        public const string IpAddress = "IP Address";

        /// <summary>
        /// Constant String Variable Engine
        /// </summary>
        public const string Engine = "Engine";

        /// <summary>
        /// Constant String Variable Start
        /// </summary>
        public const string Start = "Start";

        /// <summary>
        /// Constant String Variable Stop
        /// </summary>
        public const string Stop = "Stop";

        /// <summary>
        /// Constant String Variable Backup
        /// </summary>
        public const string Backup = "Back Up Data";

        /// <summary>
        /// Constant String Variable ActionBackup
        /// </summary>
        public const string ActionBackup = "BackupData";

        /// <summary>
        /// Constant String Variable EngineStatusMessage
        /// </summary>
        public const string EngineStatusMessage = "Engine [{0}] is in [{1}] state";

        /// <summary>
        /// Constant String Variable EngineConnectMessage
        /// </summary>
        public const string EngineConnectMessage = "Connecting to engine [{0}]";

        /// <summary>
        /// Constant String Variable DeployCompletedMessage
        /// </summary>
        public const string DeployCompletedMessage = "Deployed {0} to {1} [{2}]";

        /// <summary>
        /// Constant String Variable ActionUpdateControlProject
        /// </summary>
        public const string ActionUpdateControlProject = "Update Project";

        /// <summary>
        /// Constant String Variable UpdateControlProject
        /// </summary>
        public const string UpdateControlProject = "UpdateControlProject";

        /// <summary>
        /// Constant String Variable ActionObtainingCandidatesUpdateControlProject
        /// </summary>
        public const string ActionObtainingCandidatesUpdateControlProject = "Obtaining Candidates for Update Control Project";

        /// <summary>
        /// Constant String Variable ObtainEngineStatus
        /// </summary>
        public const string ObtainEngineStatus = "Obtain Engine Status";

        /// <summary>
        /// Constant String Variable ActionEngineStatus
        /// </summary>
        public const string ActionEngineStatus = "Engine Status";

        /// <summary>
        /// Constant String Variable EngineAlreadyReserved
        /// </summary>
        public const string EngineAlreadyReserved = "Unable to reserve {0}. Verify if engine is:\n-reserved by another user \n-switched off or not reachable.";

        /// <summary>
        /// Constant String Variable NoProjectModificationDetected
        /// </summary>
        public const string NoProjectModificationDetected = "No changes detected to build and deploy";

        /// <summary>
        /// Constant String Variable EquipmentAdded
        /// </summary>
        public const string EquipmentAdded = "{0}({1}) is added";

        /// <summary>
        /// Constant String Variable EquipmentDeleted
        /// </summary>
        public const string EquipmentDeleted = "{0}({1}) is deleted";
        
        /// <summary>
        /// Constant String Variable SyncEngine
        /// </summary>
        public const string SyncEngine = "Sync (Primary->Standby)";

        /// <summary>
        /// Constant String Variable ActionSync
        /// </summary>
        public const string ActionSync = "Synchronization";

        /// <summary>
        /// Constant String Variable ServiceHandler
        /// </summary>
        public const string ServiceHandler = "Service Handler";

        /// <summary>
        /// Constant String Variable EthernetNetwork
        /// </summary>
        public const string EthernetNetwork = "Ethernet Network";

        /// <summary>
        /// Constant String Variable ModbusDevice
        /// </summary>
        public const string ModbusDevice = "Modbus TCP Device-IO";

        /// <summary>
        /// Constant String Variable ActionErroMessage
        /// </summary>
        public const string ActionErroMessage = "Allowed action are Create and Update";

        /// <summary>
        /// Constant String Variable CsvCorruptedData
        /// </summary>
        public const string CsvCorruptedData = "Csv file '{0}' is corrupted";

        /// <summary>
        /// Constant String Variable EthernetnetworkNotValid
        /// </summary>
        public const string EthernetnetworkNotValid = "Ethernet network with identifier '{0}' is not created - '{1}'";

        /// <summary>
        /// Constant String Variable CsvHeaderColumnCountMismatch
        /// </summary>
        public const string CsvHeaderColumnCountMismatch = "Header row column count is '{0}' in the selected file but expected column count is '{1}'.";

        /// <summary>
        /// Constant String Variable CsvHeaderColumnNameMismatch
        /// </summary>
        public const string CsvHeaderColumnNameMismatch = "Header row column names are not correct." +
                                                          "Header row column names must be in the following order \n" +
                                                          " 'Action',\n" +
                                                          "'DeviceName', \n" +
                                                          "'Description', \n" +
                                                          "'Template', \n" +
                                                          "'IPAddress', \n" +
                                                          "'SubnetMask', \n" +
                                                          "'ID', \n" +
                                                          "'EthernetNetwork', \n" +
                                                          "'Privilege', \n" +
                                                          "'IOSType', \n" +
                                                          "'EnableDHCP', \n" +
                                                          "'IdentifyByDeviceName', \n" +
                                                          "'MACAddress', \n" +
                                                          "'DTMDeviceName'.";

        /// <summary>
        /// Constant String Variable CsvEmptyFile
        /// </summary>
        public const string CsvEmptyFile = "Selected file is empty";

        /// <summary>
        /// Constant String Variable CsvFileNoData
        /// </summary>
        public const string CsvFileNoData = "Selected file contains no device data";

        /// <summary>
        /// Constant String Variable EthernetIpDevice
        /// </summary>
        public const string EthernetIpDevice = "Ethernet IP Device-IO";

        /// <summary>
        /// Constant String Variable OfsService
        /// </summary>
        public const string OfsService = "OFS Service";
        
        /// <summary>
        /// Constant String Variable MapCommunication
        /// </summary>
        public const string MapCommunication = "Map Communication";

        /// <summary>
        /// Constant String Variable DeployChange
        /// </summary>
        public const string DeployChange = "Deploy Changes";

        /// <summary>
        /// Constant String Variable ActionDeployChange
        /// </summary>
        public const string ActionDeployChange = "DeployChanges";

        /// <summary>
        /// Constant String Variable StationNodeEntityType
        /// </summary>
        public const string StationNodeEntityType = "Station Node";

        /// <summary>
        /// Constant String Variable TopologyEntityType
        /// </summary>
        public const string TopologyEntityType = "Topology entity";

        /// <summary>
        /// Constant String Variable ConfigMismatchBitMessage
        /// </summary>
        public const string ConfigMismatchBitMessage = "Configuration mismatch bit is set on engine [{0}] to avoid standby engine [{1}] going to offline state";

        /// <summary>
        /// Constant String Variable ConfigMismatchBitReset
        /// </summary>
        public const string ConfigMismatchBitReset = "Configuration mismatch bit is reset on engine [{0}]";

        /// <summary>
        /// Constant String Variable DeviceEntityType
        /// </summary>
        public const string DeviceEntityType = "Device";

        /// <summary>
        /// Constant String Variable IoServerAlreadyMapped
        /// </summary>
        public const string IoServerAlreadyMapped = "Unable to create channel because {0} is already mapped";

        /// <summary>
        /// Constant String Variable SubnetMask
        /// </summary>
        public const string SubnetMask = "Subnet Mask";

        /// <summary>
        /// Constant String Variable ActionSkip
        /// </summary>
        public const string ActionSkip = "Skip";

        /// <summary> 
        /// Constant String Variable UpdateCatalogInformation
        /// </summary>
        public const string UpdateCatalogInformation = "Updating the export file with catalog information...";

        /// <summary>
        /// Constant String Variable for saving the export/import file..
        /// </summary>
        public const string SaveFile = "Saving the export file...";

        /// <summary>
        /// Constant String Variable for updating the current version in the export file...
        /// </summary>
        public const string UpdateVersion = "Updating the current version in the export file...";

        /// <summary>
        /// Constant String Variable For Skipp the Equpment while imports
        /// </summary>
        public const string EquipmentSkipped = "{0}({1}) is skipped";

        /// <summary>
        /// Constant String Variable EthernetSocketMigrationMsg
        /// </summary>
        public const string EthernetSocketMigrationMsg = "Updated subnet mask of ethernet socket {0}";

        /// <summary>
        /// Constant String Variable ServerResourceMigrationMsg
        /// </summary>
        public const string ServerResourceMigrationMsg = "Updated server resource of {0}";

        /// <summary>
        /// Constant String Variable SaveXvmFile
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "To make it understandable, as per the unity nameing")]
        public const string SaveXvmFile = "Saved XVM File";

        /// <summary>
        /// Constant String Variable StartTopologyImport
        /// </summary>
        public const string StartTopologyImport = "Starting topology import...";

        /// <summary>
        /// Constant String Variable StartDevicesImport
        /// </summary>
        public const string StartDevicesImport = "Starting device import...";
        
        /// <summary>
        /// Constant String Variable StartTopologyExport
        /// </summary>
        public const string StartTopologyExport = "Starting topology export...";

        /// <summary>
        /// Constant String Variable StartDevicesExport
        /// </summary>
        public const string StartDevicesExport = "Starting devices export...";

        /// <summary>
        /// Constant String Variable RestoreEngineData
        /// </summary>
        public const string RestoreEngineData = "Deploy Data";

        /// <summary>
        /// Constant String Variable ActionChangeSecretPhrase
        /// </summary>
        public const string ActionChangeSecretPhrase = "Change Password";

        /// <summary>
        /// Constant String Variable SecuritySecretPhrase
        /// </summary>
        public const string SecuritySecretPhrase = "Security Password";

        /// <summary>
        /// Constant String Variable RetrySecretPhraseNotSuccessful
        /// </summary>
        public const string RetrySecretPhraseNotSuccessful = "You have reached the allowed number of password verification retries. The dialog box will be closed. Verify your password and try again.";

        /// <summary>
        /// Constant String Variable DeployIncompatibleCpuMessage
        /// </summary>
        public const string DeployIncompatibleCpuMessage = "The CPU that is configured in the topology of the system ({0}) and the CPU of the controller ({1}) are different. Verify that they are compatible before proceeding.\nAre you sure you want to continue?";

        /// <summary>
        /// Constant String Variable DeploymentWasCancelledByUser
        /// </summary>
        public const string DeploymentWasCancelledByUser = "Deployment was canceled by the user.";

        /// <summary>
        /// Constant String Variable FileUpdateFailureMessage
        /// </summary>
        public const string FileUpdateFailureMessage = "Password is not set to the default control project";

        /// <summary>
        ///  Constant String Variable for topology explorer id
        /// </summary>
        public const string TopologyID = "TopologyExplorer";

        /// <summary>
        /// Constant String Variable for Mac Address validation error
        /// </summary>
        public const string NotValidMacAddress = "'MACAddress' is not valid, please enter the value in format xx-xx-xx-xx-xx-xx";

        /// <summary>
        ///  Constant String Variable for DHCP validation error
        /// </summary>
        public const string NotValidDHCP = "'EnabledDHCP' is not valid, please enter the value True or False";

        /// <summary>
        /// Constant String Variable for DeviceName validation error
        /// </summary>
        public const string NotValidIdentifyByDeviceName = "'IdentifyByDeviceName' is not valid, please enter the value True or False";

        /// <summary>
        /// Constant String Variable for IOSType validation error
        /// </summary>
        public const string NotValidIOSType = "'IOSType' is not valid, please enter the value TesysTEFast or TesysTE";

        /// <summary>
        /// Constant String Variable for UnitID validation error
        /// </summary>
        public const string NotValidUnitID = "'ID' is not valid, please enter the value between '{1}' - '{2}'";

        /// <summary>
        /// Constant String Variable for empty space validation error
        /// </summary>
        public const string EmptySpaceNotAllowed = "'{0}' is not a valid MAC Address, Please remove the empty space(s)";

        /// <summary>
        /// Constant String Variable for Identifier validation error
        /// </summary>
        public const string IdentifierError = "Identifier should be less then 16 character";

        /// <summary>
        /// Constant String Variable TcpListeningPort
        /// </summary>
        public const string TcpListeningPort = "TcpListeningPort";

        /// <summary>
        /// Constant String Variable ComputerName
        /// </summary>
        public const string ComputerName = "ComputerName";

        /// <summary>
        ///  Constant String Variable for mandatory fields error
        /// </summary>
        public const string MandatoryFieldsError = "Device name, template name, IP Address and ethernet network are mandatory field";

        /// <summary>
        ///  Constant String Variable for safe calculation not done
        /// </summary>
        public const string SkippedSafeSignatureCalculation = "Safety signature is not calculated";
    }
}
