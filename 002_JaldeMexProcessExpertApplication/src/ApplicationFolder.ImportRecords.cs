using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.DataObjects;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Instantiation.Transient;
using JaldeMex.ProcessExpert.Templatization;
using Folder = JaldeMex.ProcessExpert.Instantiation.Folder;
using IFormatter = JaldeMex.ProcessExpert.Data.Externalization.IFormatter;

namespace JaldeMex.ProcessExpert.Application
{
    /// <summary>
    /// Represents an Application Folder
    /// </summary>
    public partial class ApplicationFolder : Folder,
        IPastable, IMultiExportable, IExportable, IImportable,
        IExternalizeServiceProvider, IInternalizeServiceProvider, IProvideMultitargetDeleteInputHandler
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ApplicationFolder" /> class.
        /// </summary>
        /// <param name="identifier">The identifier.</param>
        internal ApplicationFolder(string identifier)
            : base(identifier)
        {
            Identifier = identifier;
        }

        #region private methods

        /// <summary>
        /// Deserializes the specified formatter.
        /// </summary>
        /// <param name="formatter">The formatter.</param>
        /// <param name="records">The records.</param>
        private void Deserialize(IFormatter formatter, IList<IExternalizable> records)
        {
            FolderRecords = records.OfType<Transient.ApplicationFolderRecord>().ToList();
            // FolderRecordsList keeps the folder records as read. CompleteImportAction takes its
            // folder count from this list, so the count is unaffected when FolderRecords is later
            // replaced or flattened.
            FolderRecordsList.AddRange(FolderRecords);
            InstanceRecords = records.OfType<Transient.ApplicationInstanceRecord>().ToList();
            folderInstanceRecords = new List<Transient.ApplicationInstanceRecord>();

            // Only CSV input is flat. Here instances are attached to folders by path and the
            // subfolder tree is built. Older formats already come nested.
            if (formatter is CsvFormatter)
            {
                FolderRecords = GetFolderInstance(FolderRecords, InstanceRecords);
                // The cast holds only while GetSubFolder returns a List at runtime; any other
                // IList implementation makes this line throw InvalidCastException.
                FolderRecords = (List<Transient.ApplicationFolderRecord>)GetSubFolder(FolderRecords);
            }

            // This starts empty so that formatters other than Simple and CSV still pass a non-null
            // list to the link helpers below.
            InterfaceLinksRecords = new List<Transient.ApplicationInterfaceLinkRecord>();

            if (formatter is SimpleFormatter)
            {
                InstanceRecords = records.OfType<Transient.ApplicationInstanceRecord>().ToList();
                var oldLinks = records.OfType<Source.Model.InterfaceLink>().ToList();

                // An older file with no InterfaceLink records may still carry links inside the
                // instance and folder records. Those links are recovered from there instead.
                if (oldLinks.Count == 0)
                {
                    oldLinks = GetInterfaceLinksFromOldFormat();
                }

                // Links are replaced only when at least one InterfaceLink has records. Otherwise
                // the empty list set above stays in place.
                if (oldLinks.Any(x => x.ApplicationInterfaceLinkRecords != null && x.ApplicationInterfaceLinkRecords.Count > 0))
                {
                    InterfaceLinksRecords =
                        oldLinks.SelectMany(x => x.ApplicationInterfaceLinkRecords).ToList();
                }
            }

            if (formatter is CsvFormatter)
            {
                InterfaceLinksRecords = records.OfType<Transient.ApplicationInterfaceLinkRecord>().ToList();
            }

            InterfaceLinksHelper.GetLinksForInstances(
                InstanceRecords,
                InterfaceLinksRecords,
                formatter);

            // Links are resolved for top-level instances first and then for each folder's subtree.
            // For CSV, FolderRecords is already the built tree at this point.
            foreach (Transient.ApplicationFolderRecord applicationFolderRecord in FolderRecords)
            {
                InterfaceLinksHelper.GetLinksForInstancesFromSubfolders(
                    applicationFolderRecord,
                    InterfaceLinksRecords, formatter);
            }
        }

