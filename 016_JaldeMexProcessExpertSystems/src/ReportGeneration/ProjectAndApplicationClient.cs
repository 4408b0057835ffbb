/*
 * Data contracts for report generation, all in one contract namespace and holding no logic. Four
 * explorer replies (catalog, application, project, topology) pair Show flags with lists of
 * selected records, and ReportFeedbackReply bundles them with the SystemReportDetails settings.
 * FetchReportDataResult carries application and project report items plus template and topology
 * catalogs as XML, and GenerateReportResult carries a report path and lists of participant
 * reports; both extend Result.
 */
using System.Xml.Linq;
using System.Collections.Generic;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Reporting;

namespace JaldeMex.ProcessExpert.Systems.ReportGeneration
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Systems.ReportGeneration")]
    public class CatalogReply
    {
        [DataMember]
        public bool ShowChangeHistory { get; set; }

        [DataMember]
        public bool ShowUsedTemplates { get; set; }

        [DataMember]
        public IList<BaseTemplateRecord> SelectedBaseTemplateRecords { get; set; }
    }

    /// <summary>
    /// Application selections come in three lists, instances, folders and asset workspaces, each
    /// with its own record type.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Systems.ReportGeneration")]
    public class ApplicationExplorerReply
    {
        [DataMember]
        public bool ShowAssetWorkSpaces { get; set; }

        [DataMember]
        public bool ShowInterfaceLinks { get; set; }

        [DataMember]
        public bool ShowParameters { get; set; }

        [DataMember]
        public IList<ApplicationInstanceInfo> SelectedInstanceRecords { get; set; }
        [DataMember]
        public IList<FolderInfo> SelectedFolderRecords { get; set; }

        [DataMember]
        public IList<AssetWorkSpace> SelectedWorkSpaceRecords { get; set; }
    }

    [DataContract(Namespace = "JaldeMex.ProcessExpert.Systems.ReportGeneration")]
    public class ProjectExplorerReply
    {
        [DataMember]
        public bool ShowControlProjectAssignments { get; set; }

        [DataMember]
        public bool ShowControlProjectSections { get; set; }

        [DataMember]
        public bool ShowSupProjectAssignments { get; set; }

        [DataMember]
        public bool ShowSupProjectGenies { get; set; }

        [DataMember]
        public bool ShowSupProjectPages { get; set; }

        [DataMember]
        public bool ShowSupProjectTags { get; set; }

        [DataMember]
        public IList<ControlProjectRecord> SelectedControlProjectRecords { get; set; }

        [DataMember]
        public IList<SupervisionProjectRecord> SelectedSupervisionProjectRecords { get; set; }
    }

    [DataContract(Namespace = "JaldeMex.ProcessExpert.Systems.ReportGeneration")]
    public class TopologyExplorerReply
    {

        [DataMember]
        public bool ShowController { get; set; }

        [DataMember]
        public bool ShowStationNode { get; set; }

        [DataMember]
        public bool ShowPRMDevice { get; set; }

        [DataMember]
        public bool ShowEthernetNetwork { get; set; }

        [DataMember]
        public bool ShowDeviceIO { get; set; }

        [DataMember]
        public bool ShowAdvantys { get; set; }

        /// <summary>
        /// Controller, PRM and STB island selections share the TopologyEntityRecord element type,
        /// so the list a record sits in is the only thing here that tells them apart.
        /// </summary>
        [DataMember]
        public IList<TopologyEntityRecord> SelectedControllerRecords { get; set; }

        [DataMember]
        public IList<StationNodeRecord> SelectedStationNodeRecords { get; set; }

        [DataMember]
        public IList<TopologyEntityRecord> SelectedPRMRecords { get; set; }

        [DataMember]
        public IList<EthernetNetworkRecord> SelectedEthernetNetworkRecords { get; set; }

        [DataMember]
        public IList<DeviceIORecord> SelectedDeviceIORecords { get; set; }
       
        [DataMember]
        public IList<TopologyEntityRecord> SelectedSTBIslandRecords { get; set; }
    }

    /// <summary>
    /// Only the five members marked DataMember travel with this contract;
    /// ReportGeneratedWithWarnings, ReportPath and the five report lists have no DataMember, so
    /// data contract serialization leaves them out.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Systems.ReportGeneration")]
    public class ReportFeedbackReply
    {
        /// <summary>
        /// The constructor sets nothing, so every list and reply starts as null until assigned.
        /// </summary>
        public ReportFeedbackReply()
        {
        }

        public bool ReportGeneratedWithWarnings { get; set; }

        public string ReportPath { get; set; }

        public System.Collections.Generic.List<string> CitectParticipantPageReports { get; set; }

        public System.Collections.Generic.List<string> CitectParticipantTagReports { get; set; }

        public System.Collections.Generic.List<string> UnityParticipantReports { get; set; }

        public System.Collections.Generic.List<string> AdvantysParticipantReports { get; set; }

        public System.Collections.Generic.List<string> ControllerParticipantReports { get; set; }

        /// <summary>
        /// SystemReportDetails lives in the parent Systems contract namespace, unlike the reply
        /// types in this file.
        /// </summary>
        [DataMember]
        public SystemReportDetails SystemReportDetails { get; set; }

        [DataMember]
        public ApplicationExplorerReply ApplicationReply { get; set; }

        [DataMember]
        public ProjectExplorerReply ProjectReply { get; set; }

        [DataMember]
        public TopologyExplorerReply TopologyReply { get; set; }

        [DataMember]
        public CatalogReply CatalogReply { get; set; }
    }

    [DataContract(Namespace = "JaldeMex.ProcessExpert.Systems.ReportGeneration")]
    public class FetchReportDataResult : Result
    {
        [DataMember]
        public ApplicationReportItems ApplicationReportItems { get; set; }

        [DataMember]
        public ProjectReportItems ProjectReportItems { get; set; }

        /// <summary>
        /// Catalogs are carried as raw XElement trees rather than typed records, so their shape is
        /// set by the code that builds and reads them.
        /// </summary>
        [DataMember]
        public XElement TemplateCatalog { get; set; }

        [DataMember]
        public XElement TopologyCatalog { get; set; }

    }

    /// <summary>
    /// Carries, as data members, the same ReportPath and five report lists that ReportFeedbackReply
    /// holds without serializing.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Systems.ReportGeneration")]
    public class GenerateReportResult : Result
    {
        [DataMember]
        public string ReportPath { get; set; }

        [DataMember]
        public List<string> CitectParticipantPageReports { get; set; }

        [DataMember]
        public List<string> CitectParticipantTagReports { get; set; }

        [DataMember]
        public List<string> UnityParticipantReports { get; set; }

        [DataMember]
        public List<string> AdvantysParticipantReports { get; set; }

        [DataMember]
        public List<string> ControllerParticipantReports { get; set; }
    }
}
