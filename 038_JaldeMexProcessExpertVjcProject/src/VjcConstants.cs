/*
 * Holds constants shared across the project. SupervisionResource gathers captions, messages and
 * format strings; VjcValidationConstants gathers validation labels and messages;
 * VjcProjectConstants gathers table, column, file and attribute names along with size limits. Two
 * enums, Mode and IoDeviceEnum, sit beside them. Every member is const, so its value is compiled
 * into each referencing assembly, and a change here reaches other assemblies only when they are
 * rebuilt. Several values repeat literals written directly in the address generators and their
 * factory, which do not read these constants, so both places must change together.
 */
namespace JaldeMex.ProcessExpert.Vjc.Project
{
    using Core;
    using Helpers;
    using JaldeMex.ProcessExpert.Vjc.Project.Source.Interfaces;
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;

    /// <summary>
    /// Mode enum
    /// </summary>
    public enum Mode
    {
        /// <summary>
        /// First member, value zero, so it is the default of an uninitialised Mode.
        /// </summary>
        None,
        Primary,
        Standby,
        StandbyWrite
    }
    
    /// <summary>
    /// SupervisionResource class
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Scope = "type", Target = "JaldeMex.ProcessExpert.Vjc.Project.SupervisionResource", Justification = "OK")]
    public static class SupervisionResource
    {
        /// <summary>
        /// Format string with two placeholders; passing fewer arguments makes string.Format throw a
        /// FormatException.
        /// </summary>
        public const string GeneratedEquipmentNameError = "The generated equipment name {0} is different from the instance path {1}.";
        public const string CreateClient = "Create Client";
        public const string AssociateControlProject = "Associate Control Project";
        public const string Export = "Export";
        public const string CreateIoServer = "Create IO Server";
        public const string SupervisionProject = "Supervision Project:";
        public const string CreateExecutable = "Create Executable";
        public const string CreateCluster = "Create Cluster";
        public const string CreateTrendServer = "Create Trend Server";
        public const string CreateReportServer = "Create Report Server";
        public const string Properties = "Properties";
        public const string CreateAlarmServer = "Create Alarm Server";
        public const string CreateBoard = "Create Board";
        public const string CreatePort = "Create Port";
        public const string CreateTagContainer = "Create Tag Container";
        public const string IdentifierNotUnique = "Duplicate Identifier.";
        public const string IdentifierNotValid = "Page name contains invalid characters";
        /// <summary>
        /// The limit 99 is part of the literal text rather than a formatted value, so changing the
        /// limit means editing this string.
        /// </summary>
        public const string UniqueEquipmentNameError = "Unable to Generate unique equipment name. Indexer used for  name uniqueness has reached the limit(99).";
        public const string SavingPage = "Saving Page";
        public const string FacetDeletedWhilePasting = "unable to paste genie facet {0} because it is deleted.";
        public const string ErrorNotNumber = "Only numbers are allowed";
        public const string TagContainer = "Tag Container";
        public const string AlarmServer = "Alarm Server";
        public const string TrendServer = "Trend Server";
        public const string ReportServer = "Report Server";
        public const string IoServer = "IO Server";
        public const string Cluster = "Cluster";
        public const string Page = "Page";
        public const string Client = "Client";
        public const string ClientEvent = "Client Event";
        public const string ServerEvent = "Server Event";
        /// <summary>
        /// Two placeholders: {0} sits in quotes, and {1} follows the colon with no space, so the
        /// caller supplies any separator before the object list.
        /// </summary>
        public const string RegenerateMessage = "The following objects could not be updated in page '{0}':{1}";
        public const string Pages = "Pages";
        public const string Tags = "Tags";
        public const string Services = "Services";
        /// <summary>
        /// One placeholder; formatting with Dev1 gives New IODevice Dev1 is added to the container.
        /// </summary>
        public const string NewDevice = "New IODevice {0} is added to the container";
        public const string Port = "Port";
        public const string Board = "Board";
        public const string IoDevice = "IODevice";
        public const string Communications = "Communications";
        public const string IoDevices = "IODevices";
        public const string IncludeError = "Unable to add Include";
        /// <summary>
        /// This message and the next each take one placeholder, shown in single quotes;
        /// IncludeError above takes none.
        /// </summary>
        public const string SystemIncludeError = "Unable to add System Include '{0}'.";
        public const string GlobalIncludeError = "Unable to add Global Include '{0}'.";
        public const string GeneratingTables = "Generating project configuration";
        public const string GeneratingPages = "Updating project pages";
        public const string CollectingUpdateInfo = "Getting update information";
        /// <summary>
        /// Caption text Mode; VjcProjectConstants holds the uppercase MODE as Mode and the
        /// mixed-case Mode as ServerMode.
        /// </summary>
        public const string Mode = "Mode";
        public const string ExtendedMemory = "Extended Memory";
        /// <summary>
        /// LegacyPort and ScanTime are identifiers without spaces, unlike the neighbouring
        /// captions, and they equal the same-named VjcProjectConstants values.
        /// </summary>
        public const string LegacyPort = "LegacyPort";
        public const string ScanTime = "ScanTime";
        public const string ProtocolAttribute = "Protocol";
        public const string PlcDeviceAddressAttribute = "Direct TCP IP Addressing Mode";
        public const string ModbusOptimizationAttribute = "Supports Optimized Modbus Frames";
        public const string ServerType = "Type";
        public const string ServerAddress = "Address";
        public const string ServerPriority = "Priority";
        public const string StartupMode = "StartupMode";
        public const string ServerMemory = "Memory";
        public const string ProjectCompiled = "Project compiled successfully";
        public const string CompileProject = "Compiling the Project...";
        public const string AttachUserFiles = "User Files";
        public const string IncludeProjects = "Include Projects";
        public const string AdvanceSettings = "Advance Settings";
        public const string ImportPages = "Import Empty Pages";
        public const string SavePageStyleSettings = "Save Page Style Settings";
        public const string EditPage = "Edit Page";
        /// <summary>
        /// One placeholder; formatting with Cluster_1 gives Cluster_1 is deployed.
        /// </summary>
        public const string Deployed = "{0} is deployed";
        /// <summary>
        /// {0} and {1} are inserted before each listed character, so the caller supplies the text
        /// that separates the list items.
        /// </summary>
        public const string PageErrorSpecialCharacters = "Only following special characters are allowed:{0}- Underscore ( _ ){1}- Exclamation mark (!) as the first character";
        public const string PortNumber = "Port Number";
        public const string SpecialOptions = "Special Opt";
        /// <summary>
        /// The limits of 4 numeric characters here and 32 in the next message are literal text, not
        /// formatted values.
        /// </summary>
        public const string PortNumberMaxCharactersError = "Port Number can have only numerics with maximum of 4 characters.";
        public const string SpecialOptionsMaxCharacterError = "Special Opt can have maximum of 32 characters.";
        public const string AnimationObjectPrefix = "AN";
        /// <summary>
        /// {0} follows the colon directly, as in RegenerateMessage.
        /// </summary>
        public const string ErrorUpdatePageObjects = "Could not update the following page objects:{0}";
        public const string UpdateProjectChanges = "Update project changes";
        public const string GenerateEquipmentHierarchy = "Generate equipment hierarchy";
        public const string DatabasePort = "DatabasePort";
        /// <summary>
        /// These five OFS option labels each end with a switch in parentheses; DefaultUnity in
        /// VjcProjectConstants holds the same /U switch as this first one, but as a separate
        /// literal.
        /// </summary>
        public const string OfsUnity = "Unallocated/Allocated Data, PAC Modicon (/U)";
        public const string OfsPlc7 = "Allocated Data, Offset 0 (/T)";
        public const string OfsPlc7Option = "Allocated Data, Offset 0 with Minimum communication (/NT)";
        public const string OfsConcept = "Allocated Data, Offset 1 (/Q)";
        public const string OfsConcept32Bit = "Allocated Data, Offset 1 with 32-bit Swapping (/QW)";
        public const string MapInformation = "Building the mapping information...";
        /// <summary>
        /// Two placeholders, with a trailing space kept in the literal; the next message takes only
        /// {0}.
        /// </summary>
        public const string MappedServiceMapping = "Generating mapping of service {0} to {1} ";
        public const string NotMappedServiceMapping = "Generating mapping of service {0} to Not Assigned";
        /// <summary>
        /// Ends with a space and has no placeholder, so any text appended to it is already
        /// separated.
        /// </summary>
        public const string NetworkInformation = "Building the network information for ";
        public const string PageChanges = "Applied page changes";
        public const string TableChanges = "Applied table changes";
        public const string StartingPageGeneration = "Starting page generation...";
        public const string StartingClusterGeneration = "Starting cluster generation...";
        /// <summary>
        /// Ends with a colon and a space, ready for the device list to be appended.
        /// </summary>
        public const string MissingCommunicationMapping = "OFS configuration not generated. Communication mapping for following IODevices missing : ";
        /// <summary>
        /// The 16-character limit is literal text here and in the next message.
        /// </summary>
        public const string ClusterNameMaxCharactersError = "The identifier of '{0}' cannot exceed 16 characters. Rename the cluster and generate it.";
        /// <summary>
        /// {0} names what has been stopped, and {1} sits between two double line breaks, so it is
        /// set off by a blank line on each side.
        /// </summary>
        public const string ClustersExceedMaxLimit = "The following clusters have an identifier that exceeds 16 characters. {0} has been stopped. \n\n{1}\n\nRename these clusters (16 character or less) and generate the project again.";
        public const string FileNameRegenerateEquip = "MarkForEquipRegenerate";
        /// <summary>
        /// {0} is the duplicate name and {1} the place where it already exists.
        /// </summary>
        public const string WrongCluster = "{0} already exists in {1}. The container identifier must be unique within the project.";
        public const string TagContainerCreation = "Tagcontainer name is not unique";
        public const string TagContainerIdentifierEmpty = "Tagcontainer identifier cannot be empty";
        /// <summary>
        /// Five placeholders, {0} to {4}, laid out like the quoted field messages in
        /// VjcProjectConstants.
        /// </summary>
        public const string InvalidCicodeFunctionMessage = "'{0}',  FacetName: '{1}',  ElementName: '{2}',  Field: '{3}',  Value: '{4}'  is not supported.";
        public const string CicodeToCall = "CicodeToCall";
        public const string Expression = "Expression";
        /// <summary>
        /// The literal is a single backslash character at run time, while ExplicitSeparator is a
        /// single dot; joining levels A and B gives A\B or A.B respectively.
        /// </summary>
        public const string ImplicitSeparator = "\\";
        public const string ExplicitSeparator = ".";
        /// <summary>
        /// This message and the next both take the facet as {0} and the instance as {1}, in that
        /// order.
        /// </summary>
        public const string InvalidEquipmentName = "The equipment name cannot be generated because at least one level in the value of a parameter that creates the equipment name contains only digits or Special Characters for the facet '{0}' of the instance '{1}'.";
        public const string InvalidNameIdNamePath = "The equipment name cannot be generated because NamePath and NameID are not configured properly for the facet '{0}' of the instance '{1}'.";
        public const string Viewing = "Viewing";
        public const string Refine = "Refine";
        /// <summary>
        /// Same label text as OfsConcept but with the /NQ switch in place of /Q.
        /// </summary>
        public const string OpcUAConcept32Bit = "Allocated Data, Offset 1 (/NQ)";
        /// <summary>
        /// These three names are the exact, case-sensitive keys VariableAddressGeneratorFactory
        /// switches on, but the factory uses its own literals rather than these constants, so a
        /// change here does not reach it.
        /// </summary>
        public const string OpcdaProtocol = "OFSOPC";
        /// <summary>
        /// Also the value each OPC UA generator, embedded or not, returns from GetProtocolName.
        /// </summary>
        public const string OpcuaProtocol = "OPCUA";
        public const string OpcEmbeddedUAProtocol = "OPCUA Embedded";
        /// <summary>
        /// These are the default ports the OPC UA and embedded OPC UA generators substitute when no
        /// listening port is given; the generators repeat these values as their own literals rather
        /// than reading them.
        /// </summary>
        public const string DefaultPortAddress = "49152";
        public const string EmbeddedUADefaultPortAddress = "4840";
        /// <summary>
        /// These four formats match the generators' strings character for character: container TC1
        /// and variable Level give ns=2;s=0:TC1!Level, and in the embedded form Level alone gives
        /// ns=2;s=0:Level.
        /// </summary>
        public const string OpcUAVariableAddress = "ns=2;s=0:{0}!{1}";
        public const string OpcUAIodeviceAddressUrl = "opc.tcp://{0}:{1}/OPCUAServerExpert";
        public const string OpcEmbeddedUAIodeviceAddressUrl = "opc.tcp://{0}:{1}";
        public const string OpcEmbeddedUAVariableAddress = "ns=2;s=0:{0}";
        public const string EnterFilePath = "Please enter the file name and the path as below. ";
        /// <summary>
        /// Each doubled backslash in the literal becomes one backslash in the text, so the second
        /// sample's quadruple backslashes display as pairs.
        /// </summary>
        public const string DummyFilePath = "C:\\Users\\Public\\Desktop\\demo.csv or C:\\\\Users\\\\Public\\\\Desktop\\\\demo.csv .";
        /// <summary>
        /// {0} receives the path as entered; FileInUse and WrongFileEntered take no arguments.
        /// </summary>
        public const string FileNotFound = "The entered file does not exist in the given location. Entered path is: {0}.";
        public const string FileInUse = "The entered file is being used by another process";
        public const string WrongFileEntered = "Enter a valid file.";
        /// <summary>
        /// PageAlreadyExists and PageCreationSuccessful each take the page name as {0};
        /// PageNameIsNull takes none.
        /// </summary>
        public const string PageAlreadyExists = "{0} cannot be created as it already exists";
        public const string PageNameIsNull = "Page not created as name is not specified.";
        public const string PageCreationSuccessful = "{0} is successfully created.";
        public const string PageNameContainsSpecialCharacters = "The required page cannot be created because it contains special characters. Only ! as first character and _ are allowed.";
        public const string MultiplePages = "Multiple Pages";
        public const string CannotReadFileIncorrectTemplate = "Csv file template is incorrect";
        public const string CsvPageName = "Page Name";
        public const string CsvPageDescription = "Page Description";
        public const string ExportPages = "Export Empty Pages";
        public const string PageEditSession = "PageEditSession";
        public const string ReleaseSupervisionParticipant = "Release Supervision Participant";
        public const string Close = "Close";
        public const string Save = "Save";
        /// <summary>
        /// Each of the two default page styles has a name constant followed by a description giving
        /// its style and resolution.
        /// </summary>
        public const string DefaultPageStyle = "Classic Template";
        public const string DefaultPageStyleDescription = "Style: tab_style_1, Resolution: 1280x1024";
        public const string DefaultPageStyleSituationalAwareness = "Situational Awareness";
        public const string DefaultPageStyleSituationalAwarenessDescription = "Style: gpl_situational_awareness, Resolution: 1920x1080";
        public const string OperationCancelled = "OperationCancelled";
        public const string AddLocalInclude = "AddLocalInclude";
    }

    /// <summary>
    /// VjcValidationConstants class
    /// </summary>
    public static class VjcValidationConstants
    {
        public const string Variable = "Variable Tag";
        public const string CalculatedVariable = "Calculated Variable Tag";
        public const string ReportName = "Report Name";
        /// <summary>
        /// AdvancedAlarm, DigitalAlarm and Events hold shorter texts than their names suggest,
        /// while TimeStampedDigitalAlarm is written without spaces.
        /// </summary>
        public const string AdvancedAlarm = "Advanced";
        public const string TimeStampedDigitalAlarm = "TimeStampedDigitalAlarm";
        public const string DigitalAlarm = "Digital";
        public const string Events = "Event";
        public const string Trend = "Trend";
        public const string AlarmName = "Alarm Name";
        public const string TagName = "Name";
        public const string AlarmTag = "Alarm Tag";
        /// <summary>
        /// {0} sits inside single quotes, so several containers joined together appear as one
        /// quoted string.
        /// </summary>
        public const string TagContainerValidation = "No IODevice('s) configured for the following tag Container('s): '{0}'.";
        /// <summary>
        /// Singular form of the previous message, for a single container.
        /// </summary>
        public const string TagContainerValidationwithPrimary = "No IODevice configured with Primary Startup Mode for tag container: '{0}'.";
    }

    /// <summary>
    /// VjcProjectConstants class
    /// </summary>
    public static class VjcProjectConstants
    {
        /// <summary>
        /// Cluster_1 follows the same name-and-underscore pattern as the prefixes further down.
        /// </summary>
        public const string DefaultClusterName = "Cluster_1";
        public const string Resources = "Resources";
        public const string AssociatedControlProject = "AssociatedControlProject";
        public const string VjcObjectHelperFileName = "VjcObjectModelHelper.xml";
        public const string TemplatizationHelperFileName = "TemplatizationObjectModelHelper.xml";
        public const string NetworkAddressTableName = "netaddr";
        public const string NetworkAddress = "Address";
        public const string ObjectAttribute = "Object";
        public const string ClassAttribute = "class";
        public const string VjcTable = "vjcTable";
        public const string ScanTime = "ScanTime";
        /// <summary>
        /// Same text as SupervisionResource.ProtocolAttribute, just as ScanTime and LegacyPort
        /// repeat between the two classes.
        /// </summary>
        public const string ProtocolAttribute = "Protocol";
        public const string PlcDeviceAddress = "DeviceAddressPlc";
        public const string OptimizeModbusValue = "OptimizeModbusValue";
        public const string Property = "Property";
        public const string Properties = "Properties";
        public const string DbfColumn = "dbfColumn";
        public const string IdentifierElement = "identifier";
        /// <summary>
        /// Lowercase .dbf here and uppercase .DBF in DbfFileExtension are distinct strings, so
        /// ordinal comparisons and case-sensitive file systems treat them as different.
        /// </summary>
        public const string FileExtension = ".dbf";
        /// <summary>
        /// Same value as SupervisionResource.OpcdaProtocol, the key the factory maps to
        /// OpcDaAddressGenerator.
        /// </summary>
        public const string TagContainerProtocol = "OFSOPC";
        public const string Trend = "trend";
        public const string DigitalAlarm = "digalm";
        public const string AdvancedAlarm = "advalm";
        public const string TagContainer = "TagContainer";
        public const string IoDevice = "IoDevice";
        public const string Sampler = "SAMPLEPER";
        public const string Period = "PERIOD";
        public const string Delay = "DELAY";
        /// <summary>
        /// Cluster and ClusterName both hold CLUSTER, so either name yields the same field text.
        /// </summary>
        public const string Cluster = "CLUSTER";
        public const string Value = "VALUE";
        public const string IsTag = "ISTAG";
        public const string Disable = "Disabled";
        public const string EquipmentName = "EQUIP";
        /// <summary>
        /// Uint holds UNIT, while Units further down is the lowercase units.
        /// </summary>
        public const string Uint = "UNIT";
        public const string Days = "days";
        public const string Hours = "HH";
        public const string Minutes = "MM";
        public const string Seconds = "SS";
        public const string Rest = "rest";
        public const string Identifier = "Identifier";
        public const string Scanner = "scanner";
        /// <summary>
        /// These prefixes end in an underscore, so appended text needs no separator; the Cicode and
        /// Disk names are format strings instead, and CicodeIoDeviceName with TC1 gives Cicode_TC1.
        /// </summary>
        public const string IoDeviceName = "IODevice_";
        public const string CicodeIoDeviceName = "Cicode_{0}";
        public const string DiskIoDeviceName = "Disk_{0}";
        public const string CicodeProtocol = "CICODE";
        public const string BoardName = "Board_";
        public const string PortName = "Port_";
        public const string AlarmName = "Alarm_";
        public const string TrendName = "Trend_";
        public const string ReportName = "Report_";
        public const string IoServerName = "IOServer_";
        public const string ClientName = "Client_";
        public const string Name = "NAME";
        public const string ClusterName = "CLUSTER";
        public const string Server = "SERVER";
        public const string Protocol = "PROTOCOL";
        public const string Number = "NUMBER";
        public const string Port = "PORT";
        public const string LegacyPort = "LegacyPort";
        public const string Mode = "MODE";
        public const string Priority = "PRIORITY";
        public const string Address = "ADDR";
        public const string Memory = "MEMORY";
        public const string Persist = "PERSIST";
        /// <summary>
        /// FALSE is uppercase text, not a bool.
        /// </summary>
        public const string False = "FALSE";
        public const string Units = "units";
        public const string Type = "TYPE";
        public const string Board = "BOARD";
        public const string Ports = "ports";
        public const string NetAddress = "NETADDR";
        public const string MainPort = "PFPORT";
        public const string PubPort = "PUBPORT";
        public const string PeerPort = "PEERPORT";
        public const string Localhost = "localhost";
        public const string TrendServer = "trnsrv";
        public const string AlarmServer = "almsrv";
        public const string ReportServer = "repsrv";
        public const string ServerEvents = "ServerEvents";
        /// <summary>
        /// Uppercase index and table extensions; compare them with the lowercase FileExtension
        /// above.
        /// </summary>
        public const string IndexFileExtension = ".NDX";
        public const string DbfFileExtension = ".DBF";
        public const string Comment = "COMMENT";
        public const string Length = "Length";
        public const string EquipHierarchyXml = "PES_Hierarchy.xml";
        public const string ValidationCheck = "IsValidationRequired";
        /// <summary>
        /// Every value in this group also appears in SupervisionResource, ServerMode and ServerPort
        /// under the names Mode and Port there.
        /// </summary>
        public const string ServerAddress = "Address";
        public const string ServerType = "Type";
        public const string StartupMode = "StartupMode";
        public const string ServerMode = "Mode";
        public const string ServerPort = "Port";
        public const string ServerPriority = "Priority";
        public const string ServerMemory = "Memory";
        public const string SecretPhrase = "PASSWORD";
        public const string Data = "DATA";
        public const string Section = "SECTION";
        public const string TimeStampedDigitalAlarm = "tsdig";
        public const string LocalVariable = "locvar";
        public const string Tags = "Tags";
        public const string Pages = "Pages";
        public const string PageStyles = "Page Templates";
        public const string Communications = "Communications";
        public const string IoDevices = "IODevices";
        public const string ClientEvents = "ClientEvents";
        public const string Changes = "changes";
        public const string Variable = "variable";
        public const string CompiledState = "COMPILED";
        public const string PortNumber = "PortNumber";
        public const string SpecialOptions = "SpecialOptions";
        public const string Options = "OPTIONS";
        public const string DatabasePort = "DatabasePort";
        public const string DatabasePortElement = "DBPORT";
        /// <summary>
        /// Same /U switch that ends SupervisionResource.OfsUnity; DefaultOff is the text Off.
        /// </summary>
        public const string DefaultUnity = "/U";
        public const string DefaultOff = "Off";
        public const string Key = "KEY";
        /// <summary>
        /// ExtendedMemory is the mixed-case key, and VjcExtendedMemory is the shortened uppercase
        /// EXTMEM form.
        /// </summary>
        public const string ExtendedMemory = "ExtendedMemory";
        public const string VjcExtendedMemory = "EXTMEM";
        public const string RefinementException = "The Supervision Participant project has been deleted.";
        public const string RefinementException2 = "Changes that you have made since last time you saved the Participant project are lost.";
        public const string RefinementException1 = "The Participant window will now be closed.";
        public const string DisabledParameter = "Disabled";
        public const string EquipmentTableName = "equip";
        public const string EquipmentParameterTableName = "eqparam";
        public const string Area = "AREA";
        /// <summary>
        /// Two placeholders and a trailing line break, so several formatted messages concatenated
        /// together fall one per line.
        /// </summary>
        public const string EquipmentNameError = "Generated Equipment name {0} is modified from original folder hierarchy {1} \n";
        public const string ElementDisable = "Disabled";
        public const string ElementNamePath = "NamePath";
        public const string ElementNameId = "NameID";
        public const string ElementItemName = "ItemName";
        public const string EquipmentParameterName = "Name";
        /// <summary>
        /// Six placeholders, with {0} and {1} each used twice; {5} is the conflicting element, so
        /// six arguments are needed.
        /// </summary>
        public const string EquipmentParameterNameNotUinque = "'{0}', FacetName: '{1}', ElementName: '{2}', Field: '{3}', Value: '{4}' is not unique. \n It is conflicting with Name field of '{0}', FacetName: '{1}', ElementName: '{5}'.";
        /// <summary>
        /// Seven placeholders, {0} to {6}, the last two naming the conflicting facet and element.
        /// </summary>
        public const string ItemNameNotUinque = "'{0}', FacetName: '{1}', ElementName: '{2}', Field: '{3}', Value: '{4}' is not unique. \n It is conflicting with ItemName field of FacetName: '{5}', ElementName: '{6}'.";
        /// <summary>
        /// Five placeholders, the same first five as the two messages above.
        /// </summary>
        public const string ItemNameIsKeyword = "'{0}', FacetName: '{1}', ElementName: '{2}', Field: '{3}', Value: '{4}'. The value contains a reserved word, which cannot be used.";
        /// <summary>
        /// Four placeholders, without the Value field.
        /// </summary>
        public const string EquipmentParamterNameEmpty = "'{0}', FacetName: '{1}', ElementName: '{2}', Field: '{3}' is empty";
        /// <summary>
        /// An int, unlike the two double limits below, so it compares with string lengths without
        /// conversion.
        /// </summary>
        public const int AllowedLengthForCalcVarAddress = 254;
        public const string NetWorkComputerName = "COMPUTER";
        public const string PageMovedSinceDbfFileExceededLimit = "DBF file size limit exceeded . The Supervision Page {0} is moved from {1} to local Include {2}";
        public const string Save = "Save";
        /// <summary>
        /// Both limits are doubles with fractional parts, so an integer size compared against them
        /// is promoted to double and can never be exactly equal.
        /// </summary>
        public const double PgdynobjSizeLimit = 2040109465.6;
        public const double PgdynobjBufferSizeLimit = 1288490188.8;
    }

    /// <summary>
    /// Values 0, 1 and 2 in declaration order, with IoDevice as the default.
    /// </summary>
    public enum IoDeviceEnum
    {
        IoDevice,
        CicodeIoDevice,
        DiskIoDevice
    }
}
