/*
 * Persisted, externalizable entity contract for global-template report data: an XML Catalog
 * element, a loader taking a database name, a source of ChangeHistoryRecord entries, and a call
 * that locks the global template editor.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.FoundationEssentials.Reporting;
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;

namespace JaldeMex.ProcessExpert.Systems.ReportGeneration
{
    [Persistible]
    [DataInterface]
    public interface IGlobalTemplateReportData : IEntity, IExternalizable
    {
        XElement Catalog { get; set; }

        void LoadGlobalTemplateReportData(string database);

        IList<ChangeHistoryRecord> GetChangeHistoryRecords();

        void LockGlobalTemplateEditor();
    }
}
