/*
 * Supplies report data for the global template domain: a persistible entity that loads an XML
 * catalog once per instance, builds change-history records from the global change log, and locks
 * the report-generation hierarchy on the root. LoadGlobalTemplateReportData must run before
 * Catalog holds anything. GetChangeHistoryRecords reads changes inside a separate execution scope
 * and keeps at most the three newest records for each identifier and version pair.
 */
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Systems.ReportGeneration;

using System.Xml.Linq;
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;
using System;
using System.Collections.Generic;
using System.Linq;
using JaldeMex.ProcessExpert.Systems;
using JaldeMex.ProcessExpert.FoundationEssentials.Reporting;
using JaldeMex.ProcessExpert.Core.Helper;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;

namespace JaldeMex.ProcessExpert.Templatization.Extensions
{
    [Persistible]
    public class GlobalTemplateReportData : Entity, IGlobalTemplateReportData
    {
        /// <summary>
        /// Guards the catalog load so repeated calls reuse the first result; nothing resets it, so
        /// a later call with another database name still leaves the first catalog in place.
        /// </summary>
        private bool IsLoaded = false;

        public XElement Catalog { get; set; }
        public void LoadGlobalTemplateReportData(string database)
        {
            if (!this.IsLoaded)
            {
                Catalog = Domain.GetCatalog(new List<object>(new Object[] { Root.Instance }), database);
                this.IsLoaded = true;
            }
        }
        public IList<ChangeHistoryRecord> GetChangeHistoryRecords()
        {
            IList<ChangeHistoryRecord> changeHistoryRecords = new List<ChangeHistoryRecord>();
            IEnumerable<Change> globalChanges = null;
            string systemIdentifier = "GLOBAL";
            // Changes are read inside a new execution context scope named GLOBAL, so the data
            // provider queried is the one current in that scope, not the caller's.
            SvcExecutionContext.Current.ServiceHub.CreateNewExecutionContextScope(systemIdentifier).ExecuteRequest(() =>
            {
                globalChanges = SvcExecutionContext.Current.DataProvider.All<Change>();
            });

            if (globalChanges != null)
            {
                // Identifiers starting with $ are dropped, the rest grouped by identifier and
                // version, and each group ordered newest first and cut to three; e.g. five changes
                // to one identifier at version 2 yield only their three latest.
                var results =
                    (from ch in (from c in globalChanges
                                 where !c.Identifier.StartsWith("$")
                                 select c)
                     group ch by new { ch.Identifier, ch.Version })
                    .Select(r => new { Records = r.OrderByDescending(y => y.DateTime).Take(3) });

                if (results != null && results.Any())
                {                    
                    foreach (var result in results)
                    {
                        foreach (var record in result.Records)
                        {
                            // Version, State and DateTime are flattened to text with
                            // Convert.ToString, so the date text follows the current culture.
                            ChangeHistoryRecord changeHistoryRecord = new ChangeHistoryRecord();
                            changeHistoryRecord.Identifier = record.Identifier;
                            changeHistoryRecord.Action = record.Action;
                            changeHistoryRecord.Description = record.Description;
                            changeHistoryRecord.Version = Convert.ToString(record.Version);
                            changeHistoryRecord.State = Convert.ToString(record.State);
                            changeHistoryRecord.Author = record.User;
                            changeHistoryRecord.Date = Convert.ToString(record.DateTime);
                            changeHistoryRecords.Add(changeHistoryRecord);
                        } 
                    }
                      
                }
            }
            return changeHistoryRecords;
        }

        public void LockGlobalTemplateEditor()
        {
            Root.Instance.LockHierarchy("Report Generation");
        }
    }
}
