/*
 * Collects the user-facing texts for folders, backup, restore, password handling, settings and
 * report captions. Several carry string.Format slots ({0}, {1}, {2}) that callers must fill in
 * matching order, several embed \n to break a message over lines, and a number of report captions
 * share identical text under different names, so editing one caption leaves its twins unchanged.
 */
using System.Diagnostics.CodeAnalysis;

namespace JaldeMex.ProcessExpert.Systems
{
    /// <summary>
    /// Messages used by Peer Systems sub-project
    /// </summary>
    public static class Messages
    {
        public const string ErrorFolderWithContents = "Cannot delete a folder with contents.";

        /// <summary>
        /// One slot, {0}, takes the name of the system being removed from the explorer.
        /// </summary>
        public const string RemoveCorruptedSystem = "The system {0} is removed from system explorer, because seems to be corrupted";

        // Backup
        public const string Backup = "Back up";

        /// <summary>
        /// Backup is the short verb and BackupSystemAction the full action title; Restore and
        /// RestoreSystemAction below follow the same pairing.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "OK")]
        public const string BackupSystemAction = "Back up System";

        /// <summary>
        /// Captions for backup steps; the packaging caption has a more detailed per-file variant
        /// right after it.
        /// </summary>
        public const string BackupSystemXRef = "Resolving external references";

        public const string BackupSystemDeflating = "Packaging system";

        /// <summary>
        /// Arguments are taken out of order: {0} is the percentage right-aligned to width 3, {1}
        /// the current file and {2} the file count, so Format(text, 7, 2, 10) gives "Packaging file
        /// 2/10 -   7%".
        /// </summary>
        public const string BackupSystemDeflatingProgress = "Packaging file {1}/{2} - {0,3}%";

        /// <summary>
        /// {0} takes the locked object's name; the \n puts the retry advice on a second line
        /// wherever line breaks are honoured.
        /// </summary>
        public const string BackupSystemAccessError = "The object {0} is currently locked. \n Please try again later.";

        /// <summary>
        /// No slots; three sentences, each after the first starting on a new line via \n, and only
        /// the first sentence differs from the tab-related messages that follow.
        /// </summary>
        public const string MultipleClientsConnectedError = "Other clients are connected to the system server. \nPlease close all other clients and try again. \nAlso see notification panel for any other operation is in progress and try after completion.";

        public const string OtherTabsOpenError = "Tabs other than Systems Explorer are open. \nPlease close all other tabs and try again. \nAlso see notification panel for any other operation is in progress and try after completion.";

        /// <summary>
        /// {0} takes the system name; the next message is the same except that it points to other
        /// clients instead of the current one.
        /// </summary>
        public const string SystemTabsOpenError = "Tabs of this system {0} are open in current client. \nPlease close them and try again. \nAlso see notification panel for any other operation is in progress and try after completion.";

        public const string SystemTabsOpenInOtherSessionError = "Tabs of this system {0} are open in other clients. \nPlease close them and try again. \nAlso see notification panel for any other operation is in progress and try after completion.";

        /// <summary>
        /// {0} opens the sentence, so the name becomes its subject, e.g. "Plant1 backup is
        /// created".
        /// </summary>
        public const string BackupSystemConfirmation = "{0} backup is created";

        /// <summary>
        /// BackupSystemAborted and RestoreSystemAborted hold identical text, so the shown message
        /// does not tell which operation was stopped.
        /// </summary>
        public const string BackupSystemAborted = "The ongoing operation is aborted by the user";

