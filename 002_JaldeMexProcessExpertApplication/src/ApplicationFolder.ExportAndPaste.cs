/*
 * Exports an application folder and its linked instances into an application export record, and
 * pastes copied folders and instances into this folder. Export builds an ApplicationFolderRecord,
 * attaches matching interface link records to each linked instance's record, and keeps one
 * deduplicated copy of each link on the export record. Paste picks its path by comparing the
 * system of the first copied item with this application's system. Within one system, items are
 * parsed, license-checked, locked and pasted. Across systems, items are serialized to a temporary
 * XML file under the source system's context and then deserialized into the target folders.
 * Skipped or locked items are reported through notifications and audit status.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using JaldeMex.ProcessExpert.Application.Transient;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.DataObjects;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.Instantiation;
using Svc = JaldeMex.ProcessExpert.FoundationEssentials.Services;
using Configuration = JaldeMex.ProcessExpert.FoundationUtils.Configuration;


namespace JaldeMex.ProcessExpert.Application
{
    /// <summary>
    /// Manages instances of <see cref="JaldeMex.ProcessExpert.Instantiation.Folder"/>.
    /// </summary>
    public partial class ApplicationFolder : Folder, IPastable, IMultiExportable, IExportable, IImportable, IExternalizeServiceProvider, IInternalizeServiceProvider, IProvideMultitargetDeleteInputHandler
    {
        #region Properties

        /// <summary>
        /// Performs the AddExportables Method
        /// </summary>
        /// <param name="exportable">The exportable.</param>
        /// <param name="serializer">The serializer.</param>
        public void AddExportables(IExportable exportable, SimpleFormatter serializer, bool addParent)
        {
            // Any exportable that is not an ApplicationExportRecord, or one whose folder list is
            // null, ends the method without exporting anything.
            var applicationExportRecord = exportable as ApplicationExportRecord;
            var applicationFolders                                       = applicationExportRecord?.ApplicationFolders;
            if (applicationFolders == null)
            {
                return;
            }

            // The folder is exported when its full path is "Root", compared case-insensitively, or
            // when IsFolderExportable accepts it for the folders already collected.
            if (string.Equals(FullPath, "Root", StringComparison.OrdinalIgnoreCase) ||
                IsFolderExportable(applicationFolders, FullPath))
            {
                applicationFolders.Add(this);

                try
                {
                    // The folder is locked for the export, and then its hierarchy is locked. A
                    // ConcurrentUsageException from either lock is reported, marked as failed in
                    // the audit, and rethrown, so the export stops.
                    this.LockForModification(Identifier, "export", true);

                    LockHierarchyWithoutTemplateLock(this);
                }
                catch (ConcurrentUsageException)
                {
                    var notification = string.Format(CultureInfo.InvariantCulture, "{0} is not exported - locked for modification", NotificationEntityDisplayName);
                    NotificationHelper.SendNotification("Export",
                        FullPath,
                        notification,
                        "Folder");
                    Svc.SvcExecutionContext.Current.AuditProvider.Failed("Not successful");
                    throw;
                }
                // LinkedInstances maps each ApplicationInstance to its ApplicationInstanceRecord.
                // The record for an instance is filled in below with the link records that touch
                // that instance.
                var linkedNodes                                              = (exportable as ApplicationExportRecord)?.LinkedInstances;
                FolderRecord = new ApplicationFolderRecord(this, linkedNodes);
                var appInterfaceLinkRecords                                  = ApplicationInstance.ExportLinkInfo(linkedNodes);
                // Link matching runs only when there are linked instances and ExportLinkInfo
                // produced at least one link record.
                if (linkedNodes != null
                    && linkedNodes.Any()
                    && appInterfaceLinkRecords.Any())
                {
                    foreach (var linkedInstance in linkedNodes
                        .Where(s => s.Key.InterfaceLinks.Any()))
                    {
                        foreach (var appterfaceLinkRecord in appInterfaceLinkRecords)
                        {
                            // Links are matched to instances by name, on either end. A link
                            // between two linked instances therefore matches twice and is added to
                            // both instance records. AddExportableLink keeps only one copy of it
                            // on the export record.
                            if (appterfaceLinkRecord.SourceInstanceName == linkedInstance.Key.Name ||
                                appterfaceLinkRecord.DestinationInstanceName == linkedInstance.Key.Name)
                            {
                                linkedInstance.Value.InterfaceLinkRecords.Add(appterfaceLinkRecord);
                                AddExportableLink(exportable, applicationExportRecord, appterfaceLinkRecord);
                            }
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Adds the link to the export record's interface link records if no equivalent link in either direction exists there.
        /// </summary>
        private static void AddExportableLink(IExportable exportable,
                                              ApplicationExportRecord applicationExportRecord,
                                              ApplicationInterfaceLinkRecord link)
        {
            
            // Two links count as duplicates when all six identifiers are equal, or when they are
            // equal with source and destination swapped. For example, a link from instance 5 to
            // instance 9 is not added when a link from 9 to 5 on the same interfaces is already
            // present. Without the reverse check, a link reached from both of its instances would
            // be exported in both directions.
            if (!applicationExportRecord.ApplicationInterfaceLinkRecords.Any(p => link.DestinationInstanceIdentifier == p.DestinationInstanceIdentifier 
                                                                             && link.DestinationInstanceTemplateIdentifier == p.DestinationInstanceTemplateIdentifier
                                                                             && link.DestinationInterfaceIdentifier == p.DestinationInterfaceIdentifier
                                                                             && link.SourceInstanceIdentifier == p.SourceInstanceIdentifier
                                                                             && link.SourceInstanceTemplateIdentifier == p.SourceInstanceTemplateIdentifier
                                                                             && link.SourceInterfaceIdentifier == p.SourceInterfaceIdentifier
                                                                             || link.DestinationInstanceIdentifier == p.SourceInstanceIdentifier 
                                                                             && link.DestinationInstanceTemplateIdentifier == p.SourceInstanceTemplateIdentifier
                                                                             && link.DestinationInterfaceIdentifier == p.SourceInterfaceIdentifier
                                                                             && link.SourceInstanceIdentifier == p.DestinationInstanceIdentifier
                                                                             && link.SourceInstanceTemplateIdentifier == p.DestinationInstanceTemplateIdentifier
                                                                             && link.SourceInterfaceIdentifier == p.DestinationInterfaceIdentifier))
            {
                (exportable as ApplicationExportRecord)?.ApplicationInterfaceLinkRecords.Add(link);
            }
        }

        /// <summary>
        /// Adds this folder and the selected linked instances to the export record.
        /// </summary>
        /// <param name="exportable">The export able instance.</param>
        /// <param name="serializer">The serializer.</param>
        /// <param name="selectedItems">The selected instances.</param>
        public void AddExportables(IExportable exportable, SimpleFormatter serializer, IList<object> selectedItems, bool addParent)
        {
            (exportable as ApplicationExportRecord)?.ApplicationFolders.Add(this);

            // Only linked instances that appear in selectedItems are kept, so the folder record
            // and the link records cover just the user's selection.
            var linkedNodes = (exportable as ApplicationExportRecord)?.LinkedInstances;
            var instances = new Dictionary<ApplicationInstance, ApplicationInstanceRecord>();
            foreach (var linkedInstance in linkedNodes)
            {
                if (selectedItems.Contains(linkedInstance.Key))
                {
                    instances.Add(linkedInstance.Key, linkedInstance.Value);
                }
            }

            // The selection is also passed to the folder record. IncludeUidAttribute is turned on
            // for this selective export only. The whole-folder overload above does not set it.
            FolderRecord = new ApplicationFolderRecord(this, instances, selectedItems);
            
            FolderRecord.IncludeUidAttribute = true;

            var applicationExportRecord = exportable as ApplicationExportRecord;
            // Link records are built from the filtered instances, so links of unselected instances
            // are left out. Matching then works by name, as in the other overload.
            var applicationInterfaceLinkRecords = ApplicationInstance.ExportLinkInfo(instances);
            if (instances != null
                && instances.Any()
                && applicationInterfaceLinkRecords.Any())
            {
                foreach (var linkedInstance in instances
                    .Where(s => s.Key.InterfaceLinks.Any()))
                {
                    foreach (var appterfaceLinkRecord in applicationInterfaceLinkRecords)
                    {
                        if (appterfaceLinkRecord.SourceInstanceName == linkedInstance.Key.Name ||
                            appterfaceLinkRecord.DestinationInstanceName == linkedInstance.Key.Name)
                        {
                            linkedInstance.Value.InterfaceLinkRecords.Add(appterfaceLinkRecord);
                            AddExportableLink(exportable, applicationExportRecord, appterfaceLinkRecord);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gives each record a non-null instance list, then nests subfolders under their parents in
        /// place. The same list is returned, now holding only records whose parent is not in the
        /// list.
        /// </summary>
        public IList<ApplicationFolderRecord> GetSubFolder(IList<ApplicationFolderRecord> folders)
        {
            foreach (var folder in folders)
            {
                if(folder.ApplicationInstanceRecords == null)
                {
                    folder.ApplicationInstanceRecords = new List<ApplicationInstanceRecord>();
                }
            }
            FindChild(folders);
            return folders;
        }


        /// <summary>
        /// Nests folder records by location. A record is treated as a child of another when its
        /// Location equals the parent's Location, a backslash, and the parent's Identifier. For
        /// example, a folder with Location "Root" and Identifier "A" takes the record whose
        /// Location is "Root\A". The child is then removed from the caller's list.
        /// </summary>
        private void FindChild(IList<ApplicationFolderRecord> folders)
        {
            // The loops run over a copy because the caller's list is changed during iteration.
            // Records removed from the caller's list still take part in matching, so deeper levels
            // are nested as well.
            List<ApplicationFolderRecord> allFolders = folders.ToList();
            foreach (ApplicationFolderRecord folder in allFolders)
            {
                if (folder.ApplicationSubfoldersRecords == null)
                {
                    folder.ApplicationSubfoldersRecords = new List<ApplicationFolderRecord>();
                }

                foreach (ApplicationFolderRecord subFolder in allFolders)
                {
                    // Every record gets an empty subfolder list, so records with no children still
                    // have a non-null collection.
                    if (subFolder.ApplicationSubfoldersRecords == null)
                    {
                        subFolder.ApplicationSubfoldersRecords = new List<ApplicationFolderRecord>();
                    }

                    if ((subFolder != folder) && (subFolder.Location == folder.Location + "\\" + folder.Identifier))
                    {                        
                        folder.ApplicationSubfoldersRecords.Add(subFolder);
                        folders.Remove(subFolder);
                    }
                }
            }
        }
        #endregion

        #region Members

        /// <summary>
        /// Gets the Pasted Instances
        /// </summary>
        public IList<long> PastedInstances
        {
            // PastedInstances holds the values of the instance mapping from the most recent
            // PasteItemsAfterLicenseCheck. It stays null until that method first runs.
            get;
            private set;
        }

        /// <summary>
        ///     Paste a list of items at the the given entity identifier
        /// </summary>
        /// <param name="copyPasteDataItems">list of items to paste</param>
        public Result Paste(IList<CopyPasteDataItem> copyPasteDataItems)
        {
            // Earlier results are cleared before a new paste. The null-conditional call covers the
            // case where no paste has run yet.
            PastedInstances?.Clear();
            
            // The first item decides the path for the whole list, so the list must be non-empty.
            // If its system equals this application's system, the paste runs within the system.
            // Otherwise it runs across systems, with this folder's key as the only target.
            var failedPasteItemsInfo = ApplicationRoot.System == copyPasteDataItems[0].System ?
                    PasteWithinSystem(copyPasteDataItems) :
                    PasteItemsAcrossSystem(copyPasteDataItems, new List<long> { Key });

            // IsSuccess is always true here. Items that were skipped or not found are returned in
            // FailedPasteItemsInfo. A lock conflict that is rethrown never reaches this point.
            var resultObject = new ResultObject<FailedPasteItemsInfo>
            {
                IsSuccess = true,
                Result = failedPasteItemsInfo
            };

            return resultObject;
        }

        /// <summary>
        /// Pastes the items to the application folder.
        /// </summary>
        /// <param name="copyPasteDataItems">The copypastedataitems collection.</param>
        internal FailedPasteItemsInfo PasteItemsAcrossSystem(IList<CopyPasteDataItem> copyPasteDataItems, IList<long> targetKeys)
        {
            // The notification header and entity type depend on the type of the first item only. A
            // mixed selection that starts with a folder is reported as a folder paste.
            var notificationHeader = copyPasteDataItems[0].Type == typeof(ApplicationFolder).FullName ?
            string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Paste", "Folder(s)") :
            string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Paste", "Instance(s)");
            
            var notificationEntityType = copyPasteDataItems[0].Type == typeof(ApplicationFolder).FullName ?
                                         "Folder" : "Instance";

            // When there is more than one target key, "Multiple Entities" replaces this folder's
            // path in the notification.
            NotificationHelper.SendNotification("Paste",
                                                targetKeys.Count > 1 ? "Multiple Entities" : FullPath,
                                                notificationHeader,
                                                notificationEntityType,
                                                true);
            Svc.SvcExecutionContext.Current.AuditProvider.Progress("In-Progress");
            var result = PasteAcrossSystem(copyPasteDataItems, targetKeys);

            var failedPasteItemsInfo = new FailedPasteItemsInfo();

            // Only items that were not found in the source system are copied into the failed list.
            // Locked items are reported through notifications but still cause the warning status
            // below.
            if (result.DeletedItems != null)
            {
                foreach (var failedPasteItem in result.DeletedItems)
                {
                    failedPasteItemsInfo.FailedPasteItems.Add(failedPasteItem);
                }
            }

            // If any item was not found or was locked, the audit records a warning and the result
            // is flagged CompletedWithWarnings. Otherwise the audit records success.
            if ((result.DeletedItems != null && result.DeletedItems.Count > 0) ||
                (result.LockedItems != null && result.LockedItems.Count > 0))
            {
                Svc.SvcExecutionContext.Current.AuditProvider.Warning("Completed with warnings");
                failedPasteItemsInfo.Message = "Paste completed with warnings. Please see the notification panel for details.";
                failedPasteItemsInfo.CompletedWithWarnings = true;
            }
            else
            {
                Svc.SvcExecutionContext.Current.AuditProvider.Success("Completed");
            }
            return failedPasteItemsInfo;
        }

        /// <summary>
        /// Pastes the across system.
        /// </summary>
        /// <param name="copyPasteDataItems">The copypastedataitems.</param>
        /// <param name="targetKeys">The target keys.</param>
        private SerializeResult PasteAcrossSystem(IList<CopyPasteDataItem> copyPasteDataItems, IList<long> targetKeys)
        {
            // A random file name in the configured temporary folder gives each cross-system paste
            // its own intermediate XML file.
            var fileName = string.Format(CultureInfo.InvariantCulture, "{0}.xml", Path.GetRandomFileName());
            var filePath = Path.Combine(Configuration.Folders.Temporary, fileName);            
            var serializeResult = new SerializeResult();

            // Serialization runs inside a new execution context scope for the source system taken
            // from the first item. This lets the items be read where they live. If the request
            // does not run the closure, the empty SerializeResult created above is kept.
            SvcExecutionContext.Current.ServiceHub.CreateNewExecutionContextScope(
                    copyPasteDataItems[0].System, SvcExecutionContext.Current.Info)
                    .ExecuteRequest(
                        () =>
                        {
                            serializeResult = PerformExternalize(copyPasteDataItems, filePath);
                        });

            // Each item missing from the source system produces a "not created" notification. The
            // item type decides whether it is reported as a folder or an instance.
            if (serializeResult.DeletedItems != null)
            {
                foreach (var item in serializeResult.DeletedItems)
                {
                    var notificationType = item.Type == typeof(ApplicationFolder).FullName
                                               ? "Folder"
                                               : "Instance";

                    NotificationHelper.SendNotification("Create",
                                                        item.FullPath,
                                                        string.Format(CultureInfo.InvariantCulture,
                                                                      "{0} is not created - not found in {1}.",
                                                                      item.Identifier,
                                                                      item.System),
                                                        notificationType);
                }
            }

            // Each item that was locked in the source system is reported as not created.
            if (serializeResult.LockedItems != null)
            {
                foreach (var item in serializeResult.LockedItems)
                {
                    var notificationType = item.Type == typeof (ApplicationFolder).FullName
                        ? "Folder"
                        : "Instance";

                    var notification = string.Format(CultureInfo.InvariantCulture, "{0} is not created - locked for modification", item.Identifier);
                    NotificationHelper.SendNotification("Create",
                        item.FullPath,
                        notification,
                        notificationType);
                }
            }

            // Deserialization into the targets runs after the serializer has been disposed, so the
            // file is complete before it is read. It runs in the current context, not in the
            // source scope.
            PerformInternalize(targetKeys, filePath);

            return serializeResult;
        }

        /// <summary>
        /// Performs the internalize.
        /// </summary>
        /// <param name="targetKeys">The target application folders</param>
        /// <param name="filePath">The file path.</param>
        private void PerformInternalize(IList<long> targetKeys, string filePath)
        {
            // The finally block deletes the temporary file whether deserialization succeeds or
            // throws.
            try
            {
                using (var serializer = SimpleFormatter.OpenRead(filePath))
                {
                    // The result is read only when it is a ResultObject<DeserializeResult>.
                    // Otherwise no lock notifications are sent.
                    var resultObject = DeserializeFromTemporary(serializer, targetKeys) as ResultObject<DeserializeResult>;

                    if (resultObject != null)
                    {
                        var deserializeResult = resultObject.Result;
                        // Each target folder that was locked during deserialization gets a "Paste
                        // is not successful" notification.
                        foreach (var folder in deserializeResult.LockedTargets)
                        {

                            var notification = string.Format(CultureInfo.InvariantCulture, "{0} is not successful - {1} locked for modification", "Paste", folder.Identifier);
                            NotificationHelper.SendNotification("Create",
                                folder.FullPath,
                                notification,
                                "Folder");
                        }
                    }
                }
            }
            finally
            {
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }
            }
        }

        /// <summary>
        /// Peforms the externalize operation.
        /// </summary>
        /// <param name="copyPasteDataItems">The collection of items to be serialized.</param>
        /// <param name="filePath">The file path.</param>
        private SerializeResult PerformExternalize(IList<CopyPasteDataItem> copyPasteDataItems, string filePath)
        {           
            // The attributes dictionary is passed to the formatter as the "Attributes" option when
            // the file is opened for writing.
            var attributes = new Dictionary<string, string>
            {
                {"Version", "4.0.something"}
            };
            var serializeOptions = new OptionCollection { { "Attributes", attributes } };

            SerializeResult result = null;

            using (var serializer = SimpleFormatter.OpenWrite(filePath, serializeOptions))
            {
                // The "Operation" value is written before the items are serialized.
                serializer.SetValue("Operation", "SerializeToTemporary");
                var resultObject = SerializeToTemporary(serializer, copyPasteDataItems) as ResultObject<SerializeResult>;
                // A result of any other type leaves the method returning null.
                if (resultObject != null)
                {
                    result = resultObject.Result;
                }
            }

            return result;
        }

        /// <summary>
        /// Pastes the given folders and instances into this folder in one transaction and restores their links.
        /// </summary>
        /// <param name="sourceFolders">application folder collection to paste</param>
        /// <param name="sourceInstances">application instance collection to paste</param>
        /// <param name="instancesCommited">number of instances commited</param>
        internal void PasteItemsAfterLicenseCheck(IMultiCommitContextScope scope, IList<ApplicationFolder> sourceFolders, IList<ApplicationInstance> sourceInstances, ref int instancesCommited)
        {
            // Existing links are collected from all instances in the hierarchy of each source
            // folder, and from the directly selected instances, before anything is pasted.
            // RestoreLinksForPaste later recreates them using the old-to-new instance key mapping.
            var existingLinks = new List<long>();
            IDictionary<long, long> instancesMapping = new Dictionary<long, long>();
            sourceFolders.ForEach(folder => ExtractExistingLinks(folder.GetHierarchicalInstances, existingLinks));
            ExtractExistingLinks(sourceInstances, existingLinks);
            var sourceFoldersKeys = sourceFolders.Select(f => f.Key);
            var sourceInstanceKeys = sourceInstances.Select(inst => inst.Key);
            // The key is copied into a local so the transaction closure refers to a fixed target
            // folder.
            var targetFolderKey = Key;

            try
            {
                // All folders are pasted before any instances, inside one transaction. PasteFolder
                // and PasteInstance add entries to instancesMapping by reference.
                scope.ExecuteTransaction(() =>
                {
                    foreach (var folderkey in sourceFoldersKeys)
                    {
                        PasteFolder(targetFolderKey, folderkey, ref instancesMapping);
                    }

                    foreach (var instkey in sourceInstanceKeys)
                    {
                        PasteInstance(targetFolderKey, instkey, ref instancesMapping);
                    }

                    Svc.SvcExecutionContext.Current.AuditProvider.DisableLongOperation();
                });

                // Links are restored only after the transaction has run, so the mapping holds
                // every pasted instance.
                RestoreLinksForPaste(scope, existingLinks, instancesMapping);
            }
            finally
            {
                // The finally block runs even when the transaction or link restore throws. The
                // caller's commit count and PastedInstances then reflect whatever the mapping
                // holds at that point.
                instancesCommited = instancesCommited + instancesMapping.Count;
                PastedInstances = instancesMapping.Values.ToList();
            }
        }

        /// <summary>
        ///     Paste the collection of instances or folders to this folder entity.
        /// </summary>
        /// <param name="copyPasteDataItems">collection of items to paste</param>
        private FailedPasteItemsInfo PasteWithinSystem(ICollection<CopyPasteDataItem> copyPasteDataItems)
        {
            List<ApplicationFolder> foldersToBeCopied;
            List<ApplicationInstance> instancesToBeCopied;

            // Parsing splits the items into folders and instances. Items that cannot be resolved
            // are returned as failed entries in the summary.
            FailedPasteItemsInfo pasteSummary = ParseCopyPasteData(copyPasteDataItems, out foldersToBeCopied, out instancesToBeCopied);
            
            // itemsPasted starts as false when parsing already found at least one missing item.
            bool itemsPasted = pasteSummary.FailedPasteItems.Count <= 0;

            //check if we can paste items within unit limits
            CheckForLicenseInPaste(foldersToBeCopied, instancesToBeCopied, 1, this);
            
            // The closure is handed to PasteItems together with the lists. It sends the header
            // notification, locks this target folder, and reports each item that was not found.
            Action closure = () =>
            {
                var notificationEntityType = SendHeaderNotification(foldersToBeCopied, true, this);
                //Lock the parent folder for modification
                try
                {
                    // If the target folder is locked by someone else, the paste is reported as
                    // unsuccessful, a failed completion status is sent, and the exception is
                    // rethrown to stop the paste.
                    this.LockForModification(Identifier);
                }
                catch (ConcurrentUsageException)
                {
                    var notification = string.Format(CultureInfo.InvariantCulture, "{0} is not successful - {1} locked for modification", "Paste", Identifier);
                    NotificationHelper.SendNotification("Create",
                        FullPath,
                        notification,
                        "Folder");
                    NotifyCompletionStatus(false, false);
                    throw;
                }

                foreach(var failePasteItem in pasteSummary.FailedPasteItems)
                {
                    NotificationHelper.SendNotification("Create",
                                        failePasteItem.FullPath,
                                        string.Format(CultureInfo.InvariantCulture, "{0} is not created - not found in {1}.", failePasteItem.Identifier, failePasteItem.System),
                                        notificationEntityType);
                }
            };        
            PasteItems(foldersToBeCopied, instancesToBeCopied, closure, itemsPasted, pasteSummary);            
            return pasteSummary;
        }

        /// <summary>
        /// Sends the "Paste" start notification and sets the audit to in progress. It returns
        /// "Folder" when any folder is being copied and "Instance" otherwise. Callers use that
        /// value for later per-item notifications. Unlike the cross-system path, the header depends
        /// on whether any folder is present, not on the type of the first item.
        /// </summary>
        protected static string SendHeaderNotification(List<ApplicationFolder> foldersToBeCopied, bool singleTargetPaste, BaseEntity folder)
        {
            var notificationHeader = foldersToBeCopied.Count > 0 ?
                                    string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Paste", "Folder(s)") :
                                    string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Paste", "Instance(s)");

            var notificationEntityType = foldersToBeCopied.Count > 0 ?
                                         "Folder" : "Instance";

            NotificationHelper.SendNotification("Paste",
                                                singleTargetPaste ? folder.FullPath : "Multiple Entities",
                                                notificationHeader,
                                                notificationEntityType,
                                                true);
            Svc.SvcExecutionContext.Current.AuditProvider.Progress("In-Progress");

            return notificationEntityType;
        }

        /// <summary>
        /// Tries to lock each instance. Instances that lock are added to instancesNotLockedForCopy.
        /// Any conflict sets the returned flag to false. Because itemsPasted is passed by value,
        /// callers must use the return value.
        /// </summary>
        protected static bool LockInstancesToBeCopied(IList<ApplicationInstance> instancesToBeCopied, List<ApplicationInstance> instancesNotLockedForCopy, bool itemsPasted)
        {
             foreach (var instance in instancesToBeCopied)
            {
                try
                {
                    // The instance is added to the list only after its lock succeeds.
                    instance.LockForModification(instance.Identifier);
                    instancesNotLockedForCopy.Add(instance);
                }
                catch (ConcurrentUsageException)
                {
                    itemsPasted = false;
                    var notification = string.Format(CultureInfo.InvariantCulture, "{0} is not created - locked for modification", instance.NotificationEntityDisplayName);
                    NotificationHelper.SendNotification("Create",
                        instance.FullPath,
                        notification,
                        "Instance");
                    
                    // With a single selected instance, a conflict ends the whole paste. A failed
                    // completion status is sent and the exception is rethrown. With several
                    // instances, the locked one is skipped and the loop goes on.
                    if (instancesToBeCopied.Count == 1)
                    {
                        ApplicationFolder.NotifyCompletionStatus(false, false);
                        throw;
                    }
                }
            }
            return itemsPasted;
        }

        /// <summary>
        /// Locks each selected folder's hierarchy. Folders that lock are added to
        /// foldersNotLockedForCopy, and the method returns false if any lock failed. The caller
        /// must use the return value, because the flag is passed by value.
        /// </summary>
        protected static bool LockFoldersToBeCopied(IList<ApplicationFolder> foldersToBeCopied, List<ApplicationFolder> foldersNotLockedForCopy, bool itemsPasted)
        {
            //If any of the selected folders are locked for modification folders other than the lockedfolder
            //will be pasted, otherwise the paste operation will be cancelled

            foreach (ApplicationFolder folder in foldersToBeCopied)
            {
                try
                {
                    // The folder is added to the list only after its hierarchy lock succeeds.
                    LockHierarchyWithoutTemplateLock(folder);
                    foldersNotLockedForCopy.Add(folder);
                }
                catch (ConcurrentUsageException)
                {
                    itemsPasted = false;
                    var notification = string.Format(CultureInfo.InvariantCulture, "{0} is not created - locked for modification", folder.Identifier);
                    NotificationHelper.SendNotification("Create",
                        folder.FullPath,
                        notification,
                        "Folder");
                    // As with instances, a conflict on a lone selected folder cancels the paste
                    // and rethrows. With several folders, only the locked one is skipped.
                    if (foldersToBeCopied.Count == 1)
                    {
                        NotifyCompletionStatus(false, false);
                        throw;
                    }
                }
            }
            return itemsPasted;
        }

        #endregion
    }
}
