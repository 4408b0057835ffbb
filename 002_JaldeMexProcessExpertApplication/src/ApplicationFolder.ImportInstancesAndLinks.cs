/*
 * Imports instance records and the interface links between them into this application folder, and
 * adds a few folder helpers. ProcessInstanceRecords checks one record in turn for CSV column
 * count, instance name and location. If every check passes, it sets the record's parent path and
 * hands the record to its own Import. The lists of linked instances and conflicts and the
 * workspace map are shared across calls. Each Notify helper builds a message, raises a Failed
 * counter when an import result is present and sends a notification under the target folder's
 * path. CreateLinksAfterImport then imports each linked record's links inside scope transactions
 * and reports orphan link records as warnings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using JaldeMex.ProcessExpert.Application.Exceptions;
using JaldeMex.ProcessExpert.Application.Licensing;
using JaldeMex.ProcessExpert.Application.Transient;
using JaldeMex.ProcessExpert.Branding;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Events;
using JaldeMex.ProcessExpert.Core.Exceptions;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Instantiation.Transient;

namespace JaldeMex.ProcessExpert.Application
{
    public partial class ApplicationFolder : Folder, IPastable, IMultiExportable, IExportable, IImportable, IExternalizeServiceProvider, IInternalizeServiceProvider, IProvideMultitargetDeleteInputHandler
    {
        #region Private

        #region Methods

        /// <summary>
        /// The checks run in a fixed order: CSV column mismatch, then a missing instance name in
        /// CSV, then a missing location for absolute-path imports. The first check that fails sends
        /// a notification and returns without importing. The record is imported only if its
        /// UniqueId appears in itemTobeImported.InstanceRecords. record.Import fills
        /// listOfLinkedInstances and listOfConflictInstances, and these carry over to later calls.
        /// </summary>
        private void ProcessInstanceRecords(AppImportableObjectInfo itemTobeImported,
                                                                    IdentifierInfo infoParam,
                                                                    Dictionary<ApplicationInstanceRecord, long> listOfLinkedInstances,
                                                                    List<ConflictInstanceRecordInfo> listOfConflictInstances,
                                                                    ApplicationInstanceRecord instanceRecord,
                                                                    Dictionary<KeyValuePair<string, string>, List<AssetWorkspaceInstanceRecord>> instanceToWorkSpaceMap)
        {
            var record = instanceRecord;
            // The target folder key and import result come from infoParam, but the remaining
            // fields describe this record. RowCount is the record's own data row, and the CSV
            // messages quote it.
            var info = new IdentifierInfo
                                                    {
                                                        TargetFolderKey = infoParam.TargetFolderKey,
                                                        ImportResult = infoParam.ImportResult,
                                                        Action = record.InstanceAction,
                                                        Identifier = record.InstanceName,
                                                        Instance = true,
                                                        Template = record.RootRecord.TemplateIdentifier,
                                                        Version = record.RootRecord.TemplateVersion,
                                                        RowCount = record.RowItemCount
                                                    };

            // The column check comes first, so a malformed CSV row is reported as a comma problem
            // even if its name or location is also missing.
            if (instanceRecord.IsRowItemNotMatching && this.IsCsv)
            {
                this.NotifyCommaMismatch(info);
                return;
            }

            if (this.IsCsv && string.IsNullOrWhiteSpace(record.InstanceName))
            {
                this.NotifyInstanceNameNotProvided(info);
                return;
            }

            // With relative paths the location is taken from this folder, so a blank Location
            // fails only for absolute-path imports. The message then names the root record
            // identifier instead of the instance name.
            if (string.IsNullOrWhiteSpace(record.Location) && !itemTobeImported.IsRelativePath)
            {
                info.Identifier = record.RootRecord.Identifier;
                this.NotifyLocationNotProvided(info);
                return;
            }

            // For relative imports the instance is placed under this folder's FullPath. Otherwise
            // the record's own Location becomes its parent path.
            record.ParentPath = itemTobeImported.IsRelativePath ? FullPath : record.Location;
            record.FirstLevelInstanceImport = true;

            if (itemTobeImported.InstanceRecords.Any(instance => instance.UniqueId == record.UniqueId))
            {
                // The workspace map is keyed by the pair (record identifier, template identifier).
                // When no entry exists, wsList stays null and null is passed to Import.
                var refKeyValue = new KeyValuePair<string, string>(record.Identifier, record.RootRecord.TemplateIdentifier);
                List<AssetWorkspaceInstanceRecord> wsList;
                instanceToWorkSpaceMap.TryGetValue(refKeyValue, out wsList);
                record.Import(null, listOfLinkedInstances, infoParam.ImportResult, itemTobeImported.InstanceRecords, listOfConflictInstances, wsList, itemTobeImported.IsRelativePath);

                // The map entry is removed only when Import did not add this record to the
                // conflict list, so a conflicting record keeps its workspace entry in the map.
                var existInConflictList = listOfConflictInstances.Any(item => item.ApplicationInstanceRecord == record);
                if (!existInConflictList)
                {
                    instanceToWorkSpaceMap.Remove(refKeyValue);
                }
            }

            // This tests the caller's infoParam.RowCount, not the record's row. When that count is
            // 1 and no conflicts have been collected so far, the long-operation audit is disabled.
            if (infoParam.RowCount == 1 && listOfConflictInstances.Count == 0)
            {
                SvcExecutionContext.Current.AuditProvider.DisableLongOperation();
            }
        }

        /// <summary>
        /// For an instance, the message shows the identifier with its template and version and
        /// counts as a failed instance, with no row number. For a folder, it reports a missing
        /// location in the data row and counts as a failed folder.
        /// </summary>
        public static void NotifyParentMissing(IdentifierInfo info)
        {
            string message = string.Empty;


            if (info.Instance)
            {
                message = string.Format(CultureInfo.InvariantCulture, "Unable to import {0} because parent folder cannot be created.", GetIdentifierString(info.Identifier, info.Template, info.Version));

                if (info.ImportResult != null)
                {
                    info.ImportResult.InstancesSummaryInfo.Failed++;
                }
            }
            else
            {
                // An empty folder identifier is replaced in info by the words "the folder" before
                // the message is formatted.
                info.Identifier = string.IsNullOrEmpty(info.Identifier) ? "the folder" : info.Identifier;
                message = string.Format(CultureInfo.InvariantCulture, "Unable to import {0} because of missing {1} in data row {2}.", info.Identifier, "location", info.RowCount);

                if (info.ImportResult != null)
                {
                    info.ImportResult.FoldersSummaryInfo.Failed++;
                }
            }


            // A TargetFolderKey of -1 skips the lookup, and the notification is then sent with a
            // null path.
            ApplicationFolder parentFolder = null;
            if (info.TargetFolderKey != -1)
            {
                parentFolder = SvcExecutionContext.Current.DataProvider.Open<ApplicationFolder>(info.TargetFolderKey);
            }

            NotificationHelper.SendNotification(info.Action, parentFolder != null ? parentFolder.FullPath : null, message, "Folder", false);
        }

        /// <summary>
        /// Both branches build the message with SetMessage, which also raises the failed count. The
        /// branches differ only in how the identifier is shown: with template and version for
        /// instances, and with a "the folder" fallback otherwise.
        /// </summary>
        private void NotifyLocationNotProvided(IdentifierInfo identifierInfo)
        {
            string message = string.Empty;

            if (identifierInfo.Instance)
            {
                identifierInfo.Identifier = GetIdentifierString(identifierInfo.Identifier, identifierInfo.Template, identifierInfo.Version);

               message = SetMessage(identifierInfo.ImportResult, identifierInfo.Identifier,identifierInfo.RowCount);
            }
            else
            {
                identifierInfo.Identifier = string.IsNullOrEmpty(identifierInfo.Identifier) ? "the folder" : identifierInfo.Identifier;
                message = SetMessage(identifierInfo.ImportResult, identifierInfo.Identifier, identifierInfo.RowCount);
            }


            ApplicationFolder parentFolder = null;
            if (identifierInfo.TargetFolderKey != -1)
            {
                parentFolder = SvcExecutionContext.Current.DataProvider.Open<ApplicationFolder>(identifierInfo.TargetFolderKey);
            }

            NotificationHelper.SendNotification(identifierInfo.Action, parentFolder != null ? parentFolder.FullPath : null, message, "Folder", false);
        }

        /// <summary>
        /// Returns the message and, when importResult is non-null, increments
        /// InstancesSummaryInfo.Failed as a side effect. The CSV form adds the data row number, and
        /// the other form leaves it out.
        /// </summary>
        private string SetMessage(ImportResult importResult, string identifier, int rowCount)
        {
            string message;
            if (this.IsCsv)
            {
                message = string.Format(CultureInfo.InvariantCulture, "Unable to import {0} because of missing {1} in data row {2}.", identifier, "location", rowCount);
            }
            else
            {
                message = string.Format(CultureInfo.InvariantCulture, "Unable to import {0} because of missing {1}.", identifier, "location");
            }

            if (importResult != null)
            {
                importResult.InstancesSummaryInfo.Failed++;
            }

            return message;
        }

        /// <summary>
        /// Instance and folder records get the same message text. They differ in how the identifier
        /// is formatted and in which summary counter, instances or folders, is incremented.
        /// </summary>
        private void NotifyCommaMismatch(IdentifierInfo info)
        {
            string message = string.Empty;

            if (info.Instance)
            {
                info.Identifier = GetIdentifierString(info.Identifier, info.Template, info.Version);
                message = string.Format(CultureInfo.InvariantCulture, "Unable to import {0} because of missing or extra comma separators in data row {1}.", info.Identifier, info.RowCount);

                if (info.ImportResult != null)
                {
                    info.ImportResult.InstancesSummaryInfo.Failed++;
                }
            }
            else
            {
                info.Identifier = string.IsNullOrEmpty(info.Identifier) ? "the folder" : info.Identifier;
                message = string.Format(CultureInfo.InvariantCulture, "Unable to import {0} because of missing or extra comma separators in data row {1}.", info.Identifier, info.RowCount);

                if (info.ImportResult != null)
                {
                    info.ImportResult.FoldersSummaryInfo.Failed++;
                }
            }

            ApplicationFolder parentFolder = null;
            if (info.TargetFolderKey != -1)
            {
                parentFolder = SvcExecutionContext.Current.DataProvider.Open<ApplicationFolder>(info.TargetFolderKey);
            }

            NotificationHelper.SendNotification(info.Action, parentFolder != null ? parentFolder.FullPath : null, message, "Folder", false);
        }

        /// <summary>
        /// Because the method is static, isCsv is passed in explicitly. For both instance and
        /// folder records the message names the missing "instance name", and only the CSV form
        /// quotes the row.
        /// </summary>
        private static void NotifyIdentifierNotProvided(IdentifierInfo identifierInfo, bool isCsv)
        {
            string message = string.Empty;

            if (identifierInfo.Instance)
            {
                identifierInfo.Identifier = GetIdentifierString(identifierInfo.Identifier, identifierInfo.Template, identifierInfo.Version);

                if (isCsv)
                {
                    message = string.Format(CultureInfo.InvariantCulture, "Unable to import {0} because of missing {1} in data row {2}.", identifierInfo.Identifier, "instance name", identifierInfo.RowCount);
                }
                else
                {
                    message = string.Format(CultureInfo.InvariantCulture, "Unable to import {0} because of missing {1}.", identifierInfo.Identifier, "instance name");
                }
                if (identifierInfo.ImportResult != null)
                {
                    identifierInfo.ImportResult.InstancesSummaryInfo.Failed++;
                }
            }
            else
            {
                identifierInfo.Identifier = string.IsNullOrEmpty(identifierInfo.Identifier) ? "the folder" : identifierInfo.Identifier;
                if (isCsv)
                {
                    message = string.Format(CultureInfo.InvariantCulture, "Unable to import {0} because of missing {1} in data row {2}.", identifierInfo.Identifier, "instance name", identifierInfo.RowCount);
                }
                else
                {
                    message = string.Format(CultureInfo.InvariantCulture, "Unable to import {0} because of missing {1}.", identifierInfo.Identifier, "instance name");
                }

                if (identifierInfo.ImportResult != null)
                {
                    identifierInfo.ImportResult.FoldersSummaryInfo.Failed++;
                }
            }


            ApplicationFolder parentFolder = null;
            if (identifierInfo.TargetFolderKey != -1)
            {
                parentFolder = SvcExecutionContext.Current.DataProvider.Open<ApplicationFolder>(identifierInfo.TargetFolderKey);
            }

            NotificationHelper.SendNotification(identifierInfo.Action, parentFolder != null ? parentFolder.FullPath : null, message, "Folder", false);
        }

        /// <summary>
        /// Does nothing unless the record is an instance and the import is CSV.
        /// ProcessInstanceRecords calls it only when IsCsv holds, with Instance set to true.
        /// </summary>
        private void NotifyInstanceNameNotProvided(IdentifierInfo info)
        {
            string message = string.Empty;

            if (info.Instance && this.IsCsv)
            {
                info.Identifier = GetIdentifierString(info.Identifier, info.Template, info.Version);
                message = string.Format(CultureInfo.InvariantCulture, "Unable to import {0} because of missing {1} in data row {2}.", info.Identifier, "instance name", info.RowCount);

                if (info.ImportResult != null)
                {
                    info.ImportResult.InstancesSummaryInfo.Failed++;
                }

                ApplicationFolder parentFolder = null;
                if (info.TargetFolderKey != -1)
                {
                    parentFolder = SvcExecutionContext.Current.DataProvider.Open<ApplicationFolder>(info.TargetFolderKey);
                }

                NotificationHelper.SendNotification(info.Action, parentFolder != null ? parentFolder.FullPath : null, message, "Folder", false);
            }
        }

        /// <summary>
        /// Produces a display name with template and version. For example, "Pump1", "Tpl" and "2"
        /// give "Pump1 (Tpl-2)", and an empty identifier gives "(Tpl-2)".
        /// </summary>
        private static string GetIdentifierString(string identifier, string template, string version)
        {
            return string.IsNullOrEmpty(identifier) ? "(" + template + "-" + version + ")" : identifier + " (" + template + "-" + version + ")";
        }

        /// <summary>
        /// Counts the records whose Action is exactly "Create" (a case-sensitive match) and
        /// reserves that many against the size license, with both steps under lockObject. If the
        /// reservation is refused, a notification and an audit failure run through the scope before
        /// the exception aborts the import.
        /// </summary>
        private void ReserveInstanceCountForImport(AppImportableObjectInfo itemTobeImported, IMultiCommitContextScope scope)
        {
            lock (lockObject)
            {
                var instancesCreated = itemTobeImported.InstanceRecords.Count(x => x.Action == "Create");
                if (!ApplicationSizeLicenseTransactionManager.Reserve(instancesCreated))
                {
                    var message = string.Format(CultureInfo.InvariantCulture,
                                            "{0} is not successful - Aborting operation, license limit has reached or license not available.",
                                            "Import");

                    scope.ExecuteTransaction(() =>
                        {
                            NotificationHelper.SendNotification("Create", FullPath, message, "Folder", false);
                            SvcExecutionContext.Current.AuditProvider.Failed("Not successful");
                        });

                    throw new ApplicationSizeInstanceLimitReachedException("Aborting operation, license limit has reached or license not available.\nPlease refer About Dialog for more details.");
                }
            }
        }


        /// <summary>
        /// Visits each record marked IsLinkImportable and opens its persisted instance using the
        /// key stored as the dictionary value. Each record's links are imported in one transaction
        /// for that record. processedNullInterfaceLinkRecords collects the link records handled so
        /// far across all instances. The result lists assigned destination instances whose link
        /// import reported assignment, and the same instance may appear more than once.
        /// </summary>
        public List<ApplicationInstance> CreateLinksAfterImport(IMultiCommitContextScope scope,
                                                                                                            Dictionary<ApplicationInstanceRecord, long> listOfInstanceRecords,
                                                                                                            ImportSummary linkSummary, bool isCsv)
        {
            var modifiedInstances = new List<ApplicationInstance>();
            var processedNullInterfaceLinkRecords = new List<InterfaceLinkRecord>();
            // This flag is shared by all instance records. The unprocessed-record check therefore
            // runs only once per call, right after the first link record is handled.
            var isFirstTimeRecordCheck = true;

            foreach (var recordKey in listOfInstanceRecords)
            {
                if (recordKey.Key.IsLinkImportable)
                {
                    var instanceRecord = recordKey.Key;
                    scope.ExecuteTransaction(() =>
                    {
                        // count tallies the NullInterface links seen so far for this record. The
                        // add-link flag is true while count equals 1. For example, links Null,
                        // Real, Null give counts 1, 1, 2 and flags true, true, false.
                        var count = 0;
                        foreach (var nullInterfaceLinkRecord in GetApplicationInterfaceLinkRecords(instanceRecord))
                        {
                            var isLinkImportable = false;
                            // This is a case-sensitive substring test on either the source or the
                            // destination interface identifier.
                            if (nullInterfaceLinkRecord.SourceInterfaceIdentifier.Contains("NullInterface") ||
                                nullInterfaceLinkRecord.DestinationInterfaceIdentifier.Contains("NullInterface"))
                            {
                                count = ++count;
                            }
                            else
                            {
                                isLinkImportable = true;   
                            }

                            // Only link records whose source matches this instance record are
                            // imported. The others are skipped here.
                            if (instanceRecord.VerifySourceInfo(nullInterfaceLinkRecord))
                            {
                                var isAddLinkAvailableForInterface = count == 1;
                                var applicationInstance = SvcExecutionContext.Current.DataProvider.Open<ApplicationInstance>(recordKey.Value);
                                
                                ApplicationInstance destinationInstance = null;
                                // For a delete, the destination is looked up before Import runs,
                                // while the existing link is still in the source instance's
                                // InterfaceLinks. For other actions the lookup runs after Import
                                // has applied its change.
                                if (isLinkImportable && nullInterfaceLinkRecord.Action == "Delete")
                                {
                                    destinationInstance = GetDestinationInstance(applicationInstance,
                                                                                                                 nullInterfaceLinkRecord);
                                }
                                
                                var isAssigned = nullInterfaceLinkRecord.Import(listOfInstanceRecords, applicationInstance,
                                                                                                processedNullInterfaceLinkRecords, linkSummary,
                                                                                                isAddLinkAvailableForInterface, instanceRecord);

                                if (isLinkImportable && nullInterfaceLinkRecord.Action != "Delete")
                                {
                                    destinationInstance = GetDestinationInstance(applicationInstance,
                                                                                                                 nullInterfaceLinkRecord);
                                }

                                // A destination is recorded only if Import reported assignment, a
                                // matching destination was found, and that destination is itself
                                // assigned.
                                if (isAssigned && destinationInstance != null && destinationInstance.IsAssigned)
                                {
                                    modifiedInstances.Add(destinationInstance);
                                }
                            }

                            if (isFirstTimeRecordCheck)
                            {
                                // When this folder has InterfaceLinksRecords, the unprocessed set
                                // is those records minus the ones already processed. Except uses
                                // default equality and drops duplicates. Without them, all of the
                                // record's own links are used.
                                var notProcessedInterfaces =
                                        InterfaceLinksRecords != null ? InterfaceLinksRecords.Except(processedNullInterfaceLinkRecords) :
                                                instanceRecord.InterfaceLinkRecords;

                                ProcessUnprocessedInterfaceRecords(linkSummary, notProcessedInterfaces, instanceRecord);
                                isFirstTimeRecordCheck = false;
                            }
                        }
                    });
                }
            }

            // In a final transaction, every folder-level link record not flagged IsNotOrphanEntry
            // is reported and counted as a warning, not a failure. The CSV message quotes the row,
            // and the other form quotes the source identifier.
            scope.ExecuteTransaction(() =>
                                                        {
                                                            if (InterfaceLinksRecords != null)
                                                            {
                                                                foreach (var errorRecord in InterfaceLinksRecords)
                                                                {
                                                                    if (!errorRecord.IsNotOrphanEntry)
                                                                    {
                                                                        if (isCsv)
                                                                        {
                                                                            NotificationHelper.SendNotification(errorRecord.Action, errorRecord.SourceInstanceIdentifier,
                                                                                string.Format("Unable to import Link because of missing or invalid data in row {0}.", errorRecord.RowItemCount),
                                                                                "Instance", false);
                                                                        }
                                                                        else
                                                                        {
                                                                            NotificationHelper.SendNotification(errorRecord.Action, errorRecord.SourceInstanceIdentifier,
                                                                                string.Format("Unable to import Link because of missing or invalid data for {0}.", errorRecord.SourceInstanceIdentifier), "Instance", false);
                                                                        }

                                                                        ++linkSummary.Warnings;
                                                                    }
                                                                }
                                                            }
                                                        });

            return modifiedInstances;
        }

        /// <summary>
        /// Returns null unless the record's source matches sourceInstance by name, parent path and
        /// template. Otherwise it returns the destination of the first matching link, or null if no
        /// link matches.
        /// </summary>
        private ApplicationInstance GetDestinationInstance(ApplicationInstance sourceInstance,
                                                                                                ApplicationInterfaceLinkRecord sourceLinkRecord)
        {
            ApplicationInstance destinationInstance = null;
            if (IsSourceMatching(sourceLinkRecord, sourceInstance))
            {
                // The first link whose destination matches is used. A destination that is not an
                // ApplicationInstance is skipped.
                var link = sourceInstance.InterfaceLinks.FirstOrDefault(item =>
                        item.DestinationInstance is ApplicationInstance &&
                        IsDestinationMatching(sourceLinkRecord,
                                item.DestinationInstance as ApplicationInstance));

                if (link != null && link.DestinationInstance != null)
                {
                    destinationInstance = link.DestinationInstance as ApplicationInstance;
                }
            }
            return destinationInstance;
        }

        /// <summary>
        /// The string comparisons are ordinal and case-sensitive, and the method reads
        /// sourceInstance.Parent.FullPath.
        /// </summary>
        private static bool IsSourceMatching(ApplicationInterfaceLinkRecord linkRecord, ApplicationInstance sourceInstance)
        {
            return linkRecord.SourceInstanceName == sourceInstance.Name &&
                    linkRecord.SourcePath == sourceInstance.Parent.FullPath &&
                    linkRecord.SourceInstanceTemplateIdentifier == sourceInstance.TemplateIdentifier;
        }

        private static bool IsDestinationMatching(ApplicationInterfaceLinkRecord linkRecord, ApplicationInstance destinationInstance)
        {
            return linkRecord.DestinationInstanceName == destinationInstance.Name &&
                    linkRecord.DestinationPath == destinationInstance.Parent.FullPath &&
                    linkRecord.DestinationInstanceTemplateIdentifier == destinationInstance.TemplateIdentifier;
        }

        /// <summary>
        /// Only ApplicationInterfaceLinkRecords with a mismatched column count are reported, and
        /// each one counts as a failure. The instance is reopened by key to obtain its path for the
        /// notification.
        /// </summary>
        private static void ProcessUnprocessedInterfaceRecords(ImportSummary linkSummary, IEnumerable<InterfaceLinkRecord> notProcessedList,
                                                                                                        ApplicationInstanceRecord instanceRecord)
        {
            foreach (InterfaceLinkRecord item in notProcessedList)
            {
                if (item is ApplicationInterfaceLinkRecord && ((ApplicationInterfaceLinkRecord)item).IsRowItemNotMatching)
                {
                    var applicationInstance = SvcExecutionContext.Current.DataProvider.Open<ApplicationInstance>(instanceRecord.ApplicationInstance.Key);
                    NotificationHelper.SendNotification(((ApplicationInterfaceLinkRecord)item).Action, applicationInstance.FullPath,
                        string.Format("Unable to import {0} because of missing or extra comma separators in data row {1}.", "Link", ((ApplicationInterfaceLinkRecord)item).RowItemCount), "Instance", false);

                    ++linkSummary.Failed;
                }
            }
        }

        /// <summary>
        /// Hierarchical is compared to "TRUE" without regard to case. Hierarchical records match
        /// links on Location plus the root identifier. Other records match SourcePath plus
        /// SourceInstanceName against the instance's FullPath, so "A\B" and "P1" match "A\B\P1".
        /// The query is deferred and is evaluated again each time it is enumerated.
        /// </summary>
        private static IEnumerable<ApplicationInterfaceLinkRecord> GetApplicationInterfaceLinkRecords
                                                                                            (ApplicationInstanceRecord instanceRecord)
        {
            IEnumerable<ApplicationInterfaceLinkRecord> linkRecords;
            if (string.Equals(instanceRecord.Hierarchical, "TRUE", StringComparison.OrdinalIgnoreCase))
            {
                linkRecords = instanceRecord.InterfaceLinkRecords.Where(p =>
                        string.Equals((p.SourcePath + "\\" + p.SourceInstanceIdentifier),
                        instanceRecord.Location + "\\" + instanceRecord.RootRecord.Identifier));
            }
            else
            {
                linkRecords = instanceRecord.InterfaceLinkRecords.Where(p =>
                        string.Equals((p.SourcePath + "\\" + p.SourceInstanceName),
                        instanceRecord.ApplicationInstance.FullPath));
            }
            return linkRecords;
        }

        /// <summary>
        /// The folder takes this folder's Area only when its own Area is empty, so an existing area
        /// is never overwritten.
        /// </summary>
        private void UpdateFolderArea(ApplicationFolder folder)
        {
            if (string.IsNullOrEmpty(folder.Area) && !string.IsNullOrEmpty(this.Area))
            {
                folder.Area = this.Area;
            }
        }
        #endregion Methods

        #endregion Private

        #region Public

        #region Methods

        /// <summary>
        /// Checks this folder's instances first, then recurses depth-first into the subfolders, and
        /// stops at the first assigned instance found.
        /// </summary>
        public bool IsAnyInstanceAssigned()
        {
            var anyInstance = base.Instances.OfType<ApplicationInstance>().Any(inst => inst.IsAssigned);

            if (!anyInstance)
            {
                return base.Folders.OfType<ApplicationFolder>().Any(
                    folder => folder.IsAnyInstanceAssigned());
            }

            return true;
        }

        /// <summary>
        /// Sets result.Result to true if any ApplicationFolder in entities has an assigned
        /// hierarchical instance anywhere beneath it. Other entities are ignored, and an empty list
        /// yields false. The same result object is returned.
        /// </summary>
        public static Result CheckHierarchicalAssignedInstances(IList<BaseEntity> entities, ResultObject<object> result)
        {
            var anyInstance = false;
            foreach (var entity in entities)
            {
                var folder = entity as ApplicationFolder;
                if (folder != null && folder.CheckHierarchicalAssignedInstances())
                {
                    result.Result = true;
                    anyInstance = true;
                    break;
                }
            }

            if (!anyInstance)
            {
                result.Result = false;
            }

            return result;
        }

        /// <summary>
        /// An instance counts only if it is both assigned and hierarchical. Subfolders are searched
        /// recursively only when this folder has no such instance.
        /// </summary>
        public bool CheckHierarchicalAssignedInstances()
        {
            bool hierarchicalResult = base.Instances.OfType<ApplicationInstance>().Any(
                            inst => inst.IsAssigned && inst.IsHierarchical);

            if (hierarchicalResult == false)
            {
                hierarchicalResult = base.Folders.OfType<ApplicationFolder>().Any(
                            folder => folder.CheckHierarchicalAssignedInstances());
            }

            return hierarchicalResult;
        }

        /// <summary>
        /// The base update always runs first. The identifier-change message is published only in
        /// the lite product and only when the updated expression is "Identifier".
        /// </summary>
        public override void Update(UpdateArgs args)
        {
            base.Update(args);

            if (BrandingResourceMapper.IsInstalledProductLite && args.Expression == "Identifier")
            {
                SvcExecutionContext.Current.ServiceHub.MessageBus.Publish<ApplicationFolder, NotifyFolderIdentifierChanged>(this, new NotifyFolderIdentifierChanged());
            }
        }

        /// <summary>
        /// The folder is locked before the default name is chosen. UniqueString builds that name
        /// from the "Folder_" prefix against the identifiers of the existing child folders.
        /// </summary>
        public override Folder CreateFolder()
        {
            this.LockForModification(base.Identifier);
            var defaultIdentifier = base.Folders.UniqueString("Folder_", (child) => child.Identifier);
            return this.CreateFolderInternal(defaultIdentifier, "Create");
        }

        public ApplicationFolder CreateFolder(string identifier)
        {
            return CreateFolder(identifier, "Create");
        }

        /// <summary>
        /// The one-argument overload passes the action "Create". The identifier must be unique
        /// among the child folders, and if it is not, IdentifierNotValidException is thrown with
        /// the reason on a new line.
        /// </summary>
        public ApplicationFolder CreateFolder(string identifier, string action)
        {
            this.LockForModification(base.Identifier);
            string reason;

            var unique = identifier.IsUnique(base.Folders, (f) => f.Identifier, out reason);
            if (unique == false)
            {
                string message = "Cannot create folder. " + Environment.NewLine + reason;
                throw new IdentifierNotValidException(null, message);
            }

            return this.CreateFolderInternal(identifier, action);
        }

        #endregion Methods
        #endregion Public
    }
}
