/*
 * Manages folders of application instances. It computes where a folder goes among its siblings by
 * GraphicalLocation, clones folders and instances for paste, and locks whole subtrees. On delete
 * it closes gaps in location numbering, and it builds and reads copy-paste payloads.
 * SerializeToTemporary opens each selected item, skips items whose ancestor is also selected,
 * locks them and gathers them into one PasteRootRecord before serializing it.
 * DeserializeFromTemporary reads those records back, reserves license capacity inside a lock, and
 * pastes either onto every target folder or into this folder.
 */
#define CODE_ANALYSIS
namespace JaldeMex.ProcessExpert.Application
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Xml.Linq;

    using JaldeMex.ProcessExpert.Application.Exceptions;
    using JaldeMex.ProcessExpert.Application.Licensing;
    using JaldeMex.ProcessExpert.Application.Transient;
    using JaldeMex.ProcessExpert.Application.Transient.PasteRecords;
    using JaldeMex.ProcessExpert.Core;
    using JaldeMex.ProcessExpert.Core.DataObjects;
    using JaldeMex.ProcessExpert.Core.ObjectContracts;
    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.Data.Attribute;
    using JaldeMex.ProcessExpert.Data.Diagnostics;
    using JaldeMex.ProcessExpert.Data.Externalization;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
    using JaldeMex.ProcessExpert.FoundationEssentials.Services;
    using JaldeMex.ProcessExpert.Instantiation;
    using IFormatter = JaldeMex.ProcessExpert.Data.Externalization.IFormatter;

    /// <summary>
    /// ApplicationFolder Class to represent instance folder created below Root/_Instances Folder
    /// e.g. Root/_Instances/{ApplicationFolder}
    /// Instance folder can be created below another instance folder
    /// </summary>
    [Persistible]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Application")]
    public partial class ApplicationFolder : Folder, IPastable, IMultiExportable, IExportable, IImportable, IExternalizeServiceProvider, IInternalizeServiceProvider, IProvideMultitargetDeleteInputHandler
    {
        private int instanceRecordsCount = 0;

        /// <summary>
        /// Method to find folder insert position
        /// </summary>
        /// <param name="parentFolder">ParentFolder</param>
        /// <param name="graphicalLocation">GraphicalLocation</param>
        /// <param name="oldGraphicalLocation">OldGraphicalLocation</param>
        /// <param name="createNewFolder">CreateNewFolder</param>
        /// <returns>FolderInsertIndex</returns>
        [SuppressMessage("StyleCop.CSharp.CsParser", "SA0102:SyntaxException", Justification = "StyleCop does not support c#6 syntax")]
        public static int GetFolderInsertIndex(Folder parentFolder, int graphicalLocation, int oldGraphicalLocation, bool createNewFolder = false)
        {
            // Stays 0 when the parent has no child folders, so the first folder goes at index 0.
            var folderInsertIndex = 0;

            if (parentFolder.Folders.Count > 0)
            {
                // Takes the last sibling already at the requested location so the new folder lands
                // after that whole group; e.g. locations [1,1,2] with graphicalLocation 1 match
                // index 1 and give insert index 2.
                var refFolder = parentFolder.Folders.LastOrDefault(o => o is ApplicationFolder folder && folder.GraphicalLocation == graphicalLocation);

                if (refFolder == null)
                {
                    // Children that are not ApplicationFolder count as location 0 here, so they
                    // never raise the maximum.
                    var maxGraphicalLocation = parentFolder.Folders.Max(x => (x as ApplicationFolder)?.GraphicalLocation ?? 0);

                    // A location below the current maximum needs a scan for the first larger
                    // group; e.g. locations [1,3] with request 2 scan, while request 4 appends at
                    // Count.
                    folderInsertIndex = graphicalLocation < maxGraphicalLocation
                                            ? GetFolderInsertIndex(parentFolder, graphicalLocation, folderInsertIndex, oldGraphicalLocation, createNewFolder)
                                            : parentFolder.Folders.Count;
                }
                else
                {
                    folderInsertIndex = parentFolder.Folders.IndexOf(refFolder) + 1;
                }

                // When an existing folder is repositioned rather than created, an end-of-list
                // result is pulled back to the last valid index; e.g. Count 3 gives 2 instead of
                // 3.
                if (!createNewFolder && folderInsertIndex == parentFolder.Folders.Count)
                {
                    folderInsertIndex = parentFolder.Folders.Count - 1;
                }
            }

            return folderInsertIndex;
        }

        /// <summary>
        /// Walks the siblings group by group; the incoming folderInsertIndex is returned unchanged
        /// if no sibling has a larger location.
        /// </summary>
        private static int GetFolderInsertIndex(
              Folder parentFolder,
              int graphicalLocation,
              int folderInsertIndex,
              int oldGraphicalLocation,
              bool createNewFolder)
        {
            var i = 0;
            while (i < parentFolder.Folders.Count)
            {
                // Non-ApplicationFolder children carry no location and are stepped over one at a
                // time.
                if (!(parentFolder.Folders[i] is ApplicationFolder temp))
                {
                    i++;
                    continue;
                }

                // The first sibling with a larger location marks the insert point just before it.
                if (graphicalLocation < temp.GraphicalLocation)
                {
                    folderInsertIndex = GetIndex(graphicalLocation, oldGraphicalLocation, createNewFolder, i);
                    break;
                }

                // Jumps i past the last sibling sharing temp's location, so a group is visited
                // once; e.g. locations [1,1,3] with request 2 jump from 0 to 2, then stop at index
                // 2.
                var refFolder = parentFolder.Folders.LastOrDefault(o => o is ApplicationFolder folder && folder.GraphicalLocation == temp.GraphicalLocation);
                i = parentFolder.Folders.IndexOf(refFolder) + 1;
            }
            return folderInsertIndex;
        }

        /// <summary>
        /// New folders keep the found index; an existing folder moving to a higher location gets
        /// index minus one, e.g. old 1, new 2, index 2 gives 1.
        /// </summary>
        private static int GetIndex(int graphicalLocation, int oldGraphicalLocation, bool createNewFolder, int index)
        {
            int newFolderInsertIndex;
            if (createNewFolder)
            {
                newFolderInsertIndex = index;
            }
            else
            {
                if (oldGraphicalLocation < graphicalLocation)
                {
                    newFolderInsertIndex = index - 1;
                }
                else
                {
                    newFolderInsertIndex = index;
                }
            }

            return newFolderInsertIndex;
        }

        /// <summary>
        /// Recursively clones a source folder under the target: it picks a unique name, copies
        /// metadata, clones subfolders depth first, then clones the folder's own instances and
        /// records each source-to-clone instance key pair.
        /// </summary>
        private static void PasteFolder(long targetFolderKey, long folderKey, ref IDictionary<long, long> instancesMapping)
        {
            var srcFolder = SvcExecutionContext.Current.DataProvider.Open<ApplicationFolder>(folderKey);
            var targetFolder = SvcExecutionContext.Current.DataProvider.Open<ApplicationFolder>(targetFolderKey);

            // Picks a name that does not clash with the target's existing children.
            var folderCloneUniqueName = targetFolder.GetFolderUniqueIdentifierForPasteAndMove(srcFolder.Identifier, -1L);

            var applicationFolder = targetFolder.CreateFolderInternal(folderCloneUniqueName, "Create");

            // Area, Alias and Description are copied only when non-empty, so an empty source value
            // leaves the new folder's value as CreateFolderInternal set it.
            if (!string.IsNullOrEmpty(srcFolder.Area))
            {
                applicationFolder.Area = srcFolder.Area;
            }

            if (!string.IsNullOrEmpty(srcFolder.Alias))
            {
                applicationFolder.Alias = srcFolder.Alias;
            }

            if (!string.IsNullOrEmpty(srcFolder.Description))
            {
                applicationFolder.Description = srcFolder.Description;
            }

            foreach (var folder in srcFolder.Folders.OfType<ApplicationFolder>())
            {
                PasteFolder(applicationFolder.Key, folder.Key, ref instancesMapping);
            }

            // Pairs for this folder's instances are collected locally and merged into the caller's
            // mapping only after every instance is cloned.
            IDictionary<long, long> folderInstancesMapping = new Dictionary<long, long>();
            foreach (var srcInstance in srcFolder.Instances.OfType<ApplicationInstance>())
            {
                PasteInstance(applicationFolder.Key, srcInstance.Key, ref folderInstancesMapping);
                // Each source instance is unloaded right after it is cloned.
                srcInstance.Unload(false);
            }

            foreach (var dictItem in folderInstancesMapping)
            {
                instancesMapping.Add(dictItem.Key, dictItem.Value);
            }
        }

        /// <summary>
        /// Clones one instance into the target folder from the same template identifier and
        /// version, copies its exposed parameter expressions, resolves them and records the source
        /// key against the new key.
        /// </summary>
        private static void PasteInstance(long targetFolderKey, long srcInstanceKey, ref IDictionary<long, long> instancesMapping)
        {
            var srcInstance = SvcExecutionContext.Current.DataProvider.Open<ApplicationInstance>(srcInstanceKey);
            var targetFolder = SvcExecutionContext.Current.DataProvider.Open<ApplicationFolder>(targetFolderKey);
            var instanceCloneUniqueName = IdentifierManager.GetInstanceUniqueNameForPaste(targetFolder, srcInstance.Name, srcInstance.TemplateIdentifier, srcInstance.IsHierarchical);

            var targetInstance = targetFolder.CreateInstanceInternal(srcInstance.Template.Identifier, srcInstance.Template.Version.ToString(), instanceCloneUniqueName, srcInstance.IsHierarchical);

            // Skips $Area only when its expression is empty, so a blank source area does not
            // overwrite the clone's; every other parameter is copied.
            foreach (var exposedParameter in srcInstance.ExposedParameters.Where(exParam => exParam.FullPath != "$Area" || !string.IsNullOrEmpty(exParam.Expression)))
            {
                var instanceParameter = targetInstance.GetExposedParameter(exposedParameter.FullPath);
                // $Name takes the new unique name instead of the source expression so the clone is
                // not named like its source.
                instanceParameter.Expression = instanceParameter.FullPath == "$Name" ? instanceCloneUniqueName : exposedParameter.Expression;
            }

            // An invalid identifier while resolving is logged at Info level and swallowed; any
            // other exception propagates and skips the mapping entry, and the finally block
            // unloads the clone in both cases.
            try
            {
                targetInstance.ResolveParameterValues();
            }
            catch (JaldeMex.ProcessExpert.Core.Exceptions.IdentifierNotValidException e)
            {
                SvcExecutionContext.Current.ServiceHub.Logger.Info(e.Message);
            }
            finally
            {
                targetInstance.Unload(false);
            }

            instancesMapping.Add(srcInstanceKey, targetInstance.Key);
        }

        /// <summary>
        /// Lock all children instances of the folder for modification. Can be used to check
        /// if the folder has any modifiers at any level down the hierarchy.
        /// </summary>
        public static void LockHierarchy(Folder applicationFolder)
        {
            // Locks each direct instance and then its template, then each child folder before
            // recursing into it, so the whole subtree is locked depth first.
            foreach (Instance asm in applicationFolder.Instances)
            {
                asm.LockForModification(asm.Identifier);
                asm.Template.LockForModification(asm.Template.Identifier);
            }

            foreach (Folder childFolder in applicationFolder.Folders)
            {
                childFolder.LockForModification(childFolder.Identifier);
                LockHierarchy(childFolder);
            }
        }

        /// <summary>
        /// Lock all children entities of the folder for modification without locking templates.
        /// </summary>
        public static void LockHierarchyWithoutTemplateLock(Folder applicationFolder)
        {
            // Same walk as LockHierarchy but templates stay unlocked; the copy and move record
            // building uses this variant.
            foreach (Instance asm in applicationFolder.Instances)
            {
                asm.LockForModification(asm.Identifier);
            }

            foreach (Folder childFolder in applicationFolder.Folders)
            {
                childFolder.LockForModification(childFolder.Identifier);
                LockHierarchyWithoutTemplateLock(childFolder);
            }
        }

        /// <summary>
        /// Delete folder from persistence media
        /// </summary>
        /// <param name="item">Folder object</param>
        public override void Delete(JaldeMex.ProcessExpert.Instantiation.Folder item)
        {
            // Base deletion runs first, then sibling locations are renumbered from the deleted
            // folder's location, and the notification is sent last.
            base.Delete(item);
            UpdateGraphicalLocationAfterDelete(item);
            NotificationHelper.SendNotification("Delete", item.FullPath, String.Format(CultureInfo.InvariantCulture, "{0} is deleted", item.NotificationEntityDisplayName), "Folder", false);
        }

        private void UpdateGraphicalLocationAfterDelete(JaldeMex.ProcessExpert.Instantiation.Folder folder)
        {
            if (this.Folders.Count > 0)
            {
                // The cast throws InvalidCastException if the deleted folder is not an
                // ApplicationFolder.
                var applicationFolderRef = (ApplicationFolder)folder;
                var graphicalLocationOfDeletedFolder = applicationFolderRef.GraphicalLocation;
                // A gap exists only when no remaining sibling shares the deleted folder's
                // location; if one still does, numbering is left as is.
                if (this.Folders.OfType<ApplicationFolder>().FirstOrDefault(i => i.GraphicalLocation == graphicalLocationOfDeletedFolder) == null)
                {
                    var maxGraphicalLocation = this.Folders.Max(x =>
                    {
                        var appFolder = x as ApplicationFolder;
                        if (appFolder == null)
                        {
                            return 0;
                        }

                        return appFolder.GraphicalLocation;
                    });
                    // Shifts later groups down one step at a time from the freed location up to
                    // the highest location.
                    this.UpdateLocation(graphicalLocationOfDeletedFolder, maxGraphicalLocation);
                }
            }
        }

        /// <summary>
        /// Export objects with Formatter and ExportResult
        /// </summary>
        /// <param name="formatter">Formatter object</param>
        /// <param name="result">ExportResult object</param>
        public void Export(IFormatter formatter, JaldeMex.ProcessExpert.Instantiation.Transient.ExportResult result)
        {
            // Only the CSV formatter counts the folder in the export result; other formatters just
            // serialize it.
            this.Export(formatter);
            if (formatter is CsvFormatter)
            {
                result.Add(JaldeMex.ProcessExpert.Instantiation.Transient.ExportResult.ExportedItem.Folder);
            }
        }

        /// <summary>
        /// Closes a gap at newGraphicalLocation by moving the group at the next location into it,
        /// then recursing on the gap this leaves. E.g. a gap at 2 with max 4 moves 3 to 2, then 4
        /// to 3, and stops when the gap reaches 4.
        /// </summary>
        private void UpdateLocation(int newGraphicalLocation, int maxGraphicalLocation)
        {
            if (newGraphicalLocation < maxGraphicalLocation)
            {
                var lockedItmes = new List<ApplicationFolder>();
                // Collects the siblings sitting one step above the gap; if there are none, the gap
                // stays and recursion stops.
                var existingLocation = this.Folders.OfType<ApplicationFolder>().Where(folder => folder.GraphicalLocation == newGraphicalLocation + 1).ToList();

                if (existingLocation.Count > 0)
                {
                    // nextFolder is null when every folder at this location has a child of the
                    // checked type. nextFolder is not used afterwards.
                    var nextFolder = existingLocation.Where(folder => !(folder.Folders.Any(x => x.GetType().BaseType.BaseType == typeof(Folder)))).OrderBy(folder => folder.Folders.Count()).FirstOrDefault();

                    // Only folders whose children derive from Folder two levels up are
                    // moved into the freed location.
                    foreach (var item in existingLocation.Where(folder => folder.Folders.Any(x => x.GetType().BaseType.BaseType == typeof(Folder))).ToList())
                    {
                        // Every qualifying folder must lock before any of them moves.
                        if (item.TryLockForModification("Locked for graphical location update", true))
                        {
                            lockedItmes.Add(item);
                        }
                        else
                        {
                            // One failed lock cancels the whole step, so no folder in the group is
                            // renumbered and recursion stops.
                            lockedItmes.Clear();
                            break;
                        }
                    }

                    // Also false when no folder qualified, which ends the renumbering at this
                    // location.
                    if (lockedItmes.Count > 0)
                    {
                        foreach (var folder in lockedItmes)
                        {
                            folder.GraphicalLocation = newGraphicalLocation;
                        }

                        // The moved group has freed its old location, which is the next gap to
                        // fill.
                        this.UpdateLocation(newGraphicalLocation + 1, maxGraphicalLocation);
                    }
                }
            }
        }

        /// <summary>
        /// Export objects with Formatter.
        /// </summary>
        /// <param name="formatter">Formatter object</param>
        public void Export(IFormatter formatter)
        {
            // The root element is named after the runtime type name and carries this folder's
            // FolderRecord.
            var rootName = this.GetType().Name;

            formatter.Serialize(rootName, this.FolderRecord);
        }

        /// <inheritdoc/>
        public bool CanExport(out string reason)
        {
            //// If we are here, the export is possible.

            reason = string.Empty;
            return true;
        }

        /// <inheritdoc/>
        public Result SerializeToTemporary(IFormatter formatter, IList<CopyPasteDataItem> copyPasteDataItems, bool move = false)
        {
            // Each selected item ends up as copied, conflicting or missing, or in none of these
            // when an ancestor is also selected.
            var conflictingItems = new List<CopyPasteDataItem>();
            var errorItem = new List<CopyPasteDataItem>();
            var copiedItems = new List<CopyPasteDataItem>();
            var rootName = this.GetType().Name;

            //// Create records
            var rootRecord = new PasteRootRecord();
            // Instances with interface links are paired with their paste records so their links
            // can be externalized once all records exist.
            var listOfLinkedInstances = new Dictionary<ApplicationInstance, PasteApplicationInstanceRecord>();

            foreach (var copyPasteDataItem in copyPasteDataItems)
            {
                // Items that no longer exist in the data provider are reported as errors and not
                // opened.
                if (SvcExecutionContext.Current.DataProvider.Exists(Registry.GetType(copyPasteDataItem.Type), copyPasteDataItem.Key))
                {
                    // The "as" cast can give null; CreateCopiedItemRecords then matches neither
                    // branch and returns false.
                    var entity = SvcExecutionContext.Current.DataProvider.Open(Registry.GetType(copyPasteDataItem.Type), copyPasteDataItem.Key) as BaseEntity;
                    try
                    {
                        // False means the item was skipped because an ancestor is selected or it
                        // is neither an instance nor a folder.
                        if (CreateCopiedItemRecords(copyPasteDataItems, move, entity, rootRecord, listOfLinkedInstances))
                        {
                            copiedItems.Add(copyPasteDataItem);
                        }
                    }
                    catch (ConcurrentUsageException)
                    {
                        // A conflicting item gets its display name and full path filled in so the
                        // caller can report it.
                        if (entity != null)
                        {
                            copyPasteDataItem.Identifier = entity.NotificationEntityDisplayName;
                            copyPasteDataItem.FullPath = entity.FullPath;
                        }

                        conflictingItems.Add(copyPasteDataItem);
                    }
                }
                else
                {
                    errorItem.Add(copyPasteDataItem);
                }
            }

            // Runs after the loop so every linked instance's record is present before links are
            // externalized.
            Domain.ExternalizeLinks(listOfLinkedInstances);

            // All selected items are written as one root record under this type's name.
            formatter.Serialize(rootName, rootRecord);

            var result = new SerializeResult(errorItem, conflictingItems, copiedItems);
            // IsSuccess is true even when items failed or conflicted; those outcomes are in the
            // SerializeResult lists.
            return new ResultObject<SerializeResult>() { IsSuccess = true, Result = result };
        }

        private static bool CreateCopiedItemRecords(
                        IList<CopyPasteDataItem> copyPasteDataItems,
                        bool move,
                        BaseEntity copiedItem,
                        PasteRootRecord rootRecord,
                        Dictionary<ApplicationInstance, PasteApplicationInstanceRecord> listOfLinkedInstances)
        {
            // Returns true only when a record was added to rootRecord for this entity.
            var isItemAddedForCopyPase = false;
            var instanceItem = copiedItem as ApplicationInstance;
            if (instanceItem != null)
            {
                // An item with a selected ancestor is skipped, leaving the result false.
                if (!CheckIfParentIsSelected(instanceItem, copyPasteDataItems))
                {
                    // A move also locks the source parent folder, before the instance itself.
                    if (move)
                    {
                        var parentFolder = instanceItem.Parent;
                        parentFolder.LockForModification(parentFolder.Identifier);
                    }

                    instanceItem.LockForModification(instanceItem.Identifier);
                    var record = rootRecord.AddInstance(instanceItem);
                    // Only instances with at least one interface link are queued for link
                    // externalization.
                    if (instanceItem.InterfaceLinks.Count > 0)
                    {
                        listOfLinkedInstances.Add(instanceItem, record);
                    }

                    isItemAddedForCopyPase = true;
                }
            }
            else
            {
                var folder = copiedItem as ApplicationFolder;
                if (folder != null && !CheckIfParentIsSelected(folder, copyPasteDataItems))
                {
                    // Both branches lock the folder and its subtree without templates; a move
                    // first also locks the parent.
                    if (move)
                    {
                        var parentFolder = folder.Parent;
                        parentFolder.LockForModification(parentFolder.Identifier);
                        folder.LockForModification(folder.Identifier);
                        LockHierarchyWithoutTemplateLock(folder);
                    }
                    else
                    {
                        folder.LockForModification(folder.Identifier);
                        LockHierarchyWithoutTemplateLock(folder);
                    }

                    rootRecord.AddFolder(folder, listOfLinkedInstances);

                    isItemAddedForCopyPase = true;
                }
            }

            return isItemAddedForCopyPase;
        }

        /// <summary>
        /// Walks up the Parent chain and returns true if any ancestor's Key is in the selection.
        /// E.g. an instance in F2 inside F1 with only F1 selected checks F2 (absent), then F1
        /// (found). Matching is by Key only.
        /// </summary>
        private static bool CheckIfParentIsSelected(Entity entity, IList<CopyPasteDataItem> copiedItems)
        {
            var result = false;
            var instance = entity as ApplicationInstance;
            if (instance != null && instance.Parent != null)
            {
                if (copiedItems.FirstOrDefault(p => p.Key == instance.Parent.Key) != null)
                {
                    result = true;
                }
                else
                {
                    // Recursion continues only while the parent is an ApplicationFolder; any other
                    // parent type ends the walk with false.
                    result = CheckIfParentIsSelected(instance.Parent, copiedItems);
                }
            }

            var folder = entity as ApplicationFolder;
            if (folder != null && folder.Parent != null)
            {
                if (copiedItems.FirstOrDefault(p => p.Key == folder.Parent.Key) != null)
                {
                    result = true;
                }
                else
                {
                    result = CheckIfParentIsSelected(folder.Parent, copiedItems);
                }
            }

            return result;
        }

        /// <inheritdoc/>
        public bool CanSerialize(IList<CopyPasteDataItem> copyPasteDataItems, out string reason)
        {
            reason = string.Empty;
            // False for a null or empty selection, with an empty reason either way.
            return copyPasteDataItems != null && copyPasteDataItems.Count > 0;
        }

        /// <inheritdoc/>
        public Result DeserializeFromTemporary(IFormatter formatter, IList<long> targetKeys)
        {
            var conflictedFolders = new List<Folder>();
            var result = new ResultObject<DeserializeResult>();
            // Non-PasteRootRecord values returned by the formatter are dropped.
            var pasteRootRecords = formatter.DeserializeAll().Select(d => d.Value).ToList().OfType<PasteRootRecord>().ToList();

            // The lock keeps the license count and its reservation together against concurrent
            // pastes.
            lock (lockObject)
            {
                // Invocations listed in TransactionsToBeSkipped paste without reserving license
                // capacity.
                if (!SkipApplicationSizeLicenseRelatedOperations.TransactionsToBeSkipped.Contains(SvcExecutionContext.Current.Info.InvocationInfo.InvocationId))
                {
                    // The total counts the application instances in every record.
                    var count = pasteRootRecords.Sum(pasteRootRecord => GetCountOfApplicationInstancesForAcroosSystemOperations(pasteRootRecord));

                    if (targetKeys != null)
                    {
                        // Each target gets its own copy, so the count scales with the number of
                        // targets; e.g. 3 instances pasted into 2 folders reserve 6.
                        count *= targetKeys.Count;
                    }

                    if (!ApplicationSizeLicenseTransactionManager.Reserve(count))
                    {
                        // Notification and audit failure are raised only on the multi-target path;
                        // the exception is thrown in both paths.
                        if (targetKeys != null)
                        {
                            var objId = pasteRootRecords[0].Folders.Count > 0 ? "Folder" : "Instance";
                            var notificationMessage = string.Format(CultureInfo.InvariantCulture, "{0} is not successful - Aborting operation, license limit has reached or license not available.", "Paste");
                            NotificationHelper.SendNotification("Create", this.FullPath, notificationMessage, objId, false);
                            SvcExecutionContext.Current.AuditProvider.Failed("Not successful");
                        }

                        throw new ApplicationSizeInstanceLimitReachedException("Aborting operation, license limit has reached or license not available.\nPlease refer About Dialog for more details.");
                    }
                }
            }

            var pasteApplicationInstances = new Dictionary<PasteApplicationInstanceRecord, ApplicationInstance>();
            var moveRecords = new XElement("MoveSummary");

            if (targetKeys != null && targetKeys.Count > 0)
            {
                // Each target folder is opened lazily as the loop reaches it.
                var folders = targetKeys.Select(targetKey => SvcExecutionContext.Current.DataProvider.Open<ApplicationFolder>(targetKey));
                foreach (var folder in folders)
                {
                    // Each target receives every record, and conflicts are added to
                    // conflictedFolders.
                    PasteOnTargetFolder(folder, pasteRootRecords, moveRecords, conflictedFolders);
                }
            }
            else
            {
                try
                {
                    // Without targets, only the first record is pasted into this folder after
                    // locking it.
                    this.LockForModification(this.Identifier);
                    pasteRootRecords[0].Paste(this, pasteApplicationInstances, moveRecords);

                    // Long-operation auditing is disabled before links are restored between the
                    // pasted instances.
                    SvcExecutionContext.Current.AuditProvider.DisableLongOperation();
                    Domain.InternalizeLinks(pasteApplicationInstances);
                }
                catch (ConcurrentUsageException)
                {
                    // A lock or concurrency conflict reports this folder as conflicted instead of
                    // failing the call.
                    conflictedFolders.Add(this);
                }
            }

            // IsSuccess is set true even with conflicts; the move summary and conflicted folders
            // carry the details.
            var resultContract = new DeserializeResult(moveRecords, conflictedFolders);
            result.Result = resultContract;
            result.IsSuccess = true;
            return result;
        }
    }
}
