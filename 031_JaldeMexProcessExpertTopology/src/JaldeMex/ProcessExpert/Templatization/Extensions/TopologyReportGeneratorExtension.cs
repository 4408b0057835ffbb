/*
 * Plugs topology reporting into report generation. The extension answers true only for the exact,
 * case-sensitive domain "Topology". Of its data factories only GetTopologyReportData is
 * implemented; the other three throw NotImplementedException.
 */
using System;
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;
using JaldeMex.ProcessExpert.Systems;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Systems.ReportGeneration;
using JaldeMex.ProcessExpert.Templatization.Extensions;

namespace JaldeMex.ProcessExpert.Templatization.Extensions
{
    public class TopologyReportGeneratorExtension : IReportGeneratorExtensions
    {
        public bool isSupported(string domain)
        {
            if (domain == "Topology")
                return true;

            return false;
        }

        public IApplicationReportData GetApplicationReportData(PeSystem system)
        {
            throw new NotImplementedException();
        }

        public IGlobalTemplateReportData GetGlobalTemplatizationReportData(PeSystem System)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Opens the scope with the system's Namespace, so the catalog loads against that system's
        /// data. A new TopologyReportData is created on each call, so every caller gets its own
        /// one-time load.
        /// </summary>
        public ITopologyReportData GetTopologyReportData(PeSystem system)
        {
            ITopologyReportData topologyReportData = new TopologyReportData();
            string type = system.Namespace;
            SvcExecutionContext.Current.ServiceHub.CreateNewExecutionContextScope(type).ExecuteRequest(delegate
            {
                topologyReportData.LoadTopologyReportData();
            });
            return topologyReportData;
        }

        public IProjectReportData GetProjectReportData(PeSystem System)
        {
            throw new NotImplementedException();
        }
    }
}