        // Restore
        public const string Restore = "Restore";

        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "OK")]
        public const string RestoreSystemAction = "Restore System";

        public const string RestoreSystemAborted = "The ongoing operation is aborted by the user";
        /// <summary>
        /// Captions for two security options, each shown with the Enabled or Disabled text that
        /// follows.
        /// </summary>
        public const string OptionalSecurityService = "Controller Access Password at Creation";
        public const string ControlApplicationProtection = "System Access Password";
        public const string Enabled = "Enabled";
        public const string Disabled = "Disabled";

        // System Settings
        public const string SystemSettings = "System settings";

        /// <summary>
        /// Three separate save captions: document viewers only, the system settings, and the
        /// generated files path alone.
        /// </summary>
        public const string SaveSystemDocumentSettings = "Save Document Viewer Settings";
        public const string SaveSystemSettings = "Save System Settings";

        public const string SaveFilesPathSettings = "Save Generated Files Path Settings";

        public const string CreatedDefaultSetting = "Created default system setting";

        // ManageSystemOfflinePasswordHandler
        public const string SetSystemOfflineSecurity = "Control application password set for '{0}'";

        /// <summary>
        /// {0} is wrapped in single quotes, so the name appears quoted, e.g. Verify Control
        /// Application password for 'Plant1'.
        /// </summary>
        public const string VerifyControlApplication = "Verify Control Application password for '{0}'";

        public const string ClearedSystemSecurity = "Clear System offline security for '{0}'";

        /// <summary>
        /// Variant of OtherTabsOpenError that names the Global Template Explorer; it has no format
        /// slots.
        /// </summary>
        public const string OtherTabsOpenErrorForGlobalTemplates = "Tabs other than Global Template Explorer are open.\nPlease close all other tabs and try again. \nAlso see notification panel for any other operation is in progress and try after completion.";

        // Report
        public const string Folders = "Folders";
        /// <summary>
        /// FolderLocation, InstanceLocation and Location all hold "Location", and ClusterName and
        /// Cluster both hold "Cluster", so these captions are told apart only by which name the
        /// code uses, not by their text.
        /// </summary>
        public const string FolderLocation = "Location";
        public const string FolderIdentifier = "Folder Identifier";
        public const string Alias = "Alias";
        public const string Description = "Description";
        public const string Area = "Area";
        public const string Instances = "Instances";
        public const string InstanceLocation = "Location";
        public const string InstanceName = "Instance Name";
        public const string InstanceIdentifier = "Instance Identifier";
        public const string TemplateIdentifier = "Template Identifier";
        public const string TemplateVersion = "Template Version";
        public const string InterfaceLinks = "Interface Links";
        public const string SourceInstanceIdentifier = "Source Instance Identifier";
        public const string SourceInterfaceIdentifier = "Source Interface Identifier";
        public const string DestinationInstanceIdentifier = "Destination Instance Identifier";
        public const string DestinationInterfaceIdentifier = "Destination Interface Identifier";
        public const string Workspaces = "Workspaces";
        public const string Location = "Location";
        public const string WorkSpaceIdentifier = "WorkSpace Identifier";
        /// <summary>
        /// The parentheses and comma are literal caption text, not format slots.
        /// </summary>
        public const string PositionXY = "Position(X,Y)";
        /// <summary>
        /// The caption reads Hide Disabled and the next one Hide Unbound; the value, not the member
        /// name, is what gets printed.
        /// </summary>
        public const string IsDisabledFiltered = "Hide Disabled";
        public const string IsUnlinkedFiltered = "Hide Unbound";
        public const string Parameters = "Parameters";
        public const string ModifiedParameters = "Modified Parameters";
        /// <summary>
        /// These four end in '=' so a value is appended straight after with no space, e.g. "Name="
        /// + "Speed" gives Name=Speed.
        /// </summary>
        public const string ParameterName = "Name=";
        public const string ParameterCategory = "Category=";
        public const string ParameterDescription = "Description=";
        public const string ParameterValue = "Value=";
        public const string GlobalTemplates = "Global Templates";
        public const string Identifier = "Identifier";
        public const string EthernetNetworkIdentifier = "Ethernet Network Identifier";
        public const string PhysicalInterfaceLink = "Physical Interface Link";
        public const string DestinationInstance = "Destination Instance";
        public const string Interface = "Interface";
        public const string Type = "Type";
        public const string Version = "Version";
        public const string State = "State";
        public const string TemplatesUsed = "Template used in System";
        public const string ChangeHistory = "Change History";
        public const string Action = "Action";
        public const string Author = "Author";
        public const string Date = "Date";
        public const string ControlProject = "Control Project";
        public const string SupervisionProject = "Supervision Project";
        public const string Properties = "Properties";
        public const string ControllerFamily = "Controller Family";
        public const string Settings = "Settings";
        public const string ContainerNamingRules = "Container Naming Rules";
        public const string ExpressionDescription = "Expression Description";
        /// <summary>
        /// Assignment and Assignments both hold "Assignments", so either name prints the plural.
        /// </summary>
        public const string Assignment = "Assignments";
        public const string AutoAssignment = "Auto Assignment";
        public const string AutoGeneration = "Auto Generation";
        public const string ProjectAnalysis = "Project Analysis";
        public const string Assignments = "Assignments";
        public const string Container = "Container";
        public const string Instance = "Instance";
        public const string InstanceTemplate = "Instance Template";
        public const string Facet = "Facet";
        public const string Generation = "Generation";
        public const string ControlExecutable = "Control Executable";
        public const string ServiceMapping = "Service Mappings";
        public const string Service = "Service";
        public const string Engine = "Engine";
        public const string CommunicationMapping = "Communication Mappings";
        public const string CommunicationInstance = "Communication Instance";
        public const string ClientServer = "Client/Server";
        public const string Direction = "Direction";
        public const string Size = "Size";
        public const string VariableMappingEditor = "Variable Mappings Editor";
        public const string Position = "Position";
        public const string HardwareMapping = "Hardware Mappings";
        public const string HardwareInstance = "Hardware Instance";
        public const string HardwareMappingInterface = "Hardware  Mapping Interface";
        public const string ApplicationInstance = "Application Instance";
        public const string ApplicationFacet = "Application Facet";
        public const string Genies = "Genies";
        public const string Cluster = "Cluster";
        public const string TagContainerProperties = "Tag Container Properties";
        public const string GeneratedOn = "Generated On";
        public const string ScanTime = "Scan Time";
        public const string Protocol = "Protocol";
        public const string DirectTCPIPAddressingMode = "Direct TCP/IP Addressing Mode";
        public const string SupportsOptimizedModbusFrames = "Supports Optimized Modbus Frames";
        public const string IODevices = "IODevices";
        public const string AssociatedControlProject = "Associated Control Project";
        public const string TagContainerAssignments = "Tag Container Assignments";

        public const string ClusterName = "Cluster";
        public const string Clients = "Clients";
        public const string AlarmServer = "Alarm Servers";
        public const string Port = "Port";
        public const string LegacyPort = "Legacy Port";
        public const string DatabasePort = "Database Port";
        public const string Mode = "Mode";
        public const string ExtendedMemory = "Extended Memory";
        public const string ReportServer = "Report Servers";
        public const string TrendServer = "Trend Servers";
        public const string IOServer = "IOServer";
        public const string Communications = "Communications";
        public const string Address = "Address";
        public const string Boards = "Boards";
        public const string Ports = "Ports";
        public const string PortNumber = "Port Number";
        public const string SpecialOpt = "Special Opt";
        public const string IODevice = "IODevice";
        public const string StartupMode = "Startup Mode";
        public const string Priority = "Priority";
        public const string Memory = "Memory";
        public const string TagContainers = "Tag Containers";
        public const string SupervisionExecutable = "Supervision Executable";
        public const string TopologicalEntity = "Topological Entity";
        public const string DataServer = "Data Server";
        public const string ModbusUnitID = "Modbus Unit ID";
        public const string IPAddress = "IP Address";
        public const string SubnetMask = "Subnet Mask";
        public const string SystemProtection = "Password Protection";
        public const string SafetySystemProtection = "Safety Password Protection";
        public const string ControllerProperties = "Controller Properties";
        public const string STBIslandProperties = "STB Island Properties";
        public const string StationNodeProperties = "Station Node Properties";
        public const string PRMProperties = "PRM Device Properties";
        public const string EthernetNetworkProperties = "Ethernet Network Properties";
        public const string PhysicalConnections = "Physical Connections";
        public const string DeviceIOProperties = "DeviceIO Properties";
        public const string ComputerName = "Computer Name";
        public const string Controller = "Controller";
        public const string STBIsland = "STB Islands";
        public const string Template = "Template";
        public const string StationNode = "Station Nodes";
        public const string StationNodeServices = "Station Node Services";
        public const string StationNodeName = "Station Node Name";
        public const string PRM = "PRM Devices";
        public const string EthernetNetwork = "Ethernet Networks";
        public const string DeviceIO = "DeviceIOs";
        /// <summary>
        /// {0} takes the name of the item whose password clearing failed.
        /// </summary>
        public const string ClearSecurityFailed = "Clear password failed for {0}";
    }
}
