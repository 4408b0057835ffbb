/*
 * Gathers report data for a system in one call. Each of the four selection flags decides whether
 * the broker is asked for one section, and a section that is not selected stays null in the
 * result. The system comes from the serialized PeSystem property rather than from Target.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.Systems.ReportGeneration;

namespace JaldeMex.ProcessExpert.Systems.Commands
{
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Systems.Commands")]
	public class FetchReportData : StaticTargetCommand
	{
        /// <summary>
        /// Instace of PeSystem
        /// </summary>
        [DataMember]
        public PeSystem PeSystem { get; set; }

        /// <summary>
        /// is AppExplorer Selection
        /// </summary>
        [DataMember]
        public bool IsAppExplorerSelected { get; set; }

        /// <summary>
        /// is Project Explorer Selection
        /// </summary>
        [DataMember]
        public bool IsProjExplorerSelected { get; set; }

        /// <summary>
        /// is Topology Selection
        /// </summary>
        [DataMember]
        public bool IsTopoExplorerSelected { get; set; }

        /// <summary>
        /// is Global Template Selection
        /// </summary>
        [DataMember]
        public bool IsGlobalTemplateSelected { get; set; }


        public override bool CanExecute()
		{
			return true;
		}

		/// <summary>
		/// Marks the command enabled; CanExecute places no condition on running it.
		/// </summary>
		public override void Initialize()
		{
			IsEnabled = true;
		}

		public override Result Execute()
		{
            // Each branch calls the broker only when its flag is set. With only
            // IsTopoExplorerSelected true, GetTopologyReportData is the single call made, and the
            // application, project and template fields stay null. Success is reported whenever no
            // broker call throws.
            return new FetchReportDataResult
            {
                ApplicationReportItems = IsAppExplorerSelected ? ReportGeneratorBroker.Instance.GetApplicationReportData(PeSystem)
                                                                                                .ApplicationReportItems : null,
                ProjectReportItems = IsProjExplorerSelected ? ReportGeneratorBroker.Instance.GetProjectReportData(PeSystem)
                                                                                               .ProjectReportItems : null,
                TopologyCatalog = IsTopoExplorerSelected ? ReportGeneratorBroker.Instance.GetTopologyReportData(PeSystem).Catalog : null,
                TemplateCatalog = IsGlobalTemplateSelected ? ReportGeneratorBroker.Instance.GetGlobalTemplateReportData(PeSystem).Catalog : null,

                IsSuccess = true
            };
		}
    }
}
