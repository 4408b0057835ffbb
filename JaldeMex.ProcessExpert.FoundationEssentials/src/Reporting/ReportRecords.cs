// The records a system report is built from: what the server gathers about projects, the
// application, the topology and the template catalog, sent to the client that lays the report out.
using System.Collections.Generic;

namespace JaldeMex.ProcessExpert.FoundationEssentials.Reporting
{
    /// <summary>The project a report describes.</summary>
    public class BaseProjectRecord
    {
        /// <summary>
        /// Shared, together with Key, by the control and supervision project records through
        /// inheritance.
        /// </summary>
        public string Identifier { get; set; }

        public long Key { get; set; }
    }

    /// <summary>A control project: its properties, settings, containers and executables.</summary>
    public class ControlProjectRecord : BaseProjectRecord
    {
        /// <summary>
        /// No list in this file is created by its class: each stays null until the report builder
        /// sets it, so readers must allow for null as well as empty.
        /// </summary>
        public List<ControlProjectProperty> Properties { get; set; }

        public List<ControlProjectSetting> Settings { get; set; }

        public List<UnityContainer> Containers { get; set; }

        /// <summary>
        /// Typed as IList, unlike the List properties beside it, so any list implementation may be
        /// assigned.
        /// </summary>
        public IList<ControlExecutable> ControlExecutables { get; set; }
    }

    public class ControlProjectProperty
    {
        public string Identifier { get; set; }

        public string Description { get; set; }

        public string ControllerFamily { get; set; }
    }

    public class ControlProjectSetting
    {
        public string ContainerNamingRules { get; set; }

        public string ExpressionDescription { get; set; }

        public string AutoAssignment { get; set; }

        public string AutoGeneration { get; set; }

        public string ProjectAnalysis { get; set; }
    }

    /// <summary>A container of a control project with the facets assigned to it.</summary>
    public class UnityContainer
    {
        public string Identifier { get; set; }

        /// <summary>
        /// SupervisionFacet derives from ControlFacet and adds nothing, so control and supervision
        /// facets carry the same six fields.
        /// </summary>
        public List<ControlFacet> Facets { get; set; }
    }

    /// <summary>A facet assigned in a project, with its instance and states.</summary>
    public class ControlFacet
    {
        public string FacetIdentifier { get; set; }

        public string InstanceIdentifier { get; set; }

        public string InstanceTemplate { get; set; }

        /// <summary>
        /// Assignment, Generation and State are plain text, not enums; nothing here checks their
        /// values.
        /// </summary>
        public string Assignment { get; set; }

        public string Generation { get; set; }

        public string State { get; set; }
    }

    public class SupervisionFacet : ControlFacet
    {
    }

    /// <summary>An executable of a control project and its mappings.</summary>
    public class ControlExecutable
    {
        public string Identifier { get; set; }

        public List<ControlCommunicationMapping> CommunicationMappings { get; set; }

        public List<VariableMappingEditor> VariableMappings { get; set; }

        public List<ControlServiceMapping> ServiceMappings { get; set; }

        public List<ControlHardwareMapping> HardwareMappings { get; set; }
    }

    public class ControlCommunicationMapping
    {
        public string CommunicationInstance { get; set; }

        public string Service { get; set; }

        public string ClientServer { get; set; }

        public string Description { get; set; }

        public string Direction { get; set; }

        /// <summary>
        /// Size and Type, like the other counts and kinds in these records, are strings sent as
        /// display text.
        /// </summary>
        public string Size { get; set; }

        public string Type { get; set; }
    }

    public class VariableMappingEditor
    {
        /// <summary>
        /// Position is text too, so sorting by it is textual unless a reader parses it.
        /// </summary>
        public string Position { get; set; }

        public string Identifier { get; set; }

        public string Type { get; set; }

        public string Size { get; set; }

        public string Description { get; set; }
    }

    public class ControlServiceMapping
    {
        public string Service { get; set; }

        public string Engine { get; set; }
    }

    public class ControlHardwareMapping
    {
        public string HWInstance { get; set; }

        public string HWMappingInterface { get; set; }

        public string AppInstance { get; set; }

        public string AppFacet { get; set; }
    }

    /// <summary>A supervision project: its page containers, clusters and executables.</summary>
    public class SupervisionProjectRecord : BaseProjectRecord
    {
        public List<SupervisionPageContainer> PageContainers { get; set; }

        public List<SupervisionCluster> Clusters { get; set; }

        /// <summary>
        /// IList, as with ControlExecutables on the control side.
        /// </summary>
        public IList<SupervisionExecutable> SupervisionExecutables { get; set; }
    }

    public class SupervisionPageContainer
    {
        public string Identifier { get; set; }

        public List<SupervisionFacet> Facets { get; set; }
    }

    public class SupervisionCluster
    {
        public string Identifier { get; set; }