        private List<Transient.ApplicationFolderRecord> GetFolderInstance(List<Transient.ApplicationFolderRecord> folderRecords, List<Transient.ApplicationInstanceRecord> instanceRecords)
        {
            // ToList takes a snapshot before the loop, so findFolderInstance can remove entries
            // from instanceRecords without breaking the enumeration. Ordering by InstanceName
            // fixes the order in which instances are added to each folder.
            foreach (Transient.ApplicationInstanceRecord instanceRecord in instanceRecords.OrderBy(x => x.InstanceName).ToList())
               {
                   findFolderInstance(folderRecords, instanceRecord, instanceRecords);
               }
            return folderRecords;
        }

        private void findFolderInstance(List<Transient.ApplicationFolderRecord> folderRecords, Transient.ApplicationInstanceRecord instanceRecord, List<Transient.ApplicationInstanceRecord> instanceRecords)
        {
            foreach (Transient.ApplicationFolderRecord folderRecord in folderRecords)
                {
                    if (folderRecord.ApplicationInstanceRecords == null)
                    {
                        folderRecord.ApplicationInstanceRecords = new List<Transient.ApplicationInstanceRecord>();
                    }

                    // An instance belongs to a folder only when its Location equals the folder's
                    // Location, a backslash and the folder Identifier. Example: a folder at "A"
                    // with identifier "B" claims instances whose Location is "A\B". The match is
                    // exact and case-sensitive, and a null Location turns into an empty string in
                    // the concatenation.
                    if (folderRecord.Location + "\\" + folderRecord.Identifier == instanceRecord.Location)
                    {
                        folderRecord.ApplicationInstanceRecords.Add(instanceRecord);
                        // Removing the instance here takes it out of the top-level InstanceRecords
                        // list, so it is counted and imported only through its folder. This is
                        // only allowed because GetFolderInstance loops over a copy made by ToList.
                        instanceRecords.Remove(instanceRecord);
                        folderInstanceRecords.Add(instanceRecord);
                        // The first matching folder wins. If two folders share the same path, the
                        // instance is attached only to the earlier one.
                        return;
                    }
                }
                return;
        }
     
        /// <summary>
        /// Gets the interface links from old format.
        /// </summary>
        /// <returns>List of interface links</returns>
        private List<Source.Model.InterfaceLink> GetInterfaceLinksFromOldFormat()
        {
            var linksToInstances = InterfaceLinksHelper.GetLinksFromOldFormatForInstances(
                InstanceRecords);

            if (FolderRecords.Count != 0)
            {
                var linksToInstancesInSubfolders =
                    new List<IList<Transient.ApplicationInterfaceLinkRecord>>();

                foreach (Transient.ApplicationFolderRecord applicationFolderRecord in FolderRecords)
                {
                    InterfaceLinksHelper.GetLinksFromOldFormatForInstancesFromSubfolders(
                        applicationFolderRecord,
                        linksToInstancesInSubfolders);
                }

                // linksToInstancesInSubfolders gathers the links of every folder, so it is added
                // once, after all folders are visited.
                linksToInstances.AddRange(linksToInstancesInSubfolders);
            }

            var applicationInterfaceLink = new List<Source.Model.InterfaceLink>();

            if (linksToInstances != null)
            {
                foreach (IList<Transient.ApplicationInterfaceLinkRecord> linkToInstances in linksToInstances)
                {
                    var link = new Source.Model.InterfaceLink();
                    link.ApplicationInterfaceLinkRecords.AddRange(linkToInstances);

                    applicationInterfaceLink.Add(link);
                }
            }

            return applicationInterfaceLink;
        }

        /// <summary>
        /// Gets the importable item.
        /// </summary>
        /// <param name="importableObjectInfo">The importable object information.</param>
        /// <param name="importableItem">The importable item.</param>
        /// <param name="isCsv">if set to <c>true</c> if it is csv.</param>
        private void GetImportableItem(ImportableObjectInfo importableObjectInfo, Transient.AppImportableObjectInfo importableItem, bool isCsv)
        {
            Templates = new Dictionary<string, Template>();

            GetItemsToBeImported(importableItem, isCsv);
            var importInfo = importableObjectInfo as Transient.ImportInfo;
            if (importInfo != null)
            {
                importableItem.ActualFilepath = importInfo.ActualFilepath;
            }
        }
        #endregion

