using System;
using System.ComponentModel;
using System.Linq;
using JaldeMex.ProcessExpert.Branding;

namespace JaldeMex.ProcessExpert.CommonResources
{
    /// <summary>
    /// Provides a collection of strings identified by their names.
    /// </summary>
    public static class Constants
    {
        #region Constants

        #region General

        /// <summary>
        /// The title creation string for editor and browser         
        /// </summary>
        public const string DialogTitleWithParticipantName = "{0}: {1} {2}";
        /// <summary>
        /// Indent step as a double, so it can be used directly in WPF layout values. Each nesting
        /// level adds one step, so three levels give an indent of 30.
        /// </summary>
        public const double HierarchyIndent = 10;

        #endregion

        /// <summary>
        /// Participant name display format
        /// </summary>
        public const string ParticipantNameDisplayFormat = "({0})";

        /// <summary>
        /// Hot fix reg Path
        /// </summary>
        public static readonly string HotFixKey = "HKEY_LOCAL_MACHINE\\SOFTWARE\\JaldeMex\\" + BrandingResourceMapper.ProductNameForRegistry + "\\" + PesVersion;
        /// <summary>
        /// Registry subkey path with no hive prefix, for use with an already opened base key such
        /// as LocalMachine. HotFixKey above spells the same location with the HKEY_LOCAL_MACHINE
        /// hive in front, so the two must change together. With PesVersion "04.70" this resolves to
        /// SOFTWARE\JaldeMex\&lt;ProductNameForRegistry&gt;\04.70. PesVersion is a const, so it is
        /// already set when this static field is initialised, even though it is declared further
        /// down.
        /// </summary>
        public static readonly string RegistryKey = "SOFTWARE\\JaldeMex\\" + BrandingResourceMapper.ProductNameForRegistry + "\\" + PesVersion;

        /// <summary>
        /// Default hardware mapping file path, followed by the hot fix reg paths for 64 bit.
        /// </summary>
        public static readonly string HWMappingDefaultFilePath = @"\JaldeMex\" + BrandingResourceMapper.ProductNameForDashBoard + " " + BrandingResourceMapper.SoftwareVersion + @"\Db";
        /// <summary>
        /// Same location as HotFixKey, but under the Wow6432Node branch, where a 64-bit view of the
        /// registry shows keys written by 32-bit processes. The branded product segment and
        /// PesVersion must stay identical to HotFixKey, or the two lookups will point at different
        /// keys.
        /// </summary>
        public static readonly string HotFixKey64Bit = "HKEY_LOCAL_MACHINE\\SOFTWARE\\Wow6432Node\\JaldeMex\\" + BrandingResourceMapper.ProductNameForRegistry + "\\" + PesVersion;
        /// <summary>
        /// Relative 64-bit counterpart of RegistryKey, with no hive prefix. Only the Wow6432Node
        /// segment may differ between this path and RegistryKey. Changing PesVersion moves all four
        /// hot fix and registry paths at once.
        /// </summary>
        public static readonly string RegistryKey64Bit = "SOFTWARE\\Wow6432Node\\JaldeMex\\" + BrandingResourceMapper.ProductNameForRegistry + "\\" + PesVersion;

        /// <summary>
        /// Help File not found string
        /// </summary>
        public const string HelpFileNotFound = "Help File Not Found";

        /// <summary>
        /// confirmation window title format
        /// </summary>
        public const string ConfirmationTitleFormat = "{0}: {1}";

        /// <summary>
        /// Title Format For Fault
        /// </summary>
        public const string TitleFormatForFault = "{0}";

        /// <summary>
        /// Name of the Instance property
        /// </summary>
        public const string InstanceName = "$Name";

        /// <summary>
        /// Name of the Area property in instance
        /// </summary>
        public const string InstanceArea = "$Area";

        /// <summary>
        /// Name of cancel title property in resource dictionary
        /// </summary>
        public const string Cancel = "Cancel";

        /// <summary>
        /// Name of Add Project title property in resource dictionary
        /// </summary>
        public const string AddProject = "Add Project";

        /// <summary>
        /// Default style of icon
        /// </summary>
        public const string StyleForIcon = "SxPathxIconx16";

