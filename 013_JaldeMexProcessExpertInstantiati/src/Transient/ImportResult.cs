/*
 * Collects the outcome of an import as four per-category counters (folders, instances, links,
 * workspace) plus lists of the ids of modified, deleted and linked items. The constructor creates
 * every summary and list, so callers can add to them without null checks. Add folds another result
 * into this one by summing only the four summaries. The id lists and TemplateLocked are left as
 * they are.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;

namespace JaldeMex.ProcessExpert.Instantiation.Transient
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Instantiation.Transient")]
    public class ImportResult : ResultSummary
    {
        public ImportResult()
        {
            this.InstancesSummaryInfo = new ImportSummary();
            this.FoldersSummaryInfo = new ImportSummary();
            this.LinksSummaryInfo = new ImportSummary();
            this.WorkSpaceSummaryInfo = new ImportSummary();

            ModifiedItems = new List<long>();
            DeletedItems = new List<long>();

            LinkedItems = new List<long>();
        }

        [DataMember]
        public List<long> ModifiedItems { get; set; }

        [DataMember]
        public List<long> DeletedItems { get; set; }

        [DataMember]
        public List<long> LinkedItems { get; set; }

        [DataMember]
        public ImportSummary FoldersSummaryInfo { get; set; }

        [DataMember]
        public ImportSummary InstancesSummaryInfo { get; set; }

        [DataMember]
        public ImportSummary LinksSummaryInfo { get; set; }

        [DataMember]
        public ImportSummary WorkSpaceSummaryInfo { get; set; }

        /// <summary>
        /// This property has no DataMember attribute, so the data contract serializer does not
        /// include it.
        /// </summary>
        public bool TemplateLocked { get; set; }

        /// <summary>
        /// Both item and its four summaries must be non-null. For example, a
        /// FoldersSummaryInfo.Created of 2 here plus 3 in item gives 5.
        /// </summary>
        public void Add(ImportResult item)
        {
            this.FoldersSummaryInfo.Add(item.FoldersSummaryInfo);
            this.InstancesSummaryInfo.Add(item.InstancesSummaryInfo);
            this.LinksSummaryInfo.Add(item.LinksSummaryInfo);
            this.WorkSpaceSummaryInfo.Add(item.WorkSpaceSummaryInfo);
        }
    }
}
