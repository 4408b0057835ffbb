/*
 * Gathers the workspace's fixed strings and characters in one static class: property and template
 * names, icon and brush resource keys, display labels, node state and role texts, resource
 * dictionary paths and path separators. Every member is a const, so the compiler copies its value
 * into each assembly that references it, and a changed value only takes effect there after those
 * assemblies are rebuilt. Several members look alike but hold different text, such as an
 * identifier and its spaced display form, so choose by value rather than by name.
 */
using System;
using System.Windows;

namespace JaldeMex.ProcessExpert.TopologyWorkArea
{
    public static class Constants
    {
        /// <summary>
        /// Holds the key name, not an address; the value spells IP in capitals as "IPAddress".
        /// </summary>
        public const string IpAddress = "IPAddress";
        public const string SubnetMask = "SubnetMask";
        public const string TopologyFolder = "TopologyFolder";
        public const string StationNode = "StationNode";
        public const string M580SafetyController = "M580SafetyController";
        /// <summary>
        /// This is the display form of StationNode, with a space, so the two strings never compare
        /// equal.
        /// </summary>
        public const string StationNodeString = "Station Node";
        /// <summary>
        /// This differs from ModbusHardwareFamily by the trailing "-IO", so the two match different
        /// strings.
        /// </summary>
        public const string ModbusTcp = "Modbus TCP Device-IO";
        public const string DomainRoot = "DomainRoot";
        public const string EquipmentIconName = "TwsEquipment";
        public const string FolderIconName = "TwsFolder";
        public const string StationNodeIconName = "TwsStationNode";
        public const string TwsSafetyControllerIconName = "TwsSafetyController";
        public const string TwsControllerIconName = "TwsController";
        public const string CompositeAppDesign = "TwsCompositeAppDesign";
        public const string ShowConflicts = "TwsShowConflicts";
        public const string QuantumController = "QuantumController";
        /// <summary>
        /// This is not the same text as LogicalEthernetNetwork ("Ethernet"); pick the one whose
        /// exact value the comparison expects.
        /// </summary>
        public const string LogicalEthernetNetworkType = "Ethernet Network";
        public const string NetworkDesignIconName = "TwsNetworkDesign";
        public const string Stage = "Topology";
        // Context to attach to grid entity editors in topology explorer
        public const string TopologyGridEntityEditorContext = "TopologyGridEntityEditor";
        /// <summary>
        /// Three plain periods, not the single ellipsis character.
        /// </summary>
        public const string LoadingEllipsis = "...";
        public const string DataTemplateFolderProperties = "FolderProperties";
        public const string DataTemplateGridViewInstance = "GridViewInstances";
        public const string SystemsExplorer = "SystemsExplorer";
        /// <summary>
        /// Verbatim strings keep the backslashes literal; these are relative file paths, not pack
        /// URIs.
        /// </summary>
        public const string InstanceEditorResDictionaryPath = @"Source\Editors\InstanceEditor\Themes\ResDictionary.xaml";
        public const string ResDictionaryPath = @"Source\Explorer\Themes\ResDictionary.xaml";
        public const string InstanceEditorResourceProvider = "TopologicalInstanceEditorResourceProvider";
        public const string ExplorerResourceProvider = "TopologicalExplorerResourceProvider";
        public const string UiContextFilterProvider = "TopologicalExploreUiContextFilterProvider";
        public const string FolderLabel = "Folder";
        public const string NodeItemLabel = "Node";
        public const string GridItemLabel = "Grid";
        public const string NetworkIconResourceKey = "Templatization_Network";
        public const string TopologyIconResourceKey = "Topology";
        /// <summary>
        /// Both property names begin with '$', and the '$' is part of the key.
        /// </summary>
        public const string InstanceIdProperty = "$InstanceID";
        public const string SystemProperty = "$System";
        public const string TopologyDeviceIcon = "Templatization_Composite";
        public const string EthernetColumnLabel = "Network Type";
        public const string ServicesColumnLabel = "Devices";
        public const string TemplatesLabel = "Templates";
        public const string LightGrayConstant = "BR_SE_Light_Gray";
        public const string SpruceGreenConstant = "BR_SE_Spruce_green";
        public const string Cube3D = "Cube3D";
        /// <summary>
        /// A single backslash, written verbatim so it needs no escaping; unlike PathSeparator and
        /// Dot it is a string, not a char.
        /// </summary>
        public const string BackslashPathSeparator = @"\";
        public const char Dot = '.';
        /// <summary>
        /// Separates segments in paths such as TemporaryCurrentPath; splitting that path on this
        /// char yields six entries, the first empty because the path begins with the separator.
        /// </summary>
        public const char PathSeparator = '|';
        public const string Separator = "/";
        public const string ModbusHardwareFamily = "Modbus TCP Device";
        public const string EthernetIpDeviceHardwareFamily = "Ethernet IP Device";
        public const string ModbusTemplateBrowserSearchHistoryContext = "ModbusTopology";
        public const string EthernetIpTemplateBrowserSearchHistoryContext = "EIPTopology";
        public const string LogicalEthernetNetwork = "Ethernet";
        public const string InstanceEditorValueColumnName = "Expression";
        public const string AllowedNetwork = "Allowed Network(s)";
        public const string CommunicationModule = "Communication Module";
        /// <summary>
        /// An absolute path in the '|' form: a leading separator, then five segments ending in
        /// TemplateInfos.
        /// </summary>
        public const string TemporaryCurrentPath = @"|Foundation Library|Topology|Devices|Ethernet Devices|TemplateInfos";
        public const string TopologyExplorerViewModelProvider = "TopologyExplorerViewModelProvider";
        public const string TopologyInstanceEditorViewModelProvider = "TopologyInstanceEditorViewModelProvider";
        public const string StationNodeIconResourceKey = "StationNode";
        public const string BackgroundBrushKeyFolder = "FolderSpecial";
        public const string Controller = "Controller";
        public const string TopologyTemplateBrowserContext = "TopologyTemplateBrowser";

        // Node Status related consts
        public const string IconStationNode = "IxStationNode";
        public const string IconController = "IxController";
        public const string RunningState = "Running";
        public const string StoppedState = "Stopped";
        public const string NotReachableState = "Not Reachable";
        /// <summary>
        /// Roles are held as the single letters A and B rather than as the words primary and
        /// standby.
        /// </summary>
        public const string PrimaryRole = "A";
        public const string StandbyRole = "B";
        // Not detected
        public const string NotDetectedState = "Not Detected";
        public const string NoConfiguration = "No Configuration";
        // M580 Safety related constants
        public const string Template = "Template";
        public const string IsValid = "IsValid";
        public const string RunOfflineState = "Running Offline";
        public const string RunWaitState = "Running Wait";
        public const string EnforceSecurity = "EnforceSecurity";
        public const string IOSType = "IOSType";
        // Modbus Node Properties
        public const string IOScanningLines = "IOScanningLines";
        public const string Configuration = "Configuration";
        public const string EnableDHCP = "EnableDHCP";
        public const string IdentifyByDeviceName = "IdentifyByDeviceName";
        public const string MACAddress = "MACAddress";
        public const string DTMDeviceName = "DTMDeviceName";
        /// <summary>
        /// The member name mentions a service port, but the value is only "Port".
        /// </summary>
        public const string UnityServicePort = "Port";
    }
}
