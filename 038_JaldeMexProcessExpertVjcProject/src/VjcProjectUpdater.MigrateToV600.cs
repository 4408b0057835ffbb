/*
 * Rewrites SOCOID-keyed records from an exported project into the current project's bulk update by
 * queuing each old key in DeleteRecords and each re-keyed record in UpdateRecords. Source records
 * come from ExportProject and existing records come from CurrentProjectUpdate's DBF data. Each is
 * read once per table name and cached for the life of the object. Because the cache holds the same
 * dictionaries the callers change, a record re-keyed in place by one call is seen with its new
 * SOCOID by every later call. Further methods queue deletes for cluster, parameter and address
 * rows, remove source records that no generated element refers to, and copy a page's files and
 * rows.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Solver;
using JaldeMex.ProcessExpert.Vjc.Project.Helpers;
using JaldeMex.ProcessExpert.Vjc.Tools;
using JaldeMex.ProcessExpert.Vjc.Tools.Dbf;

namespace JaldeMex.ProcessExpert.Vjc.Project {
    public class VjcProjectImportReference {
        /// <summary>
        /// Both caches start empty and fill lazily, one entry per table name, the first time a
        /// table is read.
        /// </summary>
        public VjcProjectImportReference(Tools.VjcProject exportedVjcProject, VjcBulkUpdate exportedUpdates, VjcBulkUpdate projectUpdates) {
            ExportProject = exportedVjcProject;
            ExportProjectUpdate = exportedUpdates;
            CurrentProjectUpdate = projectUpdates;
            cachedTableData = new Dictionary<string, ICollection<IDictionary<string, string>>>();
            existingCachedTableData = new Dictionary<string, ICollection<IDictionary<string, string>>>();
        }

        /// <summary>
        /// Only GetUpdateTable, a table name and Content are read from this update. Deletes and
        /// updates go to CurrentProjectUpdate.
        /// </summary>
        public VjcBulkUpdate ExportProjectUpdate { get; private set; }

        public VjcBulkUpdate CurrentProjectUpdate { get; private set; }

        public Tools.VjcProject ExportProject { get; private set; }

        /// <summary>
        /// Static, so it is shared by every instance and serializes DeleteRecords.Add across all
        /// parallel loops in the process.
        /// </summary>
        private static readonly object lockobject = new object();

        /// <summary>
        /// A record matches when every key in values is present with an equal string (ordinal ==).
        /// An empty values therefore matches every record that has a SOCOID. The returned value is
        /// the old SOCOID of the last match, or an empty string if nothing matched.
        /// </summary>
        public string UpdatePesId(string tableName, long newPesId, Dictionary<string, string> values) {
            string oldPesId = string.Empty;
            // This table from the exported update is used only to supply the table name for the
            // source lookup.
            var sourceUpdateTable = ExportProjectUpdate.GetUpdateTable(tableName);
            var updateTable = CurrentProjectUpdate.GetUpdateTable(tableName);
            var existingRecords = this.GetRecordsFromSourceProject(sourceUpdateTable.TableName);
            // ToList snapshots the matches before the loop changes SOCOID on the cached
            // dictionaries.
            foreach (var existingRecord in existingRecords.Where(existingRecord => existingRecord.ContainsKey("SOCOID")).ToList()) {
                bool compareResult = true;
                foreach (var key in values.Keys) {
                    if (!existingRecord.ContainsKey(key)) {
                        compareResult = false;
                        break;
                    }
                    if (!(existingRecord[key] == values[key])) {
                        compareResult = false;
                        break;
                    }
                }
                if (compareResult == false) {
                    continue;
                }
                updateTable.DeleteRecords.Add(existingRecord["SOCOID"]);
                if (existingRecord.ContainsKey("SOCOID")) {
                    oldPesId = existingRecord["SOCOID"];
                }
                // The cached record itself is re-keyed. For example, old SOCOID "17" and newPesId
                // 42 queue a delete of "17", store "42" in the record and return "17".
                existingRecord["SOCOID"] = newPesId.ToString(CultureInfo.InvariantCulture);
                updateTable.UpdateRecords.Add(existingRecord);
            }
            return oldPesId;
        }

        /// <summary>
        /// Queues deletes keyed by NAME plus SOCOID for cluster rows whose SOCOID equals newPesId
        /// or oldPesId. If oldPesId is null or empty, it queues every row that has a SOCOID. Every
        /// matched row must also have a NAME entry.
        /// </summary>
        public void UpdatePesIdForEquipmentCluster(string newPesId, string oldPesId, bool isNewProject) {
            var eqptClusterTable = VjcProjectHelper.GetEquipmentTable(CurrentProjectUpdate);
            var sourceExistingRecords = this.GetRecordsFromSourceProject(eqptClusterTable.TableName);
            foreach (var existingRecord in sourceExistingRecords.Where(existingRecord => existingRecord.ContainsKey("SOCOID") && (string.IsNullOrEmpty(oldPesId) || existingRecord["SOCOID"] == newPesId || existingRecord["SOCOID"] == oldPesId)).ToList()) {
                var key = new DbfKeyCollection { existingRecord["NAME"], existingRecord["SOCOID"] };
                eqptClusterTable.DeleteRecords.Add(key);
            }
            // A new project has no existing DBF rows, so only the exported rows are queued.
            if (isNewProject) return;
            var projectExistingRecords = this.GetRecordsFromExistingProject(eqptClusterTable.TableName);
            foreach (var existingRecord in projectExistingRecords.Where(existingRecord => existingRecord.ContainsKey("SOCOID") && (string.IsNullOrEmpty(oldPesId) || existingRecord["SOCOID"] == newPesId || existingRecord["SOCOID"] == oldPesId)).ToList()) {
                var key = new DbfKeyCollection { existingRecord["NAME"], existingRecord["SOCOID"] };
                eqptClusterTable.DeleteRecords.Add(key);
            }
        }

        /// <summary>
        /// Matches against this instance's existing records but writes to the update of the
        /// importProjectReference argument. The service argument is not read.
        /// </summary>
        public void UpdatePesIdForNetworkAddressTable(VjcService service, VjcProjectImportReference importProjectReference, string oldPesId) {
            var netAddressTable = importProjectReference.CurrentProjectUpdate.GetUpdateTable("netaddr");
            var projectExistingRecords = this.GetRecordsFromExistingProject(netAddressTable.TableName);
            foreach (var existingRecord in projectExistingRecords.Where(existingrecord => existingrecord.ContainsKey("SOCOID") && (string.IsNullOrEmpty(oldPesId) || existingrecord["SOCOID"] == oldPesId)).ToList()) {
                // oldPesId is added once per matching row, so several matches add the same key
                // several times.
                netAddressTable.DeleteRecords.Add(oldPesId);
            }
        }

        /// <summary>
        /// Queues deletes for parameter rows keyed by NAME, CLUSTER (or an empty string when
        /// absent) and EQUIP, first from the exported project and then, unless isNewProject, from
        /// the existing data.
        /// </summary>
        public void UpdatePesIdForEquipmentParameter(string clusterName, bool isNewProject) {
            var eqptParameterTable = VjcProjectHelper.GetEquipmentParameterTable(CurrentProjectUpdate);
            var sourceExistingRecords = this.GetRecordsFromSourceProject(eqptParameterTable.TableName);
            foreach (var existingRecord in sourceExistingRecords.Where(existingRecord => existingRecord.ContainsKey("SOCOID")).ToList()) {
                // && binds tighter than ||, so the test is (has CLUSTER and it equals clusterName
                // ignoring case) or (has no CLUSTER).
                if (existingRecord.ContainsKey("CLUSTER") && existingRecord["CLUSTER"].Equals(clusterName, StringComparison.OrdinalIgnoreCase) || !existingRecord.ContainsKey("CLUSTER")) {
                    var key = new DbfKeyCollection { existingRecord["NAME"], existingRecord.ContainsKey("CLUSTER")?existingRecord["CLUSTER"]: string.Empty, existingRecord["EQUIP"] };
                    eqptParameterTable.DeleteRecords.Add(key);
                }
            }
            if (isNewProject) return;
            var projectExistingRecords = this.GetRecordsFromExistingProject(eqptParameterTable.TableName);
            foreach (var existingRecord in projectExistingRecords.Where(existingRecord => existingRecord.ContainsKey("SOCOID")).ToList()) {
                if (existingRecord.ContainsKey("CLUSTER") && existingRecord["CLUSTER"].Equals(clusterName, StringComparison.OrdinalIgnoreCase) || !existingRecord.ContainsKey("CLUSTER")) {
                    var key = new DbfKeyCollection { existingRecord["NAME"], existingRecord.ContainsKey("CLUSTER") ? existingRecord["CLUSTER"] : string.Empty, existingRecord["EQUIP"] };
                    eqptParameterTable.DeleteRecords.Add(key);
                }
            }
        }

        /// <summary>
        /// Uses the same matching rule as UpdatePesId, but takes the table only from the current
        /// update and returns nothing. Matched cached records are re-keyed in place.
        /// </summary>
        public void MigratePesId(string tableName, long newPesId, Dictionary<string, string> values) {
            var updateTable = this.CurrentProjectUpdate.GetUpdateTable(tableName);
            var existingRecords = this.GetRecordsFromSourceProject(updateTable.TableName);
            foreach (var existingRecord in existingRecords.Where(existingRecord => existingRecord.ContainsKey("SOCOID")).ToList()) {
                bool compareResult = true;
                foreach (var key in values.Keys) {
                    if (!existingRecord.ContainsKey(key)) {
                        compareResult = false;
                        break;
                    }
                    if (!(existingRecord[key] == values[key])) {
                        compareResult = false;
                        break;
                    }
                }
                if (compareResult == false)
                {
                    continue;
                }
                updateTable.DeleteRecords.Add(existingRecord["SOCOID"]);
                existingRecord["SOCOID"] = newPesId.ToString(CultureInfo.InvariantCulture);
                updateTable.UpdateRecords.Add(existingRecord);
            }
        }

        /// <summary>
        /// Updates reference to element in facet members while migrating, to prevent loss of connections
        /// </summary>
        /// <param name="dataProjectFacet"></param>
        /// <param name="assignment"></param>
        public void UpdateFacetMemberRecordsDuringMigration(ProjectFacet dataProjectFacet, XAssignment assignment) {
            // The exported record and the generated element are both looked up by the
            // participant's full path. The first match wins.
            foreach (var participantElement in dataProjectFacet.ParticipantElements) {
                var exportedelement = assignment.ParticipantElementRecords.FirstOrDefault(s => s.Path == participantElement.FullPath);
                // A participant element with no generated element for this path is skipped.
                var projectelement = dataProjectFacet.GeneratedData.FirstOrDefault(element => element.Path.Equals(participantElement.FullPath));
                if (null == exportedelement || null == projectelement) continue;
                // The table comes from the generated element's class, and the source rows whose
                // SOCOID equals the exported key are re-keyed in place to the generated element's
                // key.
                var settingsTable = this.CurrentProjectUpdate.GetUpdateTable(VjcObjectModelHelper.GetUpdateTableName(projectelement.ClassName));
                var existingRecords = this.GetRecordsFromSourceProject(settingsTable.TableName);

                foreach (var settingsData in existingRecords.Where(existingRecord => existingRecord.ContainsKey("SOCOID") && (existingRecord["SOCOID"] == exportedelement.Key)).ToList()) {
                    settingsTable.DeleteRecords.Add(settingsData["SOCOID"]);
                    settingsData["SOCOID"] = projectelement.Key.ToString(CultureInfo.InvariantCulture);
                    settingsTable.UpdateRecords.Add(settingsData);
                }
            }
        }

        /// <summary>
        /// Handles one participant. The source table name comes from the exported element's class,
        /// while deletes and updates go to the table for the participant's class, so the two tables
        /// may differ.
        /// </summary>
        public void UpdateFacetMemberRecords(ProjectFacet dataProjectFacet, XAssignment assignment, string equipmentName,  ParticipantElement participantElement) {
            var exportedelement = assignment.ParticipantElementRecords.FirstOrDefault(s => s.Path == participantElement.FullPath);
            // As above, the element is skipped if no generated element matches the path.
            var projectelement =dataProjectFacet.GeneratedData.FirstOrDefault(element => element.Path.Equals(participantElement.FullPath));
            if ( null == exportedelement || null == projectelement) return;
            var settingsTable = ExportProjectUpdate.GetUpdateTable(VjcObjectModelHelper.GetUpdateTableName(exportedelement.ClassName));
            var settingsTableCurrent = CurrentProjectUpdate.GetUpdateTable(VjcObjectModelHelper.GetUpdateTableName(participantElement.ClassName));
            var existingRecords = this.GetRecordsFromSourceProject(settingsTable.TableName);
            foreach (var settingsData in existingRecords.Where(existingRecord => existingRecord.ContainsKey("SOCOID")  && (existingRecord["SOCOID"] == exportedelement.Key)).ToList()) {
                // The exported key is queued once for each matching row.
                settingsTableCurrent.DeleteRecords.Add(exportedelement.Key);
                // Works on a copy, so the cached source record keeps its exported SOCOID and later
                // lookups by that key still find it.
                var updateData = new Dictionary<string, string>(settingsData);
                updateData["SOCOID"] = projectelement.Key.ToString(CultureInfo.InvariantCulture);
                // Each copy is bound to the given equipment name.
                updateData["EQUIP"] = equipmentName;

                settingsTableCurrent.UpdateRecords.Add(updateData);
            }
        }

        /// <summary>
        /// Holds exported-project records by table name. Keys are compared with the default
        /// case-sensitive string comparer, and entries are never evicted.
        /// </summary>
        private readonly Dictionary<string, ICollection<IDictionary<string, string>>> cachedTableData;

        /// <summary>
        /// Holds existing current-project records by table name, with the same lifetime and key
        /// rules as the source cache.
        /// </summary>
        private readonly Dictionary<string, ICollection<IDictionary<string, string>>> existingCachedTableData;

        /// <summary>
        /// gets all records from source project.
        /// </summary>
        /// <param name="tableName">The table name.</param>
        /// <returns></returns>
        private IEnumerable<IDictionary<string, string>> GetRecordsFromSourceProject(string tableName) {
            // This is a check-then-add on an unlocked dictionary. The only parallel caller reads
            // tables before it starts its parallel loop.
            ICollection<IDictionary<string, string>> _records;
            if (this.cachedTableData.ContainsKey(tableName)) {
                _records = this.cachedTableData[tableName];
            } else {
                _records = this.ExportProject.ListRecords(tableName, false);
                this.cachedTableData.Add(tableName, _records);
            }
            return _records;
        }

        private IEnumerable<IDictionary<string, string>> GetRecordsFromExistingProject(string tableName) {
            ICollection<IDictionary<string, string>> _records;
            if (this.existingCachedTableData.ContainsKey(tableName)) {
                _records = this.existingCachedTableData[tableName];
            } else {
                // Read from the current update's DBF data with a null second argument, then
                // cached.
                _records = this.CurrentProjectUpdate.GetExistingDataFromDbf(tableName, null);
                this.existingCachedTableData.Add(tableName, _records);
            }
            return _records;
        }

        /// <summary>
        /// Queues a delete for every source record whose SOCOID is not the key of any generated
        /// element in the given project. Equipment-based tables are skipped.
        /// </summary>
        public void UpdateDbfFileHangingEntry(VjcProject project){
            Collection<string> allGeneratedData = new Collection<string>();
            //collecting all generated data in new project directory..
            project.Clusters.SelectMany(a => a.Tags).SelectMany(a => a.ProjectFacets).SelectMany(a => a.GeneratedData).ForEach(elementData => allGeneratedData.Add(elementData.Key.ToString(CultureInfo.InvariantCulture)));

            // Keys are formatted with the invariant culture to match the string SOCOIDs. For
            // example, generated keys {5, 9} and a record with SOCOID "7" queue "7" for deletion.
            IEnumerable<string> _updateTables = VjcObjectModelHelper.GetAllUpdateTableName;
            IEnumerable<string> _equipmentBasedUpdateTables = VjcObjectModelHelper.GetEquipmentUpdateTableName;
            foreach (var tableName in _updateTables) {
                if (_equipmentBasedUpdateTables.Contains(tableName)) continue;
                var existingRecords = this.GetRecordsFromSourceProject(tableName);
                // Records with no SOCOID or an empty SOCOID are never deleted here. The list is
                // built before the loop runs in parallel.
                var recordsToCheck = existingRecords.Where(existingRecord => existingRecord.ContainsKey("SOCOID") && !string.IsNullOrEmpty(existingRecord["SOCOID"])).ToList();
                var projectUpdateTable = CurrentProjectUpdate.GetUpdateTable(tableName);
                // At most four workers run at once. They only read allGeneratedData, which is
                // complete before the loop starts.
                Parallel.ForEach(recordsToCheck, new ParallelOptions { MaxDegreeOfParallelism = 4 },
                  existingRecord=> {
                        string socoid = existingRecord["SOCOID"];
                      if (!allGeneratedData.Contains(socoid)) {
                          lock (lockobject) {
                              //socoid acts as link key between update tables.
                              projectUpdateTable.DeleteRecords.Add(socoid);
                          }
                      }
                    });
            }
        }

        /// <summary>
        /// Copies one page's optional files and its table rows from the exported project into the
        /// current update.
        /// </summary>
        public void UpdatePage(Page page) {
            // Append page files from project Exchange to the project update
            var pageFileNames = Tools.FileTypes.PageFileExtensions.Select(ext => page.Identifier + ext);
            foreach (var fileName in pageFileNames) {
                // file name could be absent, even if extension is correct, because page files are optional
                if (this.ExportProjectUpdate.Content.ContainFile(fileName)) {
                    // Each existing file is added by name with the full path of the exported file.
                    this.CurrentProjectUpdate.AddPageFile(fileName, this.ExportProjectUpdate.Content.GetFile(fileName).FullName);
                }
            }

            // Locate the tables where page data resides
            var pageTables = Tools.Page.EnumerateTables();

            // Reset content for tables that may include page file items
            this.CurrentProjectUpdate.AddPageTables(pageTables);

            // Append page data from the VJC project being exported
            foreach (var table in pageTables) {
                // Each table's rows are read with ListRecords directly, not through the source
                // cache.
                var currentProjectTable = this.CurrentProjectUpdate.GetUpdateTable(table.TableName);
                // Only the table's first key column is matched against the page identifier.
                IDictionary<string, string> key = new Dictionary<string, string> { { table.TableKey.First(), page.Identifier } };
                var existingPageData = this.ExportProject.ListRecords(table.TableName, false).Where(record => PageManagement.IsRecordForKey(record, key));
                foreach(var record in existingPageData) {
                    // These rows are added after AddPageTables, so the reset of those tables comes
                    // before them.
                    currentProjectTable.UpdateRecords.Add(record);
                }
            }
        }
    }
}