        #region internal methods
        /// <summary>
        /// Deserializes the application folder and initializes the root folder, instance, deprecated interface link and interface link records and also validates the new and the deprecated file format. Gets the importable objects
        /// </summary>
        /// <param name="formatter">The formatter</param>
        /// <param name="records">The records</param>
        /// <param name="importableObjectInfo">The importable object information.</param>
        /// <param name="importableItem">The importable item.</param>
        public void DeserializeAndGetImportableItems(IFormatter formatter, IList<IExternalizable> records, ImportableObjectInfo importableObjectInfo, Transient.AppImportableObjectInfo importableItem)
        {
            // This must be reset before Deserialize, which appends to it. Otherwise a second
            // import on the same object would count folders from the previous run.
            FolderRecordsList = new List<Transient.ApplicationFolderRecord>();
            Deserialize(formatter, records);

            bool isCsv = formatter is CsvFormatter;
            IsCsv = isCsv; 

            if (!isCsv)
            {
                // In non-CSV files the contents of every "Root" folder record are lifted to the
                // top level, and the Root record itself is dropped. Because FindAll returns a new
                // list, FolderRecords can be changed inside this loop.
                foreach (Transient.ApplicationFolderRecord applicationContainerRecord in FolderRecords.FindAll(x => x.Identifier.Equals("Root")))
                {
                    applicationContainerRecord.ApplicationSubfoldersRecords.ForEach(
                        applicationFolderRecord => FolderRecords.Add(applicationFolderRecord));

                    applicationContainerRecord.ApplicationInstanceRecords.ForEach(
                        applicationInstanceRecord => InstanceRecords.Add(applicationInstanceRecord));

                    FolderRecords.Remove(applicationContainerRecord);
                }
            }

            var errorString = string.Empty;

            #region Base folder
            if (isCsv)
            {
                // For CSV, instanceRecordsCount and the records that cannot be imported come from
                // ImportFromCsvFormatter. For other formats, the count adds the top-level
                // instances to those found recursively in folders.
                folderInstanceRecordsToRemove = ImportFromCsvFormatter(ref errorString, out instanceRecordsCount);
            }
            else
            {
                int folderInstancesCount = GetfolderInstanceRecordCount(FolderRecords, 0);
                instanceRecordsCount = InstanceRecords.Count() + folderInstancesCount;
            }
            #endregion
            // This runs after the Root flattening, so it sees the final top-level folder list.
            UpdateEmptyActionRecords(FolderRecords);

            GetImportableItem(importableObjectInfo, importableItem, isCsv);
            importableItem.ErrorString = errorString;
        }

        /// <summary>
        /// Finishes the execution of import operation.
        /// </summary>
        /// <param name="scope">The scope.</param>
        /// <param name="result">The result.</param>
        /// <param name="workspaceRecordsCount">The workspace records count.</param>
        /// <param name="itemLocked">if set to <c>true</c> [item locked].</param>
        /// <param name="isCsv">if set to <c>true</c> [is CSV].</param>
        public void CompleteImportAction(IMultiCommitContextScope scope, ResultObject<ImportResult> result, int workspaceRecordsCount,  bool itemLocked, bool isCsv = true)
        {
            var folderRecordsCount = FolderRecordsList?.Count;
            var instanceCount = instanceRecordsCount;
            // These counts are nullable ints. If FolderRecordsList or InterfaceLinksRecords is
            // null, importExpectedCount becomes null, and SetImportStatus then reports the import
            // as not successful.
            var importRecordsCount = folderRecordsCount + instanceCount;
            var interfaceLinkCount = InterfaceLinksRecords?.Count;
            var currentImportedRecordsCount = importRecordsCount + interfaceLinkCount;
            // Example: 2 folders, 5 instances, 3 links and 1 workspace record give an expected
            // count of 11.
            var importExpectedCount = currentImportedRecordsCount + workspaceRecordsCount;

            scope.ExecuteTransaction(() =>
            {
                NotifySummary(result.Result, isCsv);

                // The records that cannot be imported are passed separately and added to the
                // expected total in SetImportStatus.
                SetImportStatus(result.ExecutionStatus, result.Result, itemLocked, importExpectedCount, folderInstanceRecordsToRemove?.Count());

                return;
            });
        }

      

