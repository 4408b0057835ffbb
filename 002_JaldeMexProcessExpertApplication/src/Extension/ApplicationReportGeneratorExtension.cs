/*
 * Answers report requests for the "Application" domain. It creates an ApplicationReportData and
 * loads it inside an execution scope created for the system's namespace, so the folder and
 * workspace walk runs within that scope. The caller receives the same object that the scoped
 * request filled.
 */
using System;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;
using JaldeMex.ProcessExpert.Systems.ReportGeneration;

namespace JaldeMex.ProcessExpert.Application.Extension
{
    public class ApplicationReportGeneratorExtension : IReportGeneratorExtensions, IServerExtension
    {
        #region Override

        public bool isSupported(string domain)
        {
            // The match is exact and case-sensitive, so "application" returns false.
            if (domain == "Application")
            {
                return true;
            }
            return false;
        }

        public IApplicationReportData GetApplicationReportData(Systems.PeSystem system)
        {
            IApplicationReportData appReportData = new ApplicationReportData();

            var targetNamespace = system.Namespace;
            // The scope is keyed by the target system's namespace and not by the caller's current
            // context.
            var context = SvcExecutionContext.Current.ServiceHub.CreateNewExecutionContextScope(targetNamespace);
            context.ExecuteRequest(() =>
            {
                // The cast always succeeds, because appReportData was created as an
                // ApplicationReportData just above.
                var appReportDataToLoad = appReportData as ApplicationReportData;
                if (appReportDataToLoad != null)
                {
                    var appdata = appReportDataToLoad as ApplicationReportData;
                    appdata.LoadApplicationReportData();
                }
            });

            // Returns the object the request lambda loaded. A second LoadApplicationReportData
            // call on it would do nothing.
            return appReportData;
        }

        public IGlobalTemplateReportData GetGlobalTemplatizationReportData(Systems.PeSystem System)
        {
            throw new NotImplementedException();
        }

        public ITopologyReportData GetTopologyReportData(Systems.PeSystem System)
        {
            throw new NotImplementedException();
        }

        public IProjectReportData GetProjectReportData(Systems.PeSystem System)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