        /// <summary>
        /// style for 3D cube
        /// </summary>
        public const string Cube3D = "Cube3D";

        /// <summary>
        /// Icon Fill color
        /// </summary>
        public const string IconFill = "SE_Spruce_green";

        /// <summary>
        /// Icon Style color of Spruce_green
        /// </summary>
        public const string SpruceGreen = "BR_SE_Spruce_green";

        /// <summary>
        /// Column Name of Memory Position page in Instance view 
        /// </summary>
        public const string Pages = "Pages";

        /// <summary>
        /// Column Name of MemPosition in Instance view 
        /// </summary>
        public const string Identifier = "Identifier"; 

        /// <summary>
        /// Backslash used while URL parsing
        /// </summary>
        public const char Backslash = '\\';

        /// <summary>
        /// Display of logical frame
        /// </summary>
        public const string LogicalFrame = "Logical Frame";

        /// <summary>
        /// Version of product to be used for Hot Fix Registry key path
        /// </summary>
        public const string PesVersion = "04.70";

        /// <summary>
        /// product version to be used for assemblies
        /// </summary>
        public const string AssemblyVersion = "2021";

        /// <summary>
        /// Local Host URL
        /// </summary>
        public const string LocalHost = "{0}.{1}.{2}.{3}";

        /// <summary>
        /// EPE Server certificate label in registry
        /// </summary>
        public const string CertificateInfo = "CertificateInfo";

        /// <summary>
        /// Root Certificate serial number
        /// </summary>
        public const string RootCertificateSerialNumber = "RootCertificateSerialNumber";

        /// <summary>
        /// URL format used for Content Repository Data Item
        /// </summary>
        public const string UrlFormat = "Url";

        /// <summary>
        /// Date time of server  certificate installation
        /// </summary>
        public const string InstalledOn = "InstalledOn";

        /// <summary>
        /// validity of the root certificate
        /// </summary>
        public const string RootCertificateValidity = "RootCertificateValidity";

        /// <summary>
        /// validity of the entity certificate
        /// </summary>
        public const string EntityCertificateValidity = "EntityCertificateValidity";

        /// <summary>
        /// certificate store name
        /// </summary>
        public const string CertificateStore = "CertificateStore";

        /// <summary>
        /// Release to market for File version for en_US
        /// </summary>
        public const string ReleaseToMarket = "RTM";

        /// <summary>
        /// Virtual box Registry Key
        /// </summary>
        public const string VirtualBoxKey = @"SOFTWARE\Oracle\VirtualBox";

        /// <summary>
        /// InterSystems cache database Registry Key
        /// </summary>
        public const string InterSystemsPath = @"SOFTWARE\Intersystems";

        /// <summary>
        /// InterSystems cache database Registry Key
        /// </summary>
        public const string InterSystemsConfiguration = @"SOFTWARE\InterSystems\Cache\Configurations\";

        /// <summary>
        /// InterSystems cache database Registry Key 64 bit
        /// </summary>
        public const string InterSystemsConfiguration64Bit = @"SOFTWARE\Wow6432Node\InterSystems\Cache\Configurations\";

        /// <summary>
        /// Version name
        /// </summary>
        public const string Version = "Version";

        /// <summary>
        /// DirectoryLocation name
        /// </summary>
        public const string DirectoryLocation = "InstallDir";

        /// <summary>
        /// Current Active DataBase Name
        /// </summary>
        public const string DatabaseName = "STRUXUREWAREPEV43";

        /// <summary>
        /// Virtual box file
        /// </summary>
        public const string VirtualBoxFile = "VirtualBox.exe";

        /// <summary>
        /// Folder Name string
        /// </summary>
        public const string Folder = "Folder";

        /// <summary>
        /// Resource key of an icon. It must match a key defined in a loaded resource dictionary, or
        /// the lookup finds nothing.
        /// </summary>
        public const string TopologyIconResource = "IxTopology";

        /// <summary>
        /// Identifier string compared by value. Changing it breaks every place that matches on
        /// "EditProperties".
        /// </summary>
        public const string EditProperties = "EditProperties";

        /// <summary>
        /// String of Projects
        /// </summary>
        public const string Projects = "Projects";

        /// <summary>
        /// Readonly string
        /// </summary>
        public const string ReadOnly = " (View)";

