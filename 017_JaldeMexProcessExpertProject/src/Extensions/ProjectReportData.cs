/*
 * Builds project report data. Once loaded, a persistible entity holds lightweight records of each
 * control project in the current data provider, and of each supervision project unless the lite
 * product is installed; each record has only an identifier and a key. The other methods each open
 * one project by key inside a new execution-context scope for the given database. They then ask
 * the project, through its reportable interface, for a full record or a list of strings. The
 * private flag matters only to loading; the per-project methods work without a prior load.
 */
using System;
using System.Collections.Generic;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.FoundationEssentials.Reporting;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Project.Interfaces;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using JaldeMex.ProcessExpert.Systems.ReportGeneration;
using JaldeMex.ProcessExpert.Branding;

namespace JaldeMex.ProcessExpert.Project.Extensions
{
    [Persistible]
    public class ProjectReportData : Entity, IProjectReportData
    {
        /// <summary>
        /// Null until LoadProjectReportData runs; the supervision list is not filled when the lite
        /// product is installed.
        /// </summary>
        public ProjectReportItems ProjectReportItems { get; set; }

        /// <summary>
        /// Never reset, so after the first successful load later calls keep that snapshot and
        /// projects added afterwards are not picked up by this instance.
        /// </summary>
        private bool IsLoaded;

        public void LoadProjectReportData()
        {
            if (IsLoaded == false)
            {
                // A fresh container replaces whatever ProjectReportItems held before the first
                // load.
                ProjectReportItems = new ProjectReportItems();
                ProjectReportItems.ControlProjectRecords = new List<ControlProjectRecord>();

                // Reads from the data provider of the current execution context, so the caller
                // must already be in a scope for the wanted database; GetProjectReportData sets
                // that up.
                foreach (ControlProject cp in SvcExecutionContext.Current.DataProvider.All<ControlProject>())
                {
                    ProjectReportItems.ControlProjectRecords.Add(new ControlProjectRecord() { Identifier = cp.Identifier, Key = cp.Key });
                }

                // In the lite edition supervision projects are skipped entirely, leaving only
                // control project records.
                if (!BrandingResourceMapper.IsInstalledProductLite)
                {
                    ProjectReportItems.SupervisionProjectRecords = new List<SupervisionProjectRecord>();

                    foreach (SupervisionProject sp in SvcExecutionContext.Current.DataProvider.All<SupervisionProject>())
                    {
                        ProjectReportItems.SupervisionProjectRecords.Add(new SupervisionProjectRecord() { Identifier = sp.Identifier, Key = sp.Key });
                    }
                }
                // Set only after both lists are filled; if enumeration throws, the flag stays
                // false and the next call rebuilds from scratch.
                IsLoaded = true;
            }
        }

        /// <summary>
        /// Returns null when no control project has the key or the project yields no record;
        /// otherwise the record carries the requested key and the control executables gathered by
        /// the export/import broker.
        /// </summary>
        public BaseProjectRecord GetControlProject(long projectKey, string database)
        {
            BaseProjectRecord projRep = null;
            try
            {
                // The lambda runs in a scope bound to the named database, so Open and the broker
                // read that database rather than the caller's current one; projRep is captured and
                // assigned inside it.
                SvcExecutionContext.Current.ServiceHub.CreateNewExecutionContextScope(database).ExecuteRequest(() =>
                {
                    ControlProject project = SvcExecutionContext.Current.DataProvider.Open<ControlProject>(projectKey);
                    if (project != null)
                    {
                        projRep = ((IReportable)project).GetProjectRecord();
                        if (projRep != null)
                        {
                            // Key is set to the requested key; the cast on the next line throws
                            // InvalidCastException if the project returns any other record type.
                            projRep.Key = projectKey;
                            ((ControlProjectRecord)projRep).ControlExecutables = ExportImportBroker.Instance.GetControlExecutables(project);
                        }
                    }
                });
            }
            catch (AbortException ae)
            {
                throw ae;
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return projRep;
        }

        /// <summary>
        /// Returns the file names of the control project's participant report; an unknown key
        /// yields the initial empty list, not null.
        /// </summary>
        public List<string> GetControlSectionReport(long projectKey, string database)
        {
            var reportFileNames = new List<string>();

            try
            {
                SvcExecutionContext.Current.ServiceHub.CreateNewExecutionContextScope(database).ExecuteRequest(() =>
                {
                    ControlProject project = SvcExecutionContext.Current.DataProvider.Open<ControlProject>(projectKey);
                    if (project != null)
                    {
                        // Replaces the empty list outright, so the caller gets exactly what the
                        // project returns.
                        reportFileNames = ((IReportable)project).GetParticipantReport();
                    }
                });
            }
            catch (AbortException ae)
            {
                throw ae;
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return reportFileNames;
        }

        /// <summary>
        /// Same flow as GetControlProject, but for a supervision project, attaching supervision
        /// executables and casting to SupervisionProjectRecord.
        /// </summary>
        public BaseProjectRecord GetSupervisionProject(long projectKey, string database)
        {
            BaseProjectRecord projRep = null;
            try
            {
                SvcExecutionContext.Current.ServiceHub.CreateNewExecutionContextScope(database).ExecuteRequest(() =>
                {
                    SupervisionProject project = SvcExecutionContext.Current.DataProvider.Open<SupervisionProject>(projectKey);
                    if (project != null)
                    {
                        projRep = ((ISupervisionReportable)project).GetProjectRecord();
                        if (projRep != null)
                        {
                            projRep.Key = projectKey;
                            ((SupervisionProjectRecord)projRep).SupervisionExecutables = ExportImportBroker.Instance.GetSupervisionExecutables(project);
                        }
                    }
                });
            }
            catch (AbortException ae)
            {
                throw ae;
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return projRep;
        }

        /// <summary>
        /// Participant report of a supervision project opened in the named database; an unknown key
        /// yields an empty list.
        /// </summary>
        public List<string> GetSupervisionPageReport(long projectKey, string database)
        {
            List<string> reportFileNames = new List<string>();

            try
            {
                SvcExecutionContext.Current.ServiceHub.CreateNewExecutionContextScope(database).ExecuteRequest(() =>
                {
                    SupervisionProject project = SvcExecutionContext.Current.DataProvider.Open<SupervisionProject>(projectKey);
                    if (project != null)
                    {
                        reportFileNames = ((ISupervisionReportable)project).GetParticipantReport();
                    }
                });
            }
            catch (AbortException ae)
            {
                throw ae;
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return reportFileNames;
        }

        /// <summary>
        /// Returns the project's supervision tag strings in reportFileNames; an unknown key yields
        /// an empty list.
        /// </summary>
        public List<string> GetSupervisionTagReport(long projectKey, string database)
        {
            List<string> reportFileNames = new List<string>();

            try
            {
                SvcExecutionContext.Current.ServiceHub.CreateNewExecutionContextScope(database).ExecuteRequest(() =>
                {
                    SupervisionProject project = SvcExecutionContext.Current.DataProvider.Open<SupervisionProject>(projectKey);
                    if (project != null)
                    {
                        reportFileNames = ((ISupervisionReportable)project).GetSupervisionTags();
                    }
                });
            }
            catch (AbortException ae)
            {
                throw ae;
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return reportFileNames;
        }
    }
}