        /// <summary>
        /// Each server kind in a cluster has its own record type derived from SupervisionServer.
        /// </summary>
        public List<SupervisionTagContainer> TagContainers { get; set; }

        public List<SupervisionClient> Clients { get; set; }

        public List<SupervisionAlarmServer> AlarmServers { get; set; }

        public List<SupervisionReportServer> ReportServers { get; set; }

        public List<SupervisionTrendServer> TrendServers { get; set; }

        public List<SupervisionIOServer> IOServers { get; set; }
    }

    public class SupervisionTagContainer
    {
        public string TagContainerIdentifier { get; set; }

        public string ClusterIdentifier { get; set; }

        public string Description { get; set; }

        public string GeneratedOn { get; set; }

        /// <summary>
        /// ScanTime and GeneratedOn are strings; no unit or format is enforced here.
        /// </summary>
        public string ScanTime { get; set; }

        public string Protocol { get; set; }

        public string DirectTCPIPAddressingMode { get; set; }

        public string SupportsOptimizedModbusFrames { get; set; }

        /// <summary>
        /// Names of I/O devices, not SupervisionIODevice records; the full device records hang
        /// under SupervisionIOServer.IODevices.
        /// </summary>
        public List<string> IODevices { get; set; }

        public string AssociatedControlProject { get; set; }

        public List<SupervisionFacet> Facets { get; set; }
    }

    public class SupervisionClient
    {
        public string Identifier { get; set; }

        public string Description { get; set; }
    }

    /// <summary>A server of a supervision cluster.</summary>
    public class SupervisionServer
    {
        public string Identifier { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Port and LegacyPort are strings, so an unset port is null rather than 0.
        /// </summary>
        public string Port { get; set; }

        public string LegacyPort { get; set; }

        public string Mode { get; set; }
    }

    public class SupervisionAlarmServer : SupervisionServer
    {
        /// <summary>
        /// Only the alarm server adds fields; report and trend servers carry just the five base
        /// fields.
        /// </summary>
        public string DatabasePort { get; set; }

        public string ExtendedMemory { get; set; }
    }

    public class SupervisionReportServer : SupervisionServer
    {
    }

    public class SupervisionTrendServer : SupervisionServer
    {
    }

    public class SupervisionIOServer : SupervisionServer
    {
        /// <summary>
        /// Boards list ports, and each port names its devices by string, while IODevices holds the
        /// device records, which in turn name their TagContainer and Port by string.
        /// </summary>
        public List<SupervisionBoard> Boards { get; set; }

        public List<SupervisionIODevice> IODevices { get; set; }
    }

    public class SupervisionBoard
    {
        public string Identifier { get; set; }

        public string Description { get; set; }

        public string Protocol { get; set; }

        public string Address { get; set; }

        public List<SupervisionPort> Ports { get; set; }
    }

    public class SupervisionPort
    {
        public string Identifier { get; set; }

        public string Description { get; set; }

        public string PortNumber { get; set; }

        public string SpecialOpt { get; set; }

        public List<string> IODevices { get; set; }
    }

    public class SupervisionIODevice
    {
        public string Identifier { get; set; }

        public string Address { get; set; }

        public string StartupMode { get; set; }

        public string Priority { get; set; }

        public string Memory { get; set; }

        public string TagContainer { get; set; }

        public string Port { get; set; }
    }

    public class SupervisionExecutable
    {
        public string Identifier { get; set; }

        public List<SupervisionCommunicationMapping> CommunicationMappings { get; set; }

        public List<SupervisionServiceMapping> ServiceMappings { get; set; }
    }

    public class SupervisionCommunicationMapping
    {
        public string IODevice { get; set; }

        public string TopologicalEntity { get; set; }

        public string DataServer { get; set; }

        /// <summary>
        /// ModbusUnitID is text as well, with no range check here.
        /// </summary>
        public string ModbusUnitID { get; set; }
    }

    public class SupervisionServiceMapping
    {
        public string Service { get; set; }

        public string Engine { get; set; }
    }

    /// <summary>The projects of a system a report can describe.</summary>
    public class ProjectReportItems
    {
        public List<ControlProjectRecord> ControlProjectRecords { get; set; }

        public List<SupervisionProjectRecord> SupervisionProjectRecords { get; set; }
    }

    /// <summary>The application folders, instances and asset workspaces of a system.</summary>
    public class ApplicationReportItems
    {
        public List<FolderInfo> FolderRecords { get; set; }

        public List<ApplicationInstanceInfo> InstanceRecords { get; set; }

        public List<AssetWorkSpace> AssetWorkSpaces { get; set; }
    }

    public class FolderInfo
    {
        public string Identifier { get; set; }

        public string Description { get; set; }

        public string FullPath { get; set; }

        public string Alias { get; set; }

        public string Area { get; set; }

        public bool IsSelected { get; set; }

        /// <summary>
        /// Folders nest through SubfolderInfo into a tree of any depth, and each level lists its
        /// own instance records.
        /// </summary>
        public List<FolderInfo> SubfolderInfo { get; set; }