        /// <summary>
        /// Short failure text for a select-all action. It is paired with the detailed message and
        /// header below, and the three are shown together.
        /// </summary>
        public const string SelectAllFailureMessage = "Unable to select all the items";
        /// <summary>
        /// {0} takes the maximum number of selectable items. Formatting with 500 gives "Maximum of
        /// 500 items can be selected for filtering".
        /// </summary>
        public const string SelectAllDetailedFailureMessage = "Maximum of {0} items can be selected for filtering";
        /// <summary>
        /// {0} takes a caller-supplied title. Formatting with "Browser" gives "Browser : Select
        /// All". The space before the colon differs from ConfirmationTitleFormat, which has none,
        /// so the two title formats are not interchangeable.
        /// </summary>
        public const string SelectAllFailureMessageHeader = "{0} : Select All";

        /// <summary>
        /// LinkEditor context
        /// </summary>
        public const string LinkEditorContext = "LinkEditor";

        /// <summary>
        /// Application Explorer context
        /// </summary>
        public const string ApplicationExplorerContext = "ApplicationExplorer";

        /// <summary>
        /// Authentication account is locked-out
        /// </summary>
        public const string AuthenticationLockError = "The referenced account is currently locked out and may not be logged on to";

        /// <summary>
        /// Topological Explorer context
        /// </summary>
        public const string TopologicalExplorerContext = "TopologyExplorer";

        /// <summary>
        /// Main Bar Application Explorer
        /// </summary>
        public const string MainBarOpenApplicationExplorer = "MainBarOpenApplicationExplorer";

        /// <summary>
        /// Main Bar Project Explorer
        /// </summary>
        public const string MainBarOpenProjectExplorer = "MainBarOpenProjectExplorer"; 

        /// <summary>
        /// Main Bar Topology Explorer
        /// </summary>
        public const string MainBarOpenTopologyExplorer = "MainBarOpenTopologyExplorer";

        /// <summary>
        /// Main Bar Generate Report
        /// </summary>
        public const string MainBarGenerateReport = "MainBarGenerateReport"; 

        /// <summary>
        /// Template explorer context
        /// </summary>
        public const string TemplateExplorerContext = @"TemplateExplorer";

        /// <summary>
        /// Systems Explorer context
        /// </summary>
        public const string SystemsExplorerContext = @"SystemsExplorer";

        /// <summary>
        /// Project Explorer context
        /// </summary>
        public const string ProjectExplorerContext = @"ProjectExplorer";

        /// <summary>
        /// Topology Explorer context
        /// </summary>
        public const string TopologyExplorerContext = "TopologyExplorer";

        /// <summary>
        /// notification context.
        /// </summary>
        public const string NotificationContext = "Notification";

        /// <summary>
        /// Content Repository Context used when publishing to content repository.
        /// </summary>
        public const string ContentRepositoryContext = "Repository";

        /// <summary>
        /// Composite Editor Context used when publishing from editor.
        /// </summary>
        public const string CompositeEditorContext = "CompositeEditorViewModel";

        /// <summary>
        /// Facet EditorContext used when publishing from editor.
        /// </summary>
        public const string FacetEditorContext = "FacetEditorViewModel";

        /// <summary>
        /// Interface Viewer Context used when publishing from editor.
        /// </summary>
        public const string InterfaceEditorContext = "InterfaceEditorViewModel";

        /// <summary>
        /// Interface Rules Editor Context used when publishing from editor.
        /// </summary>
        public const string InterfaceRulesEditorContext = "InterfaceRulesEditorViewModel";

        /// <summary>
        /// Element Rules Editor Context used when publishing from editor.
        /// </summary>
        public const string ElementRulesEditorContext = "ElementRulesEditorViewModel";

        /// <summary>
        /// Browser Viewer Context used when publishing from editor.
        /// </summary>
        public const string BrowserContext = "BrowserViewModel";

        /// <summary>
        /// Default HDCS supervision project name
        /// </summary>
        public const string SupervisionProject = "Supervision Project";

