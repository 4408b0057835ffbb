/*
 * Persisted, externalizable entity contract for project report data, holding ProjectReportItems
 * and a loader, plus per-project lookups for control and supervision projects.
 */
using System.Collections.Generic;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.FoundationEssentials.Reporting;
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;

namespace JaldeMex.ProcessExpert.Systems.ReportGeneration
{
    [DataInterface]
    [Persistible]
    public interface IProjectReportData : IEntity, IExternalizable
    {
        ProjectReportItems ProjectReportItems { get; set; }

        void LoadProjectReportData();

        /// <summary>
        /// Each lookup pairs a project key with a database name, so the key is resolved against
        /// that database; projects come back as BaseProjectRecord and their section, page and tag
        /// details as lists of strings.
        /// </summary>
        BaseProjectRecord GetControlProject(long projectKey, string database);
        
        List<string> GetControlSectionReport(long projectKey, string database);
        
        BaseProjectRecord GetSupervisionProject(long projectKey, string database);
        
        List<string> GetSupervisionPageReport(long projectKey, string database);
        
        List<string> GetSupervisionTagReport(long projectKey, string database);
    }
}