        /// <summary>
        /// Notify user about the import summary
        /// </summary>
        /// <param name="summary">Import Summary object</param>
        /// <param name="isCsv">bool isCSV</param>
        private static void NotifySummary(ImportResult summary, bool isCsv)
        {
            // A null summary sends no notifications. The workspace line is sent only for CSV
            // imports; the link, instance and folder lines are always sent.
            if (summary != null)
            {
                if (isCsv)
                {
                    string message = string.Format(
                        CultureInfo.InvariantCulture,
                        "Import Summary for WorkSpace: Created({0}), Updated({1}), Deleted({2}), Skipped({3}), Warnings({4}), Failed({5})",
                        summary.WorkSpaceSummaryInfo.Created,
                        summary.WorkSpaceSummaryInfo.Updated,
                        summary.WorkSpaceSummaryInfo.Deleted,
                        summary.WorkSpaceSummaryInfo.Skipped,
                        summary.WorkSpaceSummaryInfo.Warnings,
                        summary.WorkSpaceSummaryInfo.Failed);
                    NotificationHelper.SendNotification("Import", string.Empty, message, string.Empty, false);
                }

                string linksMessage = string.Format(
                    CultureInfo.InvariantCulture,
                    "Import Summary for Link: Created({0}), Updated({1}), Deleted({2}), Skipped({3}), Warnings({4}), Failed({5})",
                    summary.LinksSummaryInfo.Created,
                    summary.LinksSummaryInfo.Updated,
                    summary.LinksSummaryInfo.Deleted,
                    summary.LinksSummaryInfo.Skipped,
                    summary.LinksSummaryInfo.Warnings,
                    summary.LinksSummaryInfo.Failed);
                NotificationHelper.SendNotification("Import", string.Empty, linksMessage, string.Empty, false);

                string instanceMessage = string.Format(
                        CultureInfo.InvariantCulture,
                        "Import Summary for Instance: Created({0}), Updated({1}), Deleted({2}), Skipped({3}), Warnings({4}), Failed({5})",
                        summary.InstancesSummaryInfo.Created,
                        summary.InstancesSummaryInfo.Updated,
                        summary.InstancesSummaryInfo.Deleted,
                        summary.InstancesSummaryInfo.Skipped,
                        summary.InstancesSummaryInfo.Warnings,
                        summary.InstancesSummaryInfo.Failed);
                NotificationHelper.SendNotification("Import", string.Empty, instanceMessage, string.Empty, false);

                string foldersMessage = string.Format(
                        CultureInfo.InvariantCulture,
                        "Import Summary for Folder: Created({0}), Updated({1}), Deleted({2}), Skipped({3}), Warnings({4}), Failed({5})",
                        summary.FoldersSummaryInfo.Created,
                        summary.FoldersSummaryInfo.Updated,
                        summary.FoldersSummaryInfo.Deleted,
                        summary.FoldersSummaryInfo.Skipped,
                        summary.FoldersSummaryInfo.Warnings,
                        summary.FoldersSummaryInfo.Failed);
                NotificationHelper.SendNotification("Import", string.Empty, foldersMessage, string.Empty, false);
            }
        }

