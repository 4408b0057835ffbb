/*
 * Routes requests for application, topology, project and global-template report data to pluggable
 * extensions. A single lazily built instance loads the IReportGeneratorExtensions registered for
 * this type from the current service execution context. Each Get method then delegates to the
 * first loaded extension that supports a fixed category string, or returns null when none does.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace JaldeMex.ProcessExpert.Systems.ReportGeneration
{
    public class ReportGeneratorBroker
    {
        /// <summary>
        /// Filled by Initialize, and its order decides which extension wins when several support
        /// the same category.
        /// </summary>
        List<IReportGeneratorExtensions> ReportGeneratorExtensions = new List<IReportGeneratorExtensions>();

        #region Constructor
        private ReportGeneratorBroker()
        {
        }

        #endregion

        #region Singleton implementation

        private static readonly object SyncRoot = new object();
        /// <summary>
        /// With the default Lazy mode the factory runs once even under concurrent first access, so
        /// Initialize completes before any caller sees the instance.
        /// </summary>
        private static Lazy<ReportGeneratorBroker> lazyInstance = new Lazy<ReportGeneratorBroker>(() =>
        {
            ReportGeneratorBroker broker = new ReportGeneratorBroker();
            broker.Initialize();
            return broker;
        });
        public static ReportGeneratorBroker Instance
        {
            get
            {
                // Initialize runs once, inside the Lazy factory, when the instance is first built.
                ReportGeneratorBroker instance = lazyInstance.Value;
                return instance;
            }
        }
        #endregion
        /// <summary>
        /// Appends rather than replaces, so a further call adds the same extensions again after the
        /// first set.
        /// </summary>
        public void Initialize()
        {
            ReportGeneratorExtensions.AddRange(FoundationEssentials.Services.SvcExecutionContext.Current.ServiceHub.ExtensionManager.GetExtension<IReportGeneratorExtensions>(typeof(ReportGeneratorBroker)));
        }

        public IApplicationReportData GetApplicationReportData(PeSystem system)
        {
            // Returns null when the list is empty or no extension accepts "Application".
            IReportGeneratorExtensions reportGeneratorExtensions = ReportGeneratorExtensions.FirstOrDefault(i => i.isSupported("Application"));
            if (reportGeneratorExtensions != null)
                return reportGeneratorExtensions.GetApplicationReportData(system);
            return null;
        }

        public ITopologyReportData GetTopologyReportData(PeSystem system)
        {
            IReportGeneratorExtensions reportGeneratorExtensions = ReportGeneratorExtensions.FirstOrDefault(i => i.isSupported("Topology"));
            if (reportGeneratorExtensions != null)
                return reportGeneratorExtensions.GetTopologyReportData(system);
            return null;
        }

        public IProjectReportData GetProjectReportData(PeSystem system)
        {
            IReportGeneratorExtensions reportGeneratorExtensions = ReportGeneratorExtensions.FirstOrDefault(i => i.isSupported("Project"));

            if (reportGeneratorExtensions != null)
                return reportGeneratorExtensions.GetProjectReportData(system);
            return null;
        }

        public IGlobalTemplateReportData GetGlobalTemplateReportData(PeSystem system)
        {
            // The "GlobalTemplate" category is served by GetGlobalTemplatizationReportData.
            IReportGeneratorExtensions reportGeneratorExtensions = ReportGeneratorExtensions.FirstOrDefault(i => i.isSupported("GlobalTemplate"));

            if (reportGeneratorExtensions != null)
                return reportGeneratorExtensions.GetGlobalTemplatizationReportData(system);
            return null;
        }
    }
}
