/*
 * Connects the project domain to report generation. It answers support queries for the "Project"
 * domain and builds project report data. To do that, it loads ProjectReportData inside an
 * execution-context scope for the given system's namespace.
 */
using System;
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;
using JaldeMex.ProcessExpert.Project.Extensions;
using JaldeMex.ProcessExpert.Systems;
using JaldeMex.ProcessExpert.Systems.ReportGeneration;
using JaldeMex.ProcessExpert.Project.Interfaces;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;

namespace JaldeMex.ProcessExpert.Project.Extensions
{
    public class ProjectReportGeneratorExtension : IReportGeneratorExtensions, IServerExtension
    {
        /// <summary>
        /// Exact, case-sensitive comparison; any other string, including null, returns false.
        /// </summary>
        public bool isSupported(string domain)
        {
            if (domain == "Project")
            {
                return true;
            }

            return false;
        }

        #region Application report

        public IApplicationReportData GetApplicationReportData(PeSystem system)
        {
            throw new NotImplementedException();
        }

        #endregion

        #region Template report

        public IGlobalTemplateReportData GetGlobalTemplatizationReportData(PeSystem System)
        {
            throw new NotImplementedException();
        }

        #endregion

        #region Topology report

        public ITopologyReportData GetTopologyReportData(PeSystem System)
        {
            throw new NotImplementedException();
        }

        #endregion

        #region Project report

        public IProjectReportData GetProjectReportData(PeSystem System)
        {
            IProjectReportData projRepData = new ProjectReportData();

            // The system's Namespace doubles as the database name, so the records come from that
            // system's database rather than the caller's context.
            string dbName = System.Namespace;
            SvcExecutionContext.Current.ServiceHub.CreateNewExecutionContextScope(dbName).ExecuteRequest(() =>
                {
                    ProjectReportData projectReportData = (ProjectReportData)projRepData;
                    // Must run inside the scope because loading reads from the current context's
                    // data provider.
                    projectReportData.LoadProjectReportData();
                });

            return projRepData;
        }

        #endregion
    }
}