        /// <summary>
        /// Key string for a project kind. Lookups compare against the string value, so changing the
        /// value breaks any stored or configured entry that uses the old key, while renaming the
        /// identifier does not.
        /// </summary>
        public const string UnitySafetyProject = "UnitySafetyProject";
        /// <summary>
        /// Key string, not a path. Callers resolve the executable through this value, so the value
        /// itself must stay stable.
        /// </summary>
        public const string VjcExceutable = "VjcExecutable";
        /// <summary>
        /// Key string used the same way as VjcExceutable. Keep the value unchanged for existing
        /// lookups to keep working.
        /// </summary>
        public const string UnityExceutable = "UnityExecutable";

        /// <summary>
        /// Password min length
        /// </summary>
        public const int PasswordMinLength = 8;

        /// <summary>
        /// Password max length allowed
        /// </summary>
        public const int PasswordMaxLength = 16;

        /// <summary>
        /// Support website
        /// </summary>
        public const string WebsiteLink = "https://support.vendor.example/hybrid-dcs";

        /// <summary>
        /// EcoStruxure HDCS Website contact
        /// </summary>
        public const string Email = "hybrid-dcs.support@vendor.example";

        /// <summary>
        /// Email subject
        /// </summary>
        public const string EmailSubject = "mailto:" + Constants.Email + "?subject=Ecostruxure Hybrid DCS Support";

        /// <summary>
        /// Technical help
        /// </summary>
        public const string SupportPhoneLink = "https://support.vendor.example/hybrid-dcs/phone-support";

        /// <summary>
        /// Live chat
        /// </summary>
        public const string LiveChatLink = "https://support.vendor.example/hybrid-dcs/live-chat";

        /// <summary>
        /// Default outlook as Client for Email
        /// </summary>
        public const string DefaultConfiguredEmailKey = "HKEY_LOCAL_MACHINE\\SOFTWARE\\Clients\\Mail";

        /// <summary>
        /// About Icon
        /// </summary>
        public const string AboutIcon = "IxSettings";

        /// <summary>
        /// certificateSubjectName string
        /// </summary>
        public const string CertificateSubjectName = "certificateSubjectName";

        /// <summary>
        /// security string
        /// </summary>
        public const string Security = "security";

        /// <summary>
        /// Global system aspect.
        /// </summary>
        public const string SystemGlobal = "Global";

        /// <summary>
        /// Unity Participant Name Display In HMI
        /// </summary>
        public const string UnityParticipantName = "(Control)";

        /// <summary>
        /// System Server Process Name
        /// </summary>
        public const string SystemServerProcess = "SystemServer";

        /// <summary>
        /// Help Files
        /// </summary>
        public const string HelpFile = "..\\User Guides\\";

        /// <summary>
        /// Help Files
        /// </summary>
        public const string HelpAboutFile = "..\\User Guides\\";
 
        /// <summary>
        /// CHM File name for PE
        /// </summary>
        public const string ChmFileNamePE = "PEGspg.chm";

        /// <summary>
        /// CHM file name for LT
        /// </summary>
        public const string ChmFileNameLT = "LTGspg.chm";

        /// <summary>
        /// CHM file name for PEInstal
        /// </summary>
        public const string ChmFileNamePEInstal = "PEInstal.chm";

        /// <summary>
        /// CHM file name for LTInstal
        /// </summary>
        public const string ChmFileNameLTInstal = "LTInstal.chm";
 
        /// <summary>
        /// Default Help TopicID LT
        /// </summary>
        public const string DefaultHelpTopicIDLT = "LTGspg_D-SE-0023078.htm";


        /// <summary>
        /// Default Help TopicID PE
        /// </summary>
        public const string DefaultHelpTopicIDPE = "PEGspg_D-SE-0023078.htm";

        /// <summary>
        /// Help User Information Topic ID - LT
        /// </summary>
        public const string UserInformationTopicIdLT = "LTInstal_D-SE-0077911.htm";

        /// <summary>
        /// Help User Information Topic ID - PE
        /// </summary>
        public const string UserInformationTopicIdPE = "PEInstal_D-SE-0077911.htm";

        /// <summary>
        /// Help Login Contextual Topic ID For LT
        /// </summary>
        public const string LoginContextualHelpTopicIdLT = "LTGspg_D-SE-0049310.htm";

        /// <summary>
        /// Help Login Contextual Topic ID For PE
        /// </summary>
        public const string LoginContextualHelpTopicIdPE = "PEGspg_D-SE-0049310.htm";

