/*
 * Implements the paste, import-locking, rename, alias, area and export behaviour of an application
 * folder, mostly by taking locks on folders, instances and templates before changing them. Paste
 * locks the target folder, replays the first paste root record into it and then internalizes links
 * among the instances it creates. Import locking reads the folder and instance records, resolves
 * each record's parent folder from its location and locks items according to the record's action;
 * folder records are handled recursively. Identifier, alias and area changes are checked or pushed
 * down to child folders and instances. Export registers this folder and its parent in the shared
 * export record, locks the hierarchy and builds FolderRecord.
 */
using JaldeMex.ProcessExpert.Application.Exceptions;
using JaldeMex.ProcessExpert.Application.Source.Helpers;
using JaldeMex.ProcessExpert.Application.Transient;
using JaldeMex.ProcessExpert.Application.Transient.PasteRecords;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Exceptions;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Systems;
using JaldeMex.ProcessExpert.Templatization;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Folder = JaldeMex.ProcessExpert.Instantiation.Folder;
using Node = JaldeMex.ProcessExpert.Systems.Node;
using Helper = JaldeMex.ProcessExpert.Systems.Helper;
using ImportHelper = JaldeMex.ProcessExpert.Application.Source.Helpers.ImportHelper;

namespace JaldeMex.ProcessExpert.Application
{
    public partial class ApplicationFolder : Folder, IPastable, IMultiExportable, IImportable,
        IExternalizeServiceProvider, IInternalizeServiceProvider, IProvideMultitargetDeleteInputHandler
    {
        #region PASTE

        /// <summary>
        /// Any ConcurrentUsageException raised while locking, pasting or internalizing is caught
        /// here. The folder is then added to lockedTargets instead of the exception reaching the
        /// caller. If the initial lock fails, nothing is pasted into this folder.
        /// </summary>
        private static void PasteOnTargetFolder(ApplicationFolder folder, List<PasteRootRecord> rootRecord, XElement root, List<Folder> lockedTargets)
        {
            try
            {
                folder.LockForModification(folder.Identifier);

                // Maps each paste instance record to the ApplicationInstance created for it. The
                // same map is passed to Paste and then to InternalizeLinks, so links are resolved
                // against this paste's results.
                var pastedInstancesMap = new Dictionary<PasteApplicationInstanceRecord, ApplicationInstance>();
                // Only the first entry of rootRecord is pasted; any further entries in the list
                // are not read here.
                rootRecord[0].Paste(folder, pastedInstancesMap, root);
                SvcExecutionContext.Current.AuditProvider.DisableLongOperation();
                JaldeMex.ProcessExpert.Application.Domain.InternalizeLinks(pastedInstancesMap);
            }
            catch (ConcurrentUsageException)
            {
                lockedTargets.Add(folder);
            }
        }

        /// <summary>
        /// Gets the count of ApplicationInstances for across the entire rootRecord
        /// </summary>
        /// <param name="rootRecord">applicationFolderRecord to check</param>
        /// <returns> Number of instances across the entire rootRecord</returns>
        private int GetCountOfApplicationInstancesForAcroosSystemOperations(PasteRootRecord rootRecord)
        {
            // Sums the instances held directly by the root record and then recurses into every
            // child folder record. Example: a root holding 2 instances and one folder with 3
            // instances and a subfolder with 1 gives 2 + 3 + 1 = 6.
            int countOfInstances = 0;
            countOfInstances += rootRecord.Instances.Count;
            foreach (var childFolder in rootRecord.Folders)
            {
                countOfInstances += GetCountOfApplicationInstancesForPasteFolderRecord(childFolder);
            }

            return countOfInstances;
        }

        /// <summary>
        /// Gets the count of ApplicationInstances for given PasteApplicationFolderRecord
        /// </summary>
        /// <param name="pasteApplicationFolderRecord">applicationFolderRecord to check</param>
        /// <returns>Number of instances in a PasteApplicationFolderRecord</returns>
        private int GetCountOfApplicationInstancesForPasteFolderRecord(PasteApplicationFolderRecord pasteApplicationFolderRecord)
        {
            // The recursion ends at folder records that have no child folder records. An empty
            // tree gives 0.
            int countOfInstances = 0;
            countOfInstances += pasteApplicationFolderRecord.ChildInstanceRecords.Count;
            foreach (var childFolder in pasteApplicationFolderRecord.ChildFolderRecords)
            {
                countOfInstances += GetCountOfApplicationInstancesForPasteFolderRecord(childFolder);
            }

            return countOfInstances;
        }

        #endregion

        #region Import

        /// <summary>
        /// This method is used to determine whether the path is valid or not.
        /// </summary>
        /// <param name="path">path of the file</param>
        /// <param name="reason">message indicating the reason, why Application is not able to import(or deserialize) packages</param>
        /// <returns>Whether File Path is valid or not</returns>
        public bool CanDeserialize(string path, out string reason)
        {
            // The reason stays empty in every case, including a missing file. The only check made
            // is whether a file exists at the path.
            reason = string.Empty;
            return File.Exists(path);
        }

        /// <summary>
        /// Locks the record.
        /// </summary>
        /// <param name="scope">The scope.</param>
        /// <param name="folderKey">The folder key.</param>
        /// <param name="itemTobeImported">The item tobe imported.</param>
        /// <param name="foldersNotLocked">The folders not locked.</param>
        /// <param name="instancesNotLocked">The instances not locked.</param>
        /// <returns>Boolean success status</returns>
        private bool LockForImport(IMultiCommitContextScope scope, long folderKey, AppImportableObjectInfo itemTobeImported, out List<ApplicationFolderRecord> foldersNotLocked, out List<ApplicationInstanceRecord> instancesNotLocked)
        {
            foldersNotLocked = new List<ApplicationFolderRecord>();
            instancesNotLocked = new List<ApplicationInstanceRecord>();
            bool isLocked = false;

            ApplicationFolder folder = SvcExecutionContext.Current.DataProvider.Open<ApplicationFolder>(folderKey);
            // For a relative-path import, the whole target folder hierarchy is locked at once. If
            // this fails, LockTargetFolder rethrows. Otherwise every folder and instance record is
            // returned in the out lists.
            if (itemTobeImported.IsRelativePath)
            {
                LockTargetFolder(scope, folder);
                foldersNotLocked = FolderRecords;
                instancesNotLocked = InstanceRecords;
            }
            else
            {
                // Each folder record is processed through LockFolderRecords, which catches its own
                // ConcurrentUsageException. A conflict on one record therefore does not stop the
                // remaining records from being attempted.
                foreach (var folderRecord in FolderRecords)
                {
                    isLocked = LockFolderRecords(scope, itemTobeImported, folderRecord);
                    if (!isLocked)
                    {
                        foldersNotLocked.Add(folderRecord);
                    }
                }

                foreach (var instanceRecord in InstanceRecords)
                {
                    isLocked = LockInstanceRecords(scope, itemTobeImported, instanceRecord);
                    if (!isLocked)
                    {
                        instancesNotLocked.Add(instanceRecord);
                    }
                }
            }

            return isLocked;
        }

        /// <summary>
        /// Lock target folder
        /// </summary>
        /// <param name="scope">transaction scope</param>
        /// <param name="targetFolder">target folder</param>
        private static void LockTargetFolder(IMultiCommitContextScope scope, Folder targetFolder)
        {
            try
            {
                // The folder and its whole hierarchy are locked in a single transaction.
                scope.ExecuteTransaction(() =>
                {
                    targetFolder.LockForModification(targetFolder.Identifier);
                    LockHierarchy(targetFolder);
                });
            }
            catch (ConcurrentUsageException)
            {
                // The notification and the audit failure are written in a second transaction,
                // after the locking transaction has failed. The original exception is then
                // rethrown, so the import does not go on.
                var errorMessage = string.Format(CultureInfo.InvariantCulture, "Import is not successful - {0} locked for modification", targetFolder.Identifier);
                scope.ExecuteTransaction(() =>
                {
                    NotificationHelper.SendNotification("Import", targetFolder.FullPath, errorMessage, "Folder", false);
                    SvcExecutionContext.Current.AuditProvider.Failed("Not successful");
                });
                throw;
            }
        }

        /// <summary>
        /// Locks the specified folder record.
        /// </summary>
        /// <param name="scope">transaction scope</param>
        /// <param name="itemTobeImported">The item that is to be imported</param>
        /// <param name="applicationFolderRecord">The folder record to be Locked</param>
        /// <returns>Boolean success status</returns>
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "Rule does not understand ternary method calls")]
        private static bool LockFolderRecords(IMultiCommitContextScope scope, AppImportableObjectInfo itemTobeImported, ApplicationFolderRecord applicationFolderRecord)
        {
            bool isLocked = false;
            // Resolves the folder named by the record's Location. When no folder matches, the
            // application root is locked instead.
            var parentFolder = ApplicationInstanceRecord.GetAppFolderFromFullPath(ApplicationRoot.Instance, applicationFolderRecord.Location);

            // These two values are updated before each lock attempt. That way, the notification
            // sent on a conflict names the item whose lock actually failed.
            string itemIdentifier = string.Empty;
            string itemFullPath = string.Empty;
            try
            {
                if (parentFolder != null)
                {
                    itemIdentifier = parentFolder.Identifier;
                    itemFullPath = parentFolder.FullPath;
                    // The parent is locked in its own transaction, before the child, so a conflict
                    // on the parent stops the method before the child is looked at.
                    scope.ExecuteTransaction(() =>
                        parentFolder.LockForModification(parentFolder.Identifier));

                    // The child is matched by identifier, ignoring case. A record whose folder
                    // does not yet exist under the parent only leaves the parent locked.
                    var childFolder = parentFolder.Folders.FirstOrDefault(i => string.Equals(i.Identifier, applicationFolderRecord.Identifier, StringComparison.OrdinalIgnoreCase));

                    if (childFolder != null)
                    {
                        itemIdentifier = childFolder.Identifier;
                        itemFullPath = childFolder.FullPath;
                        scope.ExecuteTransaction(() =>
                            LockFolderRecord(itemTobeImported, applicationFolderRecord, childFolder));
                    }
                }
                else
                {
                    itemIdentifier = ApplicationRoot.Instance.Identifier;
                    itemFullPath = ApplicationRoot.Instance.FullPath;
                    scope.ExecuteTransaction(() =>
                        ApplicationRoot.Instance.LockForModification(ApplicationRoot.Instance.Identifier));
                }
            }
            catch (ConcurrentUsageException)
            {
                // The returned flag is true only when a ConcurrentUsageException was caught and a
                // locked notification was sent.
                isLocked = true;
                ImportHelper.SendItemLockedNotification(scope, itemIdentifier, itemFullPath, "Folder");
            }

            return isLocked;
        }

        /// <summary>
        /// Locks the specified folder record.
        /// </summary>
        /// <param name="parentFolderRecord">The parent folder record to be Locked</param>
        /// <param name="parentFolder">The parent folder</param>
        /// <param name="itemTobeImported">The item that is to be imported</param>
        private static void LockChildrenRecords(ApplicationFolderRecord parentFolderRecord, Folder parentFolder, AppImportableObjectInfo itemTobeImported)
        {
            // Recurses through LockFolderRecord for each subfolder record whose folder exists
            // under parentFolder. Here the identifier match is by exact string equality.
            foreach (var applicationFolderRecord in parentFolderRecord.ApplicationSubfoldersRecords)
            {
                var childFolder = parentFolder.Folders.FirstOrDefault(i => i.Identifier == applicationFolderRecord.Identifier);

                if (childFolder != null)
                {
                    LockFolderRecord(itemTobeImported, applicationFolderRecord, childFolder);
                }
            }
            foreach (var instanceRecord in parentFolderRecord.ApplicationInstanceRecords)
            {
                // A null InstanceRecords list on the import item selects every instance record.
                // Otherwise only records whose UniqueId appears in that list are locked.
                if (itemTobeImported.InstanceRecords == null || itemTobeImported.InstanceRecords.Any(instance => instance.UniqueId == instanceRecord.UniqueId))
                {
                    LockInstanceRecord(parentFolder, instanceRecord);
                }
            }
        }

        /// <summary>
        /// Locks the specified folder record.
        /// </summary>
        /// <param name="itemTobeImported">The item that is to be imported</param>
        /// <param name="applicationFolderRecord">The folder record to be Locked</param>
        /// <param name="childFolder">The child folder to be locked</param>
        private static void LockFolderRecord(AppImportableObjectInfo itemTobeImported, ApplicationFolderRecord applicationFolderRecord, Folder childFolder)
        {
            // Actions are compared as exact strings. An action other than Update, Create or Delete
            // locks nothing.
            if (applicationFolderRecord.Action == "Update")
            {
                // For Update, the folder and its hierarchy are locked for modification, and then
                // its child records are processed, which may lock some of them for deletion.
                childFolder.LockForModification(childFolder.Identifier);
                Instantiation.Folder.LockHierarchyForModification(childFolder);
                LockChildrenRecords(applicationFolderRecord, childFolder, itemTobeImported);
            }
            else if (applicationFolderRecord.Action == "Create")
            {
                LockChildrenRecords(applicationFolderRecord, childFolder, itemTobeImported);    //Recursively lock all update records in created folder
            }
            else if (applicationFolderRecord.Action == "Delete")
            {
                // For Delete, the folder and its hierarchy are locked for deletion. The record's
                // child records are not visited.
                childFolder.LockForDeletion(childFolder.Identifier, true);
                Instantiation.Folder.LockHierarchyForDeletion(childFolder);
            }
        }

        /// <summary>
        /// Locks the specified instance record.
        /// </summary>
        /// <param name="scope">transaction scope</param>
        /// <param name="itemTobeImported">The item that is to be imported</param>
        /// <param name="instanceRecord">The instance record to be Locked</param>
        /// <returns>Boolean success status</returns>
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "Rule does not understand ternary method calls")]
        private static bool LockInstanceRecords(IMultiCommitContextScope scope, AppImportableObjectInfo itemTobeImported, ApplicationInstanceRecord instanceRecord)
        {
            bool isLocked = false;
            // Returns false without locking anything when the record is filtered out by the import
            // item's instance selection.
            if (itemTobeImported.InstanceRecords == null || itemTobeImported.InstanceRecords.Any(instance => instance.UniqueId == instanceRecord.UniqueId))
            {
                var parentFolder = ApplicationInstanceRecord.GetAppFolderFromFullPath(ApplicationRoot.Instance, instanceRecord.Location);

                string itemIdentifier = string.Empty;
                string itemFullPath = string.Empty;
                string itemType = string.Empty;
                try
                {
                    if (parentFolder != null)
                    {
                        itemIdentifier = parentFolder.Identifier;
                        itemFullPath = parentFolder.FullPath;
                        // itemType and the identifier and path switch from the folder to the
                        // instance before the second transaction. A conflict is then reported
                        // against whichever of the two was being locked.
                        itemType = "Folder";
                        scope.ExecuteTransaction(() =>
                            parentFolder.LockForModification(parentFolder.Identifier));

                        itemIdentifier = instanceRecord.RootRecord.Identifier;
                        itemType = "Instance";
                        itemFullPath = instanceRecord.Location;
                        scope.ExecuteTransaction(() =>
                            LockInstanceRecord(parentFolder, instanceRecord));
                    }
                    else
                    {
                        itemIdentifier = ApplicationRoot.Instance.Identifier;
                        itemFullPath = ApplicationRoot.Instance.FullPath;
                        itemType = "Folder";
                        scope.ExecuteTransaction(() =>
                            ApplicationRoot.Instance.LockForModification(ApplicationRoot.Instance.Identifier));
                    }
                }
                catch (ConcurrentUsageException)
                {
                    isLocked = true;
                    ImportHelper.SendItemLockedNotification(scope, itemIdentifier, itemFullPath, itemType);
                }
            }

            return isLocked;
        }

        /// <summary>
        /// Locks the specified instance record.
        /// </summary>
        /// <param name="parentFolder">The parent folder for instance to be Locked</param>
        /// <param name="instanceRecord">The instance record to be Locked</param>
        /// <returns>String that defines the item locked</returns>
        private static string LockInstanceRecord(Instantiation.Folder parentFolder, ApplicationInstanceRecord instanceRecord)
        {
            string itemFullPath = string.Empty;
            // An existing instance matches only when the identifier, the template identifier and
            // the template version string all equal the record's values.
            var instance = parentFolder.Instances.FirstOrDefault(i => i.Identifier == instanceRecord.RootRecord.Identifier
                            && i.TemplateIdentifier == instanceRecord.RootRecord.TemplateIdentifier
                            && i.Template.Version.ToString() == instanceRecord.RootRecord.TemplateVersion);

            if (instance != null)
            {
                // Create is treated like Update because the matched instance already exists. In
                // both cases the instance and its template are locked for modification.
                if (instanceRecord.InstanceAction == "Update" || instanceRecord.InstanceAction == "Create")
                {
                    instance.LockForModification(instance.Identifier);
                    instance.Template.LockForModification(instance.Template.Identifier);
                }
                else if (instanceRecord.InstanceAction == "Delete")
                {
                    // A Delete locks the instance for deletion but still locks its template only
                    // for modification.
                    instance.LockForDeletion(instance.Identifier, true);
                    instance.Template.LockForModification(instance.Template.Identifier);
                }

                itemFullPath = instance.FullPath;
            }

            // Returns the locked instance's full path, or an empty string when no instance
            // matched.
            return itemFullPath;
        }

        #endregion

        /// <summary>
        /// The order is: format check, then sibling uniqueness, then publishing, then the base
        /// change. A failing check therefore throws before the FolderData message is sent.
        /// </summary>
        protected override void OnIdentifierChanging(string propName, string value)
        {
            ApplicationFolder appFolder = this.Parent as ApplicationFolder;
            ValidateIdentifierFormat(value);
            // Uniqueness is only checked when the parent is an ApplicationFolder. A folder whose
            // parent is another kind of folder skips this check.
            if (appFolder != null && !appFolder.IsFolderIdentifierUnique(value, Key))
            {
                var updateFailureReason = "Unable to rename the folder because Identifier is not unique.";
                throw new IdentifierNotValidException(this, updateFailureReason);
            }

            // Publishes a FolderData message with IsIdentifierModified set, before the base method
            // applies the new identifier.
            SvcExecutionContext.Current.ServiceHub.MessageBus.Publish(this, new FolderData { IsIdentifierModified = true });
            base.OnIdentifierChanging(propName, value);
        }

        // PES-Tools: Allow duplicates and append incremental counter.
        internal string GetFolderUniqueIdentifierForPasteAndMove(string originalIdentifier, long instanceKey)
        {
            string identifier;
            int count = 0;
            do
            {
                // Builds the candidate identifier, adding a counter suffix after the first try.
                // Example: if "Tank" and "Tank_1" are taken under this parent, the candidates run
                // "Tank", "Tank_1", "Tank_2", and "Tank_2" is returned.
                identifier = originalIdentifier + (count == 0 ? string.Empty : "_" + count);
                ++count;
            }
            while (SvcExecutionContext.Current.DataProvider.Any<ApplicationFolder>("%ID <> ? AND Identifier = ? AND Parent = ?", instanceKey, identifier, this));

            return identifier;
        }

        private bool IsFolderIdentifierUnique(string identifier, long folderKey)
        {
            // Compares sibling identifiers ignoring case and skips the folder with folderKey.
            // Example: renaming a folder to "PUMPS" fails if a different sibling is named "Pumps",
            // but renaming "Pumps" itself to "PUMPS" passes.
            return Folders.All(folder =>
                folder.Key == folderKey || !folder.Identifier.Equals(identifier, StringComparison.OrdinalIgnoreCase));
        }

        private static void ValidateIdentifierFormat(string value)
        {
            // This check also guards the value[0] access below against empty strings.
            if (string.IsNullOrWhiteSpace(value))
            {
                throw new ArgumentException("Identifier cannot be empty.");
            }

            if (value[0] != '$' && !char.IsLetter(value[0]))
            {
                throw new ArgumentException("The first character must be a letter or $.");
            }

            var additionalChars = new[] { ' ', '_', '$' };
            foreach (var c in value)
            {
                if (!additionalChars.Contains(c) && !char.IsLetterOrDigit(c))
                {
                    throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Character {0} is invalid.", c.ToString(CultureInfo.InvariantCulture)));
                }
            }
        }

        protected override void OnAliasChanged(string propName, string oldValue)
        {
            // The base alias change is applied first, and only then are the hierarchical instances
            // updated.
            base.OnAliasChanged(propName, oldValue);

            try
            {
                UpdateAliasToInstances();
            }
            catch (IdentifierNotValidException alisStylingException)
            {
                var baseEntity = alisStylingException.Object as BaseEntity;
                // When the failing object is a BaseEntity, the exception is rethrown with a
                // message naming both that entity and this folder's identifier.
                if (baseEntity != null)
                {
                    var message = string.Format(
                        CultureInfo.InvariantCulture,
                        "Identifier uniqueness is violated for {0}.",
                        baseEntity.NotificationEntityDisplayName);

                    throw new IdentifierNotValidException(
                        alisStylingException.Object,
                        string.Format(
                            CultureInfo.InvariantCulture,
                            "Unable to update alias of {0}. \n{1}",
                            Identifier,
                            message));
                }
            }
        }

        private void UpdateAliasToInstances()
        {
            var instances = GetHierarchicalInstances;
            if (instances.Count > 0)
            {
                foreach (ApplicationInstance instance in instances)
                {
                    // Only instances flagged IsHierarchical are touched. Each one is locked before
                    // its identifier is recomputed, then has its progress synced and is unloaded
                    // without saving being requested here.
                    if (instance.IsHierarchical)
                    {
                        instance.LockForModification(instance.Identifier);
                        instance.UpdateIdentifier();
                        instance.SyncProgressOnInstanceUpdate();
                        instance.Unload(false);
                    }
                }
            }
        }

        /// <summary>
        /// Method called when the Area is changed.
        /// </summary>
        /// <param name="propName">Name of the property that is changed.</param>
        /// <param name="oldValue">Old value of the property.</param>
        protected override void OnAreaChanged(string propName, string oldValue)
        {
            // Only direct child folders are visited here.
            foreach (var folder in Folders)
            {
                // A child folder follows the change only when its area equals the old value, with
                // null and empty treated as equal. Example: after a change from "North", a child
                // in "North" or with no area when the old value was empty is updated, while a
                // child in "South" keeps its area.
                if ((string.IsNullOrEmpty(folder.Area) && string.IsNullOrEmpty(oldValue)) || folder.Area == oldValue)
                {
                    try
                    {
                        folder.LockForModification(folder.Identifier);
                        folder.Area = Area;
                    }
                    catch (ConcurrentUsageException)
                    {
                        // Lock conflicts are rethrown unchanged, so callers can tell them apart
                        // from area failures.
                        throw;
                    }
                    catch (Exception ex)
                    {
                        // Other failures are wrapped in an AreaNotUpdatedException naming the
                        // child folder. A failure that already is an AreaNotUpdatedException is
                        // rethrown as it is, so it is not wrapped twice.
                        if (!(ex is AreaNotUpdatedException))
                        {
                            throw new AreaNotUpdatedException(ex.Message, folder);
                        }

                        throw;
                    }
                }
            }

            // Instances of this folder are updated only after all child folders have succeeded.
            // Any exception above stops the method before this call.
            UpdateAreaForInstances(oldValue, Area);
        }

        /// <summary>
        /// To update the Area for instances.
        /// </summary>
        /// <param name="oldValue">Old Value of the Area.</param>
        /// <param name="updatedArea">Updated Area.</param>
        private void UpdateAreaForInstances(string oldValue, string updatedArea)
        {
            foreach (var instance in Instances)
            {
                // Uses the same old-value match as the folder loop, so instances with their own
                // area keep it.
                if ((string.IsNullOrEmpty(instance.Area) && string.IsNullOrEmpty(oldValue)) || instance.Area == oldValue)
                {
                    try
                    {
                        instance.LockForModification(instance.Identifier);
                        // The area is stored on the instance as its "$Area" parameter. The
                        // instance is then synced and unloaded.
                        instance.SetParameterValue("$Area", updatedArea);
                        instance.SyncProgressOnInstanceUpdate();
                        instance.Unload(false);
                    }
                    catch (ConcurrentUsageException)
                    {
                        throw;
                    }
                    catch (Exception ex)
                    {
                        // Unlike the folder loop, every non-concurrency exception is wrapped here,
                        // including an existing AreaNotUpdatedException.
                        throw new AreaNotUpdatedException(ex.Message, instance);
                    }
                }
            }
        }

        /// <summary>
        /// Validate the Instance Identifier Uniqueness
        /// </summary>
        /// <param name="instance">Selected Instance</param>
        /// <param name="newIdentifier">New Instance Identifier</param>
        /// <returns>New Instance Identifier is unique or not</returns>
        public bool IsInstanceIdentifierUnique(Instance instance, string newIdentifier)
        {
            // When SkipInstanceIdentifierUniqueness is set, the result is true without consulting
            // IdentifierManager. Otherwise the instance's template identifier and key are passed
            // along with the new identifier.
            return SkipInstanceIdentifierUniqueness || IdentifierManager.IsInstanceIdentifierUnique(
                newIdentifier,
                instance.TemplateIdentifier,
                instance.Key);
        }

        private void UpdateInstanceArea(Instance instance)
        {
            // Only fills in an area when the instance has none and this folder has one. An
            // existing instance area is never overwritten.
            if (string.IsNullOrEmpty(instance.Area) && !string.IsNullOrEmpty(Area))
            {
                instance.SetParameterValue("$Area", Area);
            }
        }

        /// <summary>
        /// Gets MultitargetDeleteInputHandler
        /// </summary>
        public IProcessMultitargetDeleteInputHandler MultitargetDeleteInputHandler
        {
            // Every folder returns the same application root singleton as its multi-target delete
            // handler.
            get { return ApplicationRoot.Instance; }
        }

        /// <summary>
        /// Gets ApplicationFolderRecord
        /// </summary>
        public ApplicationFolderRecord FolderRecord { get; set; }

        /// <summary>
        /// Adds exportables.
        /// </summary>
        /// <param name="exportable">Exportable object.</param>
        /// <param name="serializer">Formatter object</param>
        /// <param name="addParent">True if needs to be added to parent.</param>
        public void AddExportables(IExportable exportable, CsvFormatter serializer, bool addParent)
        {
            // Fills in the export record's system identifier from the system of this folder's
            // Database, but only when none is set yet.
            if (string.IsNullOrEmpty((exportable as ApplicationExportRecord)?.SystemIdentifer))
            {
                (exportable as ApplicationExportRecord).SystemIdentifer = ((Node)Helper.GetSystemFromNamespace(Database)).Identifier;
            }

            var fwData = exportable as ApplicationExportRecord;

            var exportApplicationFolders = fwData?.ApplicationFolders;

            // Paths are compared ignoring case, so a folder already in the export list is not
            // added a second time.
            if (exportApplicationFolders != null && !exportApplicationFolders.Any(p => string.Equals(p.FullPath, FullPath, StringComparison.OrdinalIgnoreCase)))
            {
                exportApplicationFolders.Add(this);
            }

            var applicationFolder = (ApplicationFolder)Parent;
            if (applicationFolder != null)
            {
                // The parent folder is also registered with the export record, when this folder
                // has one.
                fwData?.AddParentFolder(applicationFolder);
            }

            // The folder whose full path is exactly "Root" also passes the export on to the asset
            // workspace root.
            if (string.Equals(FullPath, "Root"))
            {
                fwData?.AssetWorkspaceRoot.AddExportables(exportable, serializer, false);
            }

            try
            {
                // The folder and its hierarchy are locked for export before FolderRecord is built.
                // Templates are not locked at this step.
                this.LockForModification(Identifier, "export", true);
                LockHierarchyWithoutTemplateLock(this);
            }
            catch (ConcurrentUsageException)
            {
                var message = string.Format(CultureInfo.InvariantCulture, "{0} is not exported - locked for modification", NotificationEntityDisplayName);
                NotificationHelper.SendNotification("Export", FullPath, message, "Folder", false);
                SvcExecutionContext.Current.AuditProvider.Failed("Not successful");
                // On a conflict, a notification and an audit failure are written and the exception
                // is rethrown. FolderRecord is then not rebuilt, and no linked instance is
                // exported.
                throw;
            }

            var exportedApplications = (exportable as ApplicationExportRecord).LinkedInstances;
            // FolderRecord is rebuilt from the export record's linked instances and folder list.
            // Each linked entry's Key is then asked to add its own exportables to the same record.
            FolderRecord = new ApplicationFolderRecord(this, exportedApplications, false, exportApplicationFolders);
            foreach (var instance in exportedApplications)
            {
                instance.Key.AddExportables(exportable, serializer, false);
            }
        }

        private bool IsFolderExportable(IList<ApplicationFolder> folders, string path)
        {
            var exportable = true;
            // Walks up the path one backslash-separated level at a time and returns false as soon
            // as an ancestor is in the list. Example: for "Root\A\B", "Root\A" and then "Root" are
            // checked. The path itself is never compared, and the loop stops when no backslash
            // remains beyond position 0.
            var index = path.LastIndexOf("\\");
            while (index > 0)
            {
                path = path.Substring(0, index);
                if (folders.Any(p => string.Equals(p.FullPath, path, StringComparison.OrdinalIgnoreCase)))
                {
                    exportable = false;
                    break;
                }

                index = path.LastIndexOf("\\");
            }

            return exportable;
        }
    }
}