        /// <summary>
        /// Sets the import status.
        /// </summary>
        /// <param name="executionStatus">The execution status.</param>
        /// <param name="importResult">The import result.</param>
        /// <param name="itemLocked">if set to <c>true</c> [item locked].</param>
        /// <param name="importExpectedCount">The import expected count.</param>
        /// <param name="notImportableRecords">Count of not importable records</param>
        private static void SetImportStatus(ExecutionStatus executionStatus, ImportResult importResult, bool itemLocked, int? importExpectedCount, int? notImportableRecords)
        {
            // Only Abort, Failure and Success write an audit outcome. Any other status leaves the
            // audit entry unset.
            switch (executionStatus)
            {
                case ExecutionStatus.Abort:
                    {
                        SvcExecutionContext.Current.AuditProvider.Failed("Aborted");
                        break;
                    }

                case ExecutionStatus.Failure:
                    {
                        SvcExecutionContext.Current.AuditProvider.Failed("Failed");
                        break;
                    }

                case ExecutionStatus.Success:
                    {
                        var isAnyWarnings = GetWarningStatus(importResult);
                        bool conditionForUnsucessfulImport;

                        // Import status update: Successful - created or updated all records. Succeeded with warning - Some record not created/updated but there are warnings. Unsuccessful - no records are created/updated and there are some warnings.
                        if (!importExpectedCount.HasValue)
                        {
                            conditionForUnsucessfulImport = true;
                        }
                        else
                        {
                            // The import counts as unsuccessful only when the total of failures
                            // across folders, instances, links and workspaces equals the expected
                            // count plus the records that cannot be imported. Example: an expected
                            // count of 10 plus 2 such records needs exactly 12 failures. One fewer
                            // failure gives a warning result instead.
                            var importExpected = importExpectedCount + notImportableRecords.GetValueOrDefault();
                            var actualImport = importResult.FoldersSummaryInfo.Failed + importResult.InstancesSummaryInfo.Failed +
                                               importResult.LinksSummaryInfo.Failed + importResult.WorkSpaceSummaryInfo.Failed;
                            conditionForUnsucessfulImport = importExpected == actualImport;
                        }
                        // Success needs no warnings or failures, no locked item, and not every
                        // record failing. Not successful takes precedence over a warning.
                        if (!isAnyWarnings && !itemLocked && !conditionForUnsucessfulImport)
                        {
                            SvcExecutionContext.Current.AuditProvider.Success("Completed");
                        }
                        else if (conditionForUnsucessfulImport)
                        {
                            SvcExecutionContext.Current.AuditProvider.Failed("Not successful");
                            importResult.Message = "Import not successful. Please see the notification panel for details.";
                        }
                        else
                        {
                            SvcExecutionContext.Current.AuditProvider.Warning("Completed with warnings");
                            importResult.Message = "Import completed with warnings. Please see the notification panel for details.";
                            importResult.CompletedWithWarnings = true;
                        }

                        break;
                    }
            }
        }

        /// <summary>
        /// Gets the warning status.
        /// </summary>
        /// <param name="importResult">The import result.</param>
        /// <returns>Whether any warnings presents</returns>
        private static bool GetWarningStatus(ImportResult importResult)
        {
            // Workspace failures and warnings are left out of this check. They count only toward
            // the all-failed comparison.
            return
                importResult.FoldersSummaryInfo.Failed > 0 || importResult.FoldersSummaryInfo.Warnings > 0 ||
                importResult.InstancesSummaryInfo.Failed > 0 || importResult.InstancesSummaryInfo.Warnings > 0 ||
                importResult.LinksSummaryInfo.Failed > 0 || importResult.LinksSummaryInfo.Warnings > 0;
        }

        /// <summary>
        /// Gets a value indicating whether [skip instance identifier uniqueness].
        /// </summary>
        /// <value><c>true</c> if [skip instance identifier uniqueness]; otherwise, <c>false</c>.</value>
        protected bool SkipInstanceIdentifierUniqueness { get; set; }

        /// <summary>
        /// Gets or sets the folder records.
        /// </summary>
        /// <value>The folder records.</value>
        private List<Transient.ApplicationFolderRecord> FolderRecords { get; set; }

        /// <summary>
        /// Gets or sets the folder records list.
        /// </summary>
        /// <value>The folder records list.</value>
        private List<Transient.ApplicationFolderRecord> FolderRecordsList { get; set; }