        /// <summary>
        /// Help Lock Contextual Topic ID For LT
        /// </summary>
        public const string LockContextualHelpTopicIdLT = "LTGspg_D-SE-0077910.htm";

        /// <summary>
        /// Help Lock Contextual Topic ID For PE
        /// </summary>
        public const string LockContextualHelpTopicIdPE = "PEGspg_D-SE-0077910.htm";

        /// <summary>
        /// LT help topic for the About box. It carries no LT suffix, unlike its PE partner below.
        /// Its file name prefix matches ChmFileNameLT, so it is meant to be opened from that help
        /// file.
        /// </summary>
        public const string HelpAboutBoxTopicId = "LTGspg_D-SE-0077332.htm";
        /// <summary>
        /// PE counterpart of HelpAboutBoxTopicId, prefixed to match ChmFileNamePE. The pair must be
        /// chosen together with the matching CHM file, or the topic will not be found.
        /// </summary>
        public const string HelpAboutBoxTopicIdPE = "PEGspg_D-SE-0077332.htm";

        /// <summary>
        /// Engineering Client 
        /// </summary>
        public const string EngineeringClientProcess = "EngineeringClient";

        /// <summary>
        /// SOE Client 
        /// </summary>
        public const string OperationClientProcess = "OperationClient";

        /// <summary>
        /// Action to represent the Application Explorer.
        /// </summary>
        public const string ApplicationExplorerAction = "Application Explorer";

        /// <summary>
        /// Action to represent the Project Explorer.
        /// </summary>
        public const string ProjectExplorerAction = "Projects Explorer";

        /// <summary>
        /// Action to represent the System Explorer.
        /// </summary>
        public const string SystemExplorerAction = "Systems Explorer";

        /// <summary>
        /// Action to represent the Topology Explorer.
        /// </summary>
        public const string TopologyExplorerAction = "Topology Explorer";

        /// <summary>
        /// Action to represent the content repository
        /// </summary>
        public const string GlobalTemplatesAction = "Global Templates";

        /// <summary>
        /// Action to represent the Operation Client
        /// </summary>
        public const string OperationClientAction = "Operation Client";

        /// <summary>
        /// Action to represent the Server.
        /// </summary>
        public const string ServerAction = "Server";

        /// <summary>
        /// Constant to represent the Engineer Role
        /// </summary>
        public const string EngineeringClientRole = "ESX HDCS Engineer";
        
        /// <summary>
        /// Constant to represent the Template Expert Role
        /// </summary>
        public const string TemplateDesignerRole = "ESX HDCS Template Designer";
        
        /// <summary>
        /// Constant to represent the Administrator Role
        /// </summary>
        public const string ServerAdminRole = "ESX HDCS Server Admin";

        /// <summary>
        /// Constant to represent the Systems in role frame
        /// </summary>
        public const string Systems = "Systems";

        /// <summary>
        /// Display name of the top-level global node, used next to Systems and Root.
        /// </summary>
        public const string GlobalRoot = "Global Root";

        /// <summary>
        /// Feature Name for RBAC
        /// </summary>
        public const string FeatureName = "RBAC";

        /// <summary>
        /// string to refer to Token associated with server application
        /// </summary>
        public const string TokenKey = "Token";

        /// <summary>
        /// Auth signin state user key
        /// </summary>
        public const string UserKey = "LoggedInUser";

        /// <summary>
        /// Auth signin state connection state key
        /// </summary>
        public const string CurrentStateKey = "CurrentState";

        /// <summary>
        /// Auth signin state last progress key
        /// </summary>
        public const string ProgressStateKey = "ProgressState";

        /// <summary>
        /// Auth signin state user info visibility key
        /// </summary>
        public const string UserInfoStateKey = "UserInfoVisibilityState";

        /// <summary>
        /// string to refer to Token key suffixed with process name
        /// </summary>
        public const string AuthenticationTokenSuffix = "_"+TokenKey;

        /// <summary>
        /// string to refer to Logged In User suffixed with process name
        /// </summary>
        public const string AuthenticationUserInfoSuffix = "_UserInfo";