        public List<ApplicationInstanceInfo> InstanceRecords { get; set; }
    }

    /// <summary>An application instance: where it lies, its template, modified parameters and links.</summary>
    public class ApplicationInstanceInfo
    {
        public long Key { get; set; }

        public string Identifier { get; set; }

        public string Description { get; set; }

        public string FullPath { get; set; }

        public string TemplateIdentifier { get; set; }

        public string TemplateVersion { get; set; }

        public string Area { get; set; }

        /// <summary>
        /// X and Y are doubles and default to 0 when unset.
        /// </summary>
        public double X { get; set; }

        public double Y { get; set; }

        /// <summary>
        /// The three flags default to false when a builder leaves them unset.
        /// </summary>
        public bool IsDisabledFiltered { get; set; }

        public bool IsUnlinkedFiltered { get; set; }

        public bool IsSelected { get; set; }

        public List<ApplicationInstanceParameter> ModifiedParameters { get; set; }

        public List<InterfaceLink> InterfaceLinks { get; set; }
    }

    public class ApplicationInstanceParameter
    {
        public string FullPath { get; set; }

        public string Name { get; set; }

        public string Category { get; set; }

        public string Description { get; set; }

        public string Value { get; set; }
    }

    public class InterfaceLink
    {
        public string SourceInstanceName { get; set; }

        public string SourceInterfaceIdentifier { get; set; }

        public string DestinationInstanceName { get; set; }

        public string DestinationInterfaceIdentifier { get; set; }
    }

    public class AssetWorkSpace
    {
        public string Identifier { get; set; }

        public string Location { get; set; }

        public List<ApplicationInstanceInfo> ApplicationInstances { get; set; }
    }

    /// <summary>A template of the catalog.</summary>
    public class BaseTemplateRecord
    {
        public string Identifier { get; set; }

        public string Type { get; set; }

        public string Version { get; set; }

        public string State { get; set; }

        public string Description { get; set; }

        public string Location { get; set; }

        /// <summary>
        /// Used is a string, not a bool.
        /// </summary>
        public string Used { get; set; }
    }

    /// <summary>A change of a global template.</summary>
    public class ChangeHistoryRecord
    {
        public long Key { get; set; }

        public string Identifier { get; set; }

        public string Version { get; set; }

        public string Action { get; set; }

        public string Description { get; set; }

        public string State { get; set; }

        public string Author { get; set; }

        /// <summary>
        /// Date is preformatted text, so sorting by it compares strings.
        /// </summary>
        public string Date { get; set; }
    }

    /// <summary>An entity of the topology, its template, state, equipments and properties.</summary>
    public class TopologyEntityRecord
    {
        public long Id { get; set; }

        public string Identifier { get; set; }

        public string Instance { get; set; }

        public string Template { get; set; }

        public string Version { get; set; }

        public string State { get; set; }

        public string Description { get; set; }

        public string Area { get; set; }

        public string StationNodeName { get; set; }

        /// <summary>
        /// Equipments holds EquipmentRecord, itself a TopologyEntityRecord, so an equipment can
        /// carry its own equipments and properties, nesting without limit.
        /// </summary>
        public List<EquipmentRecord> Equipments { get; set; }

        /// <summary>
        /// Typed by the base class; StationNodeProperties and DeviceIOProperties add no fields.
        /// </summary>
        public TopologyEntityProperties Properties { get; set; }
    }

    /// <summary>
    /// Equipment, station node and device I/O records add nothing, so only their type tells the
    /// kind of entity.
    /// </summary>
    public class EquipmentRecord : TopologyEntityRecord
    {
    }

    public class StationNodeRecord : TopologyEntityRecord
    {
    }

    public class DeviceIORecord : TopologyEntityRecord
    {
    }

    public class EthernetNetworkRecord : TopologyEntityRecord
    {
        /// <summary>
        /// The Ethernet network is the only entity that adds a field: its physical links to other
        /// instances' interfaces.
        /// </summary>
        public List<PhysicalConnectionsRecord> PhysicalConnections { get; set; }
    }

    public class PhysicalConnectionsRecord
    {
        public string PhysicalInterfaceLink { get; set; }

        public string DestinationInstance { get; set; }

        public string Interface { get; set; }
    }

    public class TopologyEntityProperties
    {
        public string Identifier { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string Area { get; set; }

        public string ControllerFamily { get; set; }

        public string PasswordProtection { get; set; }

        public string SafetyPasswordProtection { get; set; }

        /// <summary>
        /// IPAddress and SubnetMask are strings, not parsed addresses; no format check is made
        /// here.
        /// </summary>
        public string IPAddress { get; set; }

        public string SubnetMask { get; set; }

        public string ComputerName { get; set; }
    }

    public class StationNodeProperties : TopologyEntityProperties
    {
    }

    public class DeviceIOProperties : TopologyEntityProperties
    {
    }
}