        /// <summary>
        /// Gets or sets the instance records.
        /// </summary>
        /// <value>The instance records.</value>
        private List<Transient.ApplicationInstanceRecord> InstanceRecords { get; set; }
        /// <summary>
        /// Gets or sets the instance records.
        /// </summary>
        /// <value>The instance records.</value>
        private List<Transient.ApplicationInstanceRecord> folderInstanceRecords { get; set; }
        /// <summary>
        /// Gets or sets the interface link records.
        /// </summary>
        /// <value>The interface link records.</value>
        private List<Transient.ApplicationInterfaceLinkRecord> InterfaceLinksRecords { get; set; }

        /// <summary>
        /// Gets or sets the workspace records.
        /// </summary>
        /// <value>The workspace records.</value>
        private List<Transient.AssetWorkSpaceRecord> WorkspaceRecords { get; set; }

        /// <summary>
        /// Lock object property used for Lock the object during import
        /// </summary>
        public static Object LockObject { get { return lockObject; } }

        private int graphicalLocation;

        /// <summary>
        /// Gets or sets the graphical location.
        /// </summary>
        /// <value>The graphical location.</value>
        [DataMember]
        [Persistent]
        public int GraphicalLocation
        {
            get
            {
                return graphicalLocation;
            }

            set
            {
                // OnModified is raised only on an actual change, and it receives the new value
                // before the old one.
                if (graphicalLocation != value)
                {
                    var old = graphicalLocation;
                    graphicalLocation = value;
                    OnModified("GraphicalLocation", value, old, true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the templates.
        /// </summary>
        /// <value>The templates.</value>
        private Dictionary<string, Template> Templates { get; set; }

        /// <summary>
        /// Gets or sets the value indicating whether [iscsv].
        /// </summary>
        /// <value>The value indicating whether [iscsv].</value>
        private bool IsCsv { get; set; }

        /// <summary>
        /// Gets or sets the folder instance records to remove.
        /// </summary>
        /// <value>The folder instance records to remove.</value>
        private List<Transient.ApplicationInstanceRecord> folderInstanceRecordsToRemove { get; set; }

        /// <summary>
        /// Gets or sets the folder records to remove.
        /// </summary>
        /// <value>The folder records to remove.</value>
        private List<Transient.ApplicationFolderRecord> folderRecordsToRemove { get; set; }

        /// <summary>
        /// Locks the items for import.
        /// </summary>
        /// <param name="scope">The scope.</param>
        /// <param name="objectInfo">The object information.</param>
        /// <returns>whether locked or not</returns>
        public bool LockItemsForImport(IMultiCommitContextScope scope, Transient.AppImportableObjectInfo objectInfo)
        {
            var folderKey = Key;
            // The instance count is reserved before locking. The record lists given back by
            // LockForImport then replace the deserialized ones, so the import works only on what
            // was locked.
            this.ReserveInstanceCountForImport(objectInfo, scope);
            List<Transient.ApplicationFolderRecord> applicationFolderRecords;
            List<Transient.ApplicationInstanceRecord> applicationInstanceRecords;

            var isLocked = LockForImport(scope, folderKey, objectInfo, out applicationFolderRecords, out applicationInstanceRecords);

            FolderRecords = applicationFolderRecords;
            InstanceRecords = applicationInstanceRecords;

            return isLocked;
        }

        /// <summary>
        /// Imports the selected records.
        /// </summary>
        /// <param name="scope">The scope.</param>
        /// <param name="itemTobeImported">The item tobe imported.</param>
        /// <param name="importResult">The import result.</param>
        /// <param name="instanceToWorkSpaceMap"> Instance and Workspace Map</param>
        /// <param name="listOfLinkedInstances">List of Linked Instances</param>
        /// <returns>List of conflicting Instance</returns>
        public List<Transient.ConflictInstanceRecordInfo> ImportSelectedRecords(IMultiCommitContextScope scope, Transient.AppImportableObjectInfo itemTobeImported, ImportResult importResult, Dictionary<KeyValuePair<string, string>, List<Transient.AssetWorkspaceInstanceRecord>> instanceToWorkSpaceMap, Dictionary<Transient.ApplicationInstanceRecord,long> listOfLinkedInstances)
        {
            var folderKey = Key;

            List<Transient.ConflictInstanceRecordInfo> listOfConflictInstances = new List<Transient.ConflictInstanceRecordInfo>();
            var folderRecordCount = FolderRecords.Count;

            foreach (var applicationFolderRecord in FolderRecords)
            {
                var folderRecord = applicationFolderRecord;
                folderRecord.IsRelative = itemTobeImported.IsRelativePath;
                if (!string.IsNullOrWhiteSpace(folderRecord.Location))
                {
                    // With relative paths, every folder is placed under this folder's FullPath;
                    // otherwise it keeps its recorded Location. Folders with a blank Location are
                    // skipped entirely.
                    folderRecord.ParentPath = itemTobeImported.IsRelativePath ? FullPath : folderRecord.Location;

                    var message = string.Format(
                        CultureInfo.InvariantCulture,
                        "The action {0} for {1} has been aborted.",
                        applicationFolderRecord.Action,
                        "Folder");
                    // AbortAction is overwritten for each folder, so it only ever reports the
                    // folder currently being imported.
                    scope.AbortAction = () =>
                    {
                        NotificationHelper.SendNotification(
                            applicationFolderRecord.Action,
                            applicationFolderRecord.Identifier,
                            message,
                            "Folder",
                            false);
                    };

                    folderRecord.Import(0, listOfLinkedInstances, importResult, itemTobeImported.InstanceRecords, listOfConflictInstances, instanceToWorkSpaceMap);

                    // Long-operation tracking is turned off only when this is the last folder, no
                    // top-level instances remain, and there are no conflicts.
                    if (folderRecordCount == 1 && InstanceRecords.Count == 0 && listOfConflictInstances.Count==0)
                   {
                        SvcExecutionContext.Current.AuditProvider.DisableLongOperation();
                    }
                }
                folderRecordCount--;
            }

            ImportSelectedInstanceRecords(
                itemTobeImported, folderKey, importResult, listOfLinkedInstances, listOfConflictInstances,
                instanceToWorkSpaceMap);
            return listOfConflictInstances;
        }

        /// <summary>
        /// This will process the instance record and link Interlink record with instance
        /// </summary>
        /// <param name="itemToBeImported">The item to be imported.</param>
        /// <param name="folderKey">The folder key.</param>
        /// <param name="importResult">The import result.</param>
        /// <param name="listOfLinkedInstances">List of linked instances</param>
        /// <param name="listOfConflictInstances">List of conflicting instances</param>
        /// <param name="instanceToWorkSpaceMap">Instance and workspace map</param>
        [SuppressMessage(
            "PESRules.PESStyleRules",
            "SE4000:MaxMethodParameters",
            Justification = "Reviewed. Suppression is OK here.")]
        private void ImportSelectedInstanceRecords(
            Transient.AppImportableObjectInfo itemToBeImported, long folderKey, ImportResult importResult,
            Dictionary<Transient.ApplicationInstanceRecord, long> listOfLinkedInstances, List<Transient.ConflictInstanceRecordInfo> listOfConflictInstances,
            Dictionary<KeyValuePair<string, string>, List<Transient.AssetWorkspaceInstanceRecord>> instanceToWorkSpaceMap)
        {
            // InstanceRecords is dereferenced here, before the null check on the next line, so a
            // null list throws at this point. RowCount counts down, so each record carries the
            // number of rows still left, including itself.
            var rowCount = InstanceRecords.Count;
            if (InstanceRecords != null)
            {
                foreach (Transient.ApplicationInstanceRecord instanceRecord in InstanceRecords)
                {
                    var identifierInfo = new IdentifierInfo
                    {
                        TargetFolderKey = folderKey,
                        ImportResult = importResult,
                        RowCount = rowCount
                    };
                    ProcessInstanceRecords(itemToBeImported, identifierInfo, listOfLinkedInstances, listOfConflictInstances, instanceRecord, instanceToWorkSpaceMap);

                    rowCount--;
                }
            }
        }
        #endregion

    }
}