        /// <summary>
        /// string to refer to Server config MD5 checksum key
        /// </summary>
        public const string ServerConfigMD5 = "ServerConfigKey";
        /// <summary>
        /// string to refer to Server Service config MD5 checksum key
        /// </summary>
        public const string ServerServiceConfigMD5 = "ServerServiceConfigKey";

        /// <summary>
        /// string to refer to authentication running clients
        /// </summary>
        public const string AuthenticationRunningClients = "ClientsConnected";

        /// <summary>
        /// string to refer to Override Server config MD5 checksum key
        /// </summary>
        public const string OverrideServerConfigMD5 = "OverrideServerConfigKey";

        /// <summary>
        /// string to refer to Hostname field
        /// </summary>
        public const string LoginTokenClientHostNameField = ":ClientHostName:";

        /// <summary>
        /// string to refer internal username
        /// </summary>
        public const string InternalSessionUserName = "InternalSession";

        /// <summary>
        /// last logged in user string
        /// </summary>
        public const string LastLoggedInUser = "LastLoggedInUser";

        /// <summary>
        /// server maintenance mode string
        /// </summary>
        public const string ServerMaintenanceMode = "Maintenance";

        /// <summary>
        /// Content Repository format.
        /// </summary>
        public const string ContentRepositoryFormat = "Content Repository";

        /// <summary>
        /// Comma char
        /// </summary>
        public const char CommaChar = ',';

        /// <summary>
        /// Comma string
        /// </summary>
        public const string CommaString = ",";

        /// <summary>
        /// Width
        /// </summary>
        public const string Width = "Width";

        /// <summary>
        /// Order
        /// </summary>
        public const string Order = "Order";

        /// <summary>
        /// Visible
        /// </summary>
        public const string Visible = "Visible";

        /// <summary>
        /// Auto
        /// </summary>
        public const string Auto = "Auto";

        /// <summary>
        /// Group Discriminator Content
        /// </summary>
        public const string GroupDescriptorContent = "Content";

        /// <summary>
        /// From Topology Online in Execution Command.
        /// </summary>
        public const string TopologyRefineOnline = "Refine Online";

        /// <summary>
        /// Command label shown alongside TopologyRefineOnline for the execution commands.
        /// </summary>
        public const string ExecutableOpenBuiltProject = "Built Project";

        /// <summary>
        /// Application Work Area.
        /// </summary>
        public const string ApplicationWorkArea = "ApplicationWorkArea";

        /// <summary>
        /// Max zoom percentage
        /// </summary>
        public const double MaxZoomValue = 200;

        /// <summary>
        /// Min zoom percentage
        /// </summary>
        public const double MinZoomValue = 50;

        /// <summary>
        /// ProgressState
        /// </summary>
        public const string ProgressStateProperty = "ProgressState";

        /// <summary>
        /// User-facing message shown when the installed product name cannot be read. It is fixed
        /// English text, unlike the localised strings in MainWindowTextResources.
        /// </summary>
        public const string ProductNotFound = "Could not retrieve the product name for the installed product. Please re-install the product to proceed.";

        /// <summary>
        /// Single Space
        /// </summary>
        public const string SingleSpace = " ";

        /// <summary>
        /// Server Certificate Subject name string
        /// </summary>
        public const string ServerCertificateSubjectName = "ServerCertificateSubjectName";

        /// <summary>
        /// Switch to Maintenance mode string
        /// </summary>
        public const string MaintenanceMode = "Switch to Maintenance Mode";

        /// <summary>
        /// Switch to Safety mode string
        /// </summary>
        public const string SafetyMode = "Switch to Safety Mode";

        /// <summary>
        /// Unlock safety protection string
        /// </summary>
        public const string UnlockSafety = "Unlock Safety Protection";

        /// <summary>
        /// Lock safety protection string
        /// </summary>
        public const string LockSafety = "Lock Safety Protection";
        
        /// <summary>
        /// Machine type
        /// </summary>
        public const string MachineTypeClient = "EPE Client";

        /// <summary>
        /// Machine type
        /// </summary>
        public const string MachineTypeServer = "EPE Server";

        /// <summary>
        /// EPE Logs path
        /// </summary>
        public const string EpeLogsPath = "EPE Logs";

        /// <summary>
        /// EPE override config files
        /// </summary>
        public const string EpeOverrideConfigFiles = "EPE Override Config Files";

