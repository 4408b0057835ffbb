/*
 * Report-generator extension that answers only for the GlobalTemplate domain and supplies global
 * templatization report data, while application, topology and project report data requests throw
 * NotImplementedException. GetGlobalTemplatizationReportData builds a fresh
 * GlobalTemplateReportData and loads its catalog before returning it.
 */
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;
using JaldeMex.ProcessExpert.Systems;
using JaldeMex.ProcessExpert.Systems.ReportGeneration;
using System;

namespace JaldeMex.ProcessExpert.Templatization.Extensions
{

    public class GlobalTemplateReportGeneratorExtension : IReportGeneratorExtensions, IServerExtension
    {
        /// <summary>
        /// method to check if the Extension is supported in the given domain
        /// </summary>
        /// <param name="domain">domain string</param>
        /// <returns>if supported return true</returns>
        public bool isSupported(string domain)
        {
            // The comparison is exact and case-sensitive, so any other spelling or casing is
            // unsupported.
            if (domain == "GlobalTemplate")
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public IApplicationReportData GetApplicationReportData(PeSystem system)
        {
            throw new NotImplementedException();
        }

        public IGlobalTemplateReportData GetGlobalTemplatizationReportData(PeSystem System)
        {
            // A new instance per call means each request loads its own catalog; the system's
            // Namespace is passed as the database name.
            GlobalTemplateReportData globalTemplateReportData = new GlobalTemplateReportData();
            ((IGlobalTemplateReportData)globalTemplateReportData).LoadGlobalTemplateReportData(System.Namespace);
            return globalTemplateReportData;
        }
        public ITopologyReportData GetTopologyReportData(PeSystem System)
        {
            throw new NotImplementedException();
        }
        public IProjectReportData GetProjectReportData(PeSystem System)
        {
            throw new NotImplementedException();
        }
    }
}