        /// <summary>
        /// EPE Generated VM Log file path
        /// </summary>
        public const string EPEGeneratedVMLogPath = @"EPE Generated VM Logs\\ {0}#{1}";

        /// <summary>
        /// Host Agent config file
        /// </summary>
        public const string HostAgentConfigFile = @"..\\HostAgent\\HostAgent.exe.config";

        /// <summary>
        /// VM Extenstion results file Name
        /// </summary>
        public const string VmExtensionResultsFileName = "VMExtensionsResult.txt";

        /// <summary>
        /// Extension Details
        /// </summary>
        public const string ExtensionDetails = "Extension Details";

        /// <summary>
        /// InsideLogs
        /// </summary>
        public const string InsideVmLogs = "InsideVMLogs";
              
        /// <summary>
        /// Local host 
        /// </summary>
        public const string Localhost = "localhost";     

        /// <summary>
        /// Failed to download technical info string
        /// </summary>
        public const string FailedToDownload = "Failed to download technical info logs";

        /// <summary>
        /// Notification message title for technical info
        /// </summary>
        public const string TechnicalInfo = "Technical info";

        /// <summary>
        /// Downloaded technical info string
        /// </summary>
        public const string TechnicalInfoDownloadedAt = "Technical Info downloaded at:";

        /// <summary>
        /// Icon key for System dialog window
        /// </summary>
        public const string SystemIconKey = "IxSystem";

        /// <summary>
        /// Question not required.
        /// </summary>
        public const string QuestionNotRequired = "QuestionNotRequired";

        /// <summary>
        /// Resource key of the project icon. It follows the same "Ix" naming as SystemIconKey and
        /// AboutIcon and must match a dictionary key.
        /// </summary>
        public const string ProjectIconKey = "IxProject";
    
        /// <summary>
        /// Release command.
        /// </summary>
        public const string ReleaseCommand = "Release {0}";

        /// <summary>
        /// Window title for nested create dialog windows
        /// </summary>
        public const string TemplateWizard = "Template Creation Wizard";

        /// <summary>
        /// Root of system item.
        /// </summary>
        public const string Root = "Root";

        /// <summary>
        /// Title format for manage phrase
        /// </summary>
        public const string TitleFormatForManagePhrase = "{0}: {1} ({2})";

        /// <summary>
        /// To decide the Title for Definition Manager
        /// </summary>
        public const string TileFormatForTemplateManagePhrase = "{0}: {1}";

        /// <summary>
        /// Logs folder.
        /// </summary>
        public const string Logs = "Logs";

        /// <summary>
        /// Path of default Certificates
        /// </summary>
        public static readonly string DefaultFilepath = @"\JaldeMex\" + BrandingResourceMapper.ProductNameForAppData + @"\Certificates";

        /// <summary>
        /// Relative registry path, without a hive, for the system server security settings under
        /// the shared Common branch. The verbatim string uses single backslashes, while
        /// ClientRegistrypath below uses escaped backslashes. Both forms produce the same
        /// separator, so either form can be used, as long as each segment has exactly one
        /// backslash.
        /// </summary>
        public static readonly string SystemServerReg = @"SOFTWARE\JaldeMex\Common\" + BrandingResourceMapper.RegistryForSecurity + @"\SecurityConfiguration\SystemServer";
        /// <summary>
        /// Client side sibling of SystemServerReg. Both are built from the same RegistryForSecurity
        /// segment and differ only in the last key name, so a change to the shared part must be
        /// applied to both.
        /// </summary>
        public static readonly string ClientRegistrypath = "SOFTWARE\\JaldeMex\\Common\\" + BrandingResourceMapper.RegistryForSecurity + "\\SecurityConfiguration\\Client";
        /// <summary>
        /// Default File Name
        /// </summary>
        public static readonly string DefaultFileName = @"\" + BrandingResourceMapper.DefaultProductName + @" Root.pfx";

        /// <summary>
        /// Path of Audit Trail File
        /// </summary>
        public static readonly string AuditTrailReg = @"SOFTWARE\JaldeMex\Common\"  + BrandingResourceMapper.ProductName + @"\SecurityConfiguration\AuditTrail";

        #endregion 
    }
}
