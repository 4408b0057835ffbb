#pragma warning disable 1591
#pragma warning disable S125
namespace JaldeMex.ProcessExpert.Application.Transient
{
    using JaldeMex.ProcessExpert.Core;
    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.Data.Externalization;
    using JaldeMex.ProcessExpert.FoundationEssentials.Services;
    using JaldeMex.ProcessExpert.Instantiation;
    using JaldeMex.ProcessExpert.Instantiation.Transient;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using InstanceHelper = JaldeMex.ProcessExpert.Application.InstanceHelper;
#pragma warning restore SA1200 // Using directives should be placed correctly
#pragma warning restore SA1649
    /// <summary>
    /// The <Application Folder Record is used during import/export of an application folder.
    /// </summary>
    public class ApplicationFolderRecord : FolderRecord
    {
        /// <summary>
        /// Folder this record was built from by a constructor. Write reads its Identifier and
        /// FullPath for the export notification.
        /// </summary>
        private ApplicationFolder appFolder;
        /// <summary>
        /// Decides whether Write sends the per-folder "is exported" notification. The first
        /// constructor sets it to true, the selected-items constructor sets it to false, and the
        /// single-argument constructor leaves it at the default false.
        /// </summary>
        private bool showProgressIndicator;
        /// <summary>
        /// Gets or sets the parent path.
        /// </summary>
        /// <value>The parent path.</value>
        public string ParentPath { get; set; }

        /// <summary>
        /// Gets or sets Graphical location of the folder.
        /// </summary>
        /// <value>GraphicalLocation.</value>
        public string GraphicalLocation { get; set; }

        /// <summary>
        /// Gets or sets the application subfolders records.
        /// </summary>
        /// <value>The application subfolders records.</value>
        public IList<ApplicationFolderRecord> ApplicationSubfoldersRecords { get; set; }

        /// <summary>
        /// Gets or sets the application instance records.
        /// </summary>
        /// <value>The application instance records.</value>
        public IList<ApplicationInstanceRecord> ApplicationInstanceRecords { get; set; }

        /// <summary>
        /// Gets or sets Application folder record externalizable.
        /// </summary>
        /// <value>Application folder record externalizable.</value>
        private IMultiExternalizable ApplicationFolderRecordExternalizable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this object has the wrong number of columns.
        /// </summary>
        public bool IsRowItemNotMatching { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the parent does not exist.
        /// </summary>
        public bool ParentNotExists { get; set; }

        /// <summary>
        /// Gets or sets the row item count, which is the number of columns an Instance has.
        /// </summary>
        public int RowItemCount { get; set; }

        /// <summary>
        /// Gets or sets the value indicating whether to create folder.
        /// </summary>
        public bool ParentFolderNotExistsInSystem { get; set; }

        /// <summary>
        /// Gets or sets value indicating if relative import is in progress.
        /// </summary>
        public bool IsRelative { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the record is read from a CSV file.
        /// </summary>
        private bool IsCSVImport { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ApplicationFolderRecord"/> class.
        /// </summary>
        /// <param name="appFolder">The application folder.</param>
        /// <param name="linkedInstances">The imported instances, to be linked against.</param>
        /// <param name="includeInstances">For non recursive export ignore instances inside child folders.</param>
        /// <param name="subFolders">The exported subfolders.</param>
        [SuppressMessage("StyleCop.CSharp.CsParser", "SA0102:SyntaxException", Justification = "StyleCop does not support c#6 syntax")]
        public ApplicationFolderRecord(
            ApplicationFolder appFolder,
            IDictionary<ApplicationInstance, ApplicationInstanceRecord> linkedInstances,
            bool includeInstances = true,
            List<ApplicationFolder> subFolders = null)
            : base(appFolder)
        {
            this.showProgressIndicator = true;
            // Location is the parent's full path, so a folder whose parent's FullPath is
            // Root\Plant gets Location Root\Plant. A folder without a parent (the root) uses its
            // own path instead.
            this.Location = appFolder.Parent == null ? appFolder.FullPath : appFolder.Parent.FullPath;
            // Stored as invariant-culture text so it can be written as a string column.
            // UpdateGraphicalLocation later compares this string form against the folder's current
            // value.
            this.GraphicalLocation = appFolder.GraphicalLocation.ToString(CultureInfo.InvariantCulture);
            // Created empty before the loop so Add works here, and so a folder with no instances
            // still exports an empty list rather than null.
            this.ApplicationInstanceRecords = new List<ApplicationInstanceRecord>();
            this.appFolder = appFolder;

            if (appFolder.Instances.Count > 0)
            {
                foreach (ApplicationInstance instance in appFolder.Instances)
                {
                    // The second argument is the negation of includeInstances, so records built
                    // during a non-recursive export are created with true.
                    ApplicationInstanceRecord cInstRec = new ApplicationInstanceRecord(instance, !includeInstances);
                    this.ApplicationInstanceRecords.Add(cInstRec);

                    // linkedInstances is shared across the whole recursive walk. The ContainsKey
                    // check keeps the first record created for an instance and avoids the
                    // ArgumentException that Add raises for a duplicate key.
                    if (!linkedInstances.ContainsKey(instance))
                    {
                        linkedInstances.Add(instance, cInstRec);
                    }
                }
            }

            // Recursive export: child records are built with the same shared dictionary and list,
            // and the subFolders list is not touched in this branch.
            if (includeInstances)
            {
                // ToList forces every child record, and through it the whole subtree, to be
                // constructed now, before this record's externalizable object is created.
                var appSubFoldersRecords = appFolder.Folders.Select(subFolder => new ApplicationFolderRecord(subFolder as ApplicationFolder, linkedInstances, includeInstances, subFolders)).ToList();
                this.ApplicationSubfoldersRecords = appSubFoldersRecords;
            }
            else
            {
                // Non-recursive export: each child record is still built, but it is also linked
                // back to its folder and the folder is collected.
                this.ApplicationSubfoldersRecords = new List<ApplicationFolderRecord>();
                // Iterates over a copy of the Folders collection taken with ToList.
                foreach (var subFolder in appFolder.Folders.ToList())
                {
                    var afr = new ApplicationFolderRecord(subFolder as ApplicationFolder, linkedInstances, includeInstances, subFolders);
                    // After the record is added to this record's list, it is stored on the
                    // subfolder's FolderRecord property, so code holding the folder can reach the
                    // record built for it.
                    this.ApplicationSubfoldersRecords.Add(afr);
                    (subFolder as ApplicationFolder).FolderRecord = afr;

                    // Only runs when the caller supplied a collecting list; otherwise subfolders
                    // are recorded but not gathered.
                    if (subFolders != null)
                    {
                        // Duplicates are detected by FullPath, ignoring case, so Root\Area1 and
                        // ROOT\area1 are treated as the same folder and added once.
                        if (!subFolders.Any(p => string.Equals(p.FullPath, subFolder.FullPath, StringComparison.OrdinalIgnoreCase)))
                        {
                            subFolders.Add(subFolder as ApplicationFolder);
                        }
                    }
                }
            }

            // Created after all of the record's lists are filled, with a reference to this record;
            // Write hands the writer to this object.
            this.ApplicationFolderRecordExternalizable = new ApplicationFolderRecordExternalizable(this);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ApplicationFolderRecord"/> class.
        /// </summary>
        /// <param name="appFolder">The application folder.</param>
        /// <param name="linkedInstances">The imported instances, to be linked against.</param>
        /// <param name="includeInstances">For non recursive export ignore instances inside child folders.</param>
        /// <param name="subFolders">The exported subfolders.</param>
        /// <param name="selectedItems">a list of selected View nodes.</param>
        [SuppressMessage("StyleCop.CSharp.CsParser", "SA0102:SyntaxException", Justification = "StyleCop does not support c#6 syntax")]
        public ApplicationFolderRecord(
            ApplicationFolder appFolder,
            IDictionary<ApplicationInstance, ApplicationInstanceRecord> linkedInstances,
            IList<object> selectedItems,
            bool includeInstances = true,
            List<ApplicationFolder> subFolders = null)
            : base(appFolder)
        {
            // Selective exports send no per-folder export notification from Write.
            this.showProgressIndicator = false;
            this.Location = appFolder.Parent == null ? appFolder.FullPath : appFolder.Parent.FullPath;
            this.GraphicalLocation = appFolder.GraphicalLocation.ToString(CultureInfo.InvariantCulture);
            this.ApplicationInstanceRecords = new List<ApplicationInstanceRecord>();
            this.appFolder = appFolder;

            // Keeps only selected items whose Parent is exactly this folder. Each recursive call
            // filters the same list again for its own folder, so a selected instance ends up only
            // under its direct parent's record.
            var selectedInstances = selectedItems.Where(item => (item as Instance).Parent == appFolder).ToList();
            if (selectedInstances.Count > 0)
            {
                foreach (ApplicationInstance instance in selectedInstances)
                {
                    ApplicationInstanceRecord cInstRec = new ApplicationInstanceRecord(instance, !includeInstances);
                    // Selected-instance records are marked to include the UID attribute and to
                    // send no progress notifications of their own.
                    cInstRec.IncludeUidAttribute = true;
                    cInstRec.ShowProgressIndicator = false;
                    this.ApplicationInstanceRecords.Add(cInstRec);

                    // Same first-record-wins rule as in the first constructor, which keeps Add
                    // from seeing a duplicate key.
                    if (!linkedInstances.ContainsKey(instance))
                    {
                        linkedInstances.Add(instance, cInstRec);
                    }
                }
            }

            // Every subfolder is visited whatever the selection, so folders holding no selected
            // instance still appear as records with empty instance lists.
            if (includeInstances)
            {
                // The object initializer sets IncludeUidAttribute on every child record. This
                // record's own flag is left to whoever created it.
                var appSubFoldersRecords = appFolder.Folders.Select(subFolder => new ApplicationFolderRecord(subFolder as ApplicationFolder, linkedInstances, selectedItems, includeInstances, subFolders) { IncludeUidAttribute = true }).ToList();
                this.ApplicationSubfoldersRecords = appSubFoldersRecords;
            }
            else
            {
                this.ApplicationSubfoldersRecords = new List<ApplicationFolderRecord>();
                foreach (var subFolder in appFolder.Folders.ToList())
                {
                    // Same non-recursive handling as the first constructor, except that the
                    // selection is passed down and each child record includes the UID attribute.
                    var afr = new ApplicationFolderRecord(subFolder as ApplicationFolder, linkedInstances, selectedItems, includeInstances, subFolders);
                    afr.IncludeUidAttribute = true;
                    this.ApplicationSubfoldersRecords.Add(afr);

                    (subFolder as ApplicationFolder).FolderRecord = afr;
                    if (subFolders != null)
                    {
                        // Case-insensitive FullPath check, so each subfolder is collected at most
                        // once across the whole walk.
                        if (!subFolders.Any(p => string.Equals(p.FullPath, subFolder.FullPath, StringComparison.OrdinalIgnoreCase)))
                        {
                            subFolders.Add(subFolder as ApplicationFolder);
                        }
                    }
                }
            }

            // Built last, once the instance and subfolder lists are complete.
            this.ApplicationFolderRecordExternalizable = new ApplicationFolderRecordExternalizable(this);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ApplicationFolderRecord"/> class.
        /// </summary>
        /// <param name="appFolder">The application folder.</param>
        public ApplicationFolderRecord(ApplicationFolder appFolder)
            : base(appFolder)
        {
            // This constructor creates neither list, so ApplicationInstanceRecords and
            // ApplicationSubfoldersRecords stay null unless assigned later. ImportChildren
            // null-checks both before using them.
            this.Location = appFolder.Parent == null ? appFolder.FullPath : appFolder.Parent.FullPath;
            this.GraphicalLocation = appFolder.GraphicalLocation.ToString(CultureInfo.InvariantCulture);
            this.appFolder = appFolder;
            this.ApplicationFolderRecordExternalizable = new ApplicationFolderRecordExternalizable(this);
        }

        /// <summary>
        /// Creates the folder.
        /// </summary>
        /// <param name="parentFolder">The parent folder.</param>
        /// <param name="listOfLinkedInstances">List of instances for which import it linking.</param>
        /// <param name="importResult">The global import result counters.</param>
        /// <param name="selectedRecords">The list of selected instance records which are to be imported.</param>
        /// <param name="listOfConflictInstances">Conflicting Instances which exist in the system</param>
        private void CreateFolder(
            ApplicationFolder parentFolder,
            Dictionary<ApplicationInstanceRecord, long> listOfLinkedInstances,
            ImportResult importResult,
            List<ApplicationInstanceInfo> selectedRecords,
            ICollection<ConflictInstanceRecordInfo> listOfConflictInstances,
            Dictionary<KeyValuePair<string, string>, List<AssetWorkspaceInstanceRecord>> instanceToWorkSpaceMap)
        {
            // CreateParentFolder may replace parentFolder through the ref parameter with a folder
            // resolved from ParentPath. It also returns true without resolving anything when both
            // parent-missing flags are set in a non-relative import, so parentFolder can still be
            // null below.
            if (this.CreateParentFolder(ref parentFolder, importResult))
            {
                ApplicationFolder folderToImport;
                var importChildren = true;
                // The identifier "Root" maps to the singleton root: nothing is created, and
                // importChildren stays true so the children go straight into the root.
                if (this.Identifier == "Root")
                {
                    folderToImport = ApplicationRoot.Instance;
                }
                else
                {
                    // Looks for an existing child with the same identifier, ignoring case. When
                    // there is no parent the result is null, and the create path below handles
                    // that.
                    folderToImport = (parentFolder == null) ? null : parentFolder.Folders.OfType<ApplicationFolder>().FirstOrDefault(i => string.Equals(i.Identifier, this.Identifier, StringComparison.OrdinalIgnoreCase));
                    if (folderToImport == null)
                    {
                        try
                        {
                            // A malformed CSV row or a parent that could not be created counts as
                            // a failure for this folder. In a non-relative import this happens
                            // before any attempt to create it.
                            if (this.IsRowItemNotMatching || this.ParentFolderNotExistsInSystem)
                            {
                                if (!this.IsRelative)
                                {
                                    string message = string.Empty;
                                    message = this.SetMessage();

                                    NotificationHelper.SendNotification(this.Action, this.ParentPath, message, "Folder", false);

                                    importResult.FoldersSummaryInfo.Failed++;

                                    // Even though the folder row failed, an existing folder is
                                    // looked up by identifier and kept only if its FullPath
                                    // exactly equals Location\Identifier; for example, Location
                                    // Root\Plant with Identifier Line1 matches Root\Plant\Line1.
                                    // When one is found, the children are imported into it.
                                    var folderToImportCheck = SvcExecutionContext.Current.DataProvider.Where<ApplicationFolder>("Identifier = ?", this.Identifier).FirstOrDefault(p => p.FullPath == this.Location + "\\" + this.Identifier);

                                    if (folderToImportCheck != null && !this.IsRelative)
                                    {
                                        this.ImportChildren(folderToImportCheck, listOfLinkedInstances, importResult, selectedRecords, listOfConflictInstances, instanceToWorkSpaceMap);
                                    }
                                    else
                                    {
                                        // Otherwise every instance of this record fails. Each is
                                        // marked Notified and reported with its identifier,
                                        // template identifier and version, for example "Unable to
                                        // import Pump1 (PumpTpl-2) because parent folder cannot be
                                        // created."
                                        foreach (ApplicationInstanceRecord childElement in this.ApplicationInstanceRecords)
                                        {
                                            childElement.Notified = true;
                                            string childmessage = string.Format(
                                           CultureInfo.InvariantCulture,
                                           "Unable to import {0} because parent folder cannot be created.",
                                           string.IsNullOrEmpty(childElement.RootRecord.Identifier) ? "Instance" : childElement.RootRecord.Identifier + " (" + childElement.RootRecord.TemplateIdentifier + "-" + childElement.RootRecord.TemplateVersion + ")");
                                            importResult.InstancesSummaryInfo.Failed++;

                                            NotificationHelper.SendNotification("Create", childElement.ParentPath + "\\" + childElement.RootRecord.Identifier, childmessage, "Instance", false);
                                        }

                                        // Traverse reports the whole subfolder subtree as failed,
                                        // with its instances, because none of it can be placed.
                                        if (this.ApplicationSubfoldersRecords != null)
                                        {
                                            this.Traverse(this.ApplicationSubfoldersRecords, importResult);
                                        }

                                        // Returns before ImportChildren, so nothing below this
                                        // record is imported.
                                        return;
                                    }
                                }
                            }

                            // Reached in relative imports or when no failure flag is set. With no
                            // parent folder, folderToImport stays null and the null check below
                            // reports it.
                            if (parentFolder != null)
                            {
                                folderToImport = parentFolder.CreateFolder(this.Identifier);
                            }
                        }
                        catch (ArgumentException exception)
                        {
                            // An ArgumentException from creating the folder counts as a folder
                            // failure, and the children are not imported. The notification is left
                            // out when the row was malformed.
                            string notificationMessage = string.Empty;
                            if (!this.IsRowItemNotMatching)
                            {
                                // SetMessageForException names the missing identifier or location
                                // if there is one; otherwise it repeats the exception's message.
                                notificationMessage = this.SetMessageForException(exception);

                                NotificationHelper.SendNotification(this.Action, this.ParentPath, notificationMessage, "Folder", false);
                            }

                            importResult.FoldersSummaryInfo.Failed++;
                            return;
                        }

                        // Covers the case where no parent folder was available, so nothing was
                        // created.
                        if (folderToImport == null)
                        {
                            string message = string.Format(
                                CultureInfo.InvariantCulture,
                                "{0} is not created",
                                this.Identifier);

                            NotificationHelper.SendNotification(this.Action, this.ParentPath, message, "Folder", false);

                            importResult.FoldersSummaryInfo.Failed++;
                            return;
                        }

                        // parentFolder is non-null here, because folderToImport can only be
                        // non-null on this path after parentFolder.CreateFolder returned it.
                        importResult.FoldersSummaryInfo.Created++;

                        NotificationHelper.SendNotification(
                            "Create",
                            parentFolder.FullPath,
                            string.Format(
                                CultureInfo.InvariantCulture,
                                "{0} is created",
                                folderToImport.Identifier),
                            "Folder",
                            false);

                        // Copies the record's values onto the newly created folder.
                        this.SetValues(folderToImport, importResult);

                        // Applied directly through ToInt. The parse and range checks of
                        // UpdateGraphicalLocation are used only on the update path.
                        if (this.GraphicalLocation != null)
                        {
                            folderToImport.GraphicalLocation = this.GraphicalLocation.ToInt();
                        }
                    }
                    else if (folderToImport != null && !folderToImport.Equals(this))
                    {
                        // On a Create action, an existing folder that Equals reports as different
                        // from this record is updated instead. A malformed row is reported as a
                        // failure, but the children are still imported into the existing folder.
                        if (this.IsRowItemNotMatching)
                        {
                            string message = string.Format(
                                CultureInfo.InvariantCulture,
                                "Unable to import {0} because of missing or extra comma separators in data row {1}.",
                                string.IsNullOrEmpty(folderToImport.Identifier) ? "the folder" : folderToImport.Identifier, this.RowItemCount);

                            NotificationHelper.SendNotification(this.Action, this.ParentPath, message, "Folder", false);

                            importResult.FoldersSummaryInfo.Failed++;
                            this.ImportChildren(folderToImport, listOfLinkedInstances, importResult, selectedRecords, listOfConflictInstances, instanceToWorkSpaceMap);
                        }
                        else
                        {
                            // UpdateFolder imports the children itself, which is why
                            // importChildren is cleared below to avoid importing them twice.
                            this.UpdateFolder(parentFolder, listOfLinkedInstances, importResult, selectedRecords, listOfConflictInstances, instanceToWorkSpaceMap);
                        }

                        importChildren = false;
                    }
                    else
                    {
                        // The existing folder matches the record, so the folder is counted as
                        // skipped, but its children are still imported below.
                        importResult.FoldersSummaryInfo.Skipped++;
                        string message = string.Format(
                            CultureInfo.InvariantCulture,
                            "{0} is skipped - it already exists.",
                            this.Identifier);

                        NotificationHelper.SendNotification("Create", folderToImport.FullPath, message, "Folder", false);
                    }
                }

                // Runs for the root, for a newly created folder and for a skipped folder.
                // folderToImport is non-null on each of these paths.
                if (importChildren)
                {
                    this.ImportChildren(folderToImport, listOfLinkedInstances, importResult, selectedRecords, listOfConflictInstances, instanceToWorkSpaceMap);
                }
            }
        }

        /// <summary>
        /// Sets the message.
        /// </summary>
        /// <returns>The message.</returns>
        private string SetMessage()
        {
            string message;
            // A missing parent in the system is checked first. Otherwise the cause is a malformed
            // row; for example, an empty Identifier with RowItemCount 7 gives "Unable to import
            // the folder because of missing or extra comma separators in data row 7."
            if (this.ParentFolderNotExistsInSystem)
            {
                message = string.Format(
                  CultureInfo.InvariantCulture,
                  "Unable to import {0} because parent folder cannot be created.",
                  string.IsNullOrEmpty(this.Identifier) ? "the folder" : this.Identifier);
            }
            else
            {
                message = string.Format(
                  CultureInfo.InvariantCulture,
                  "Unable to import {0} because of missing or extra comma separators in data row {1}.",
                  string.IsNullOrEmpty(this.Identifier) ? "the folder" : this.Identifier,
                  this.RowItemCount);
            }

            return message;
        }

        /// <summary>
        /// Sets the message for exception.
        /// </summary>
        /// <param name="exception">The exception.</param>
        /// <returns>The message.</returns>
        private string SetMessageForException(ArgumentException exception)
        {
            string notificationMessage;
            // For CSV and for other formats, the message names the first missing field in this
            // order: identifier, then location, then the exception's own message. Only the CSV
            // wording adds the data row number.
            if (this.IsCSVImport)
            {
                if (string.IsNullOrEmpty(this.Identifier))
                {
                    notificationMessage = string.Format(
                                            CultureInfo.InvariantCulture,
                                            "Unable to import {0} because of missing {1} in data row {2}.",
                                            "the folder",
                                            "identifier",
                                            this.RowItemCount);
                }
                else if (string.IsNullOrEmpty(this.Location))
                {
                    notificationMessage = string.Format(
                                            CultureInfo.InvariantCulture,
                                            "Unable to import {0} because of missing {1} in data row {2}.",
                                            this.Identifier,
                                            "location",
                                            this.RowItemCount);
                }
                else
                {
                    notificationMessage = string.Format(
                                            CultureInfo.InvariantCulture,
                                            "Unable to import {0}. - {1}",
                                            this.Identifier,
                                            exception.Message);
                }
            }
            else
            {
                if (string.IsNullOrEmpty(this.Identifier))
                {
                    notificationMessage = string.Format(
                                            CultureInfo.InvariantCulture,
                                            "Unable to import {0} because of missing {1}.",
                                            "the folder",
                                            "identifier");
                }
                else if (string.IsNullOrEmpty(this.Location))
                {
                    notificationMessage = string.Format(
                                            CultureInfo.InvariantCulture,
                                            "Unable to import {0} because of missing {1}.",
                                            this.Identifier,
                                            "location");
                }
                else
                {
                    notificationMessage = string.Format(
                                            CultureInfo.InvariantCulture,
                                            "Unable to import {0}. - {1}",
                                            this.Identifier,
                                            exception.Message);
                }
            }

            return notificationMessage;
        }

        /// <summary>
        /// Creates the parent folder.
        /// </summary>
        /// <param name="parentFolder">The parent folder.</param>
        /// <param name="importResult">The import result.</param>
        /// <returns>The boolean value indicting whether to import child folders.</returns>
        private bool CreateParentFolder(ref ApplicationFolder parentFolder, ImportResult importResult)
        {
            // Returns true when the parent was supplied, when it was resolved, or in the
            // early-return case below. It returns false only when a lookup was attempted and found
            // nothing.
            var parentFolderExists = true;

            // In a non-relative import with both parent-missing flags set, the method reports
            // success without resolving anything. CreateFolder's failure branch then reports the
            // folder and its contents.
            if (this.ParentNotExists && this.ParentFolderNotExistsInSystem && !this.IsRelative)
            {
                return parentFolderExists;
            }

            // The parent is resolved only for records imported without a parent key, and only when
            // the row is well-formed.
            if (parentFolder == null && !this.IsRowItemNotMatching)
            {
                // First tries the exact ParentPath. Otherwise GetParentFolder gets the path with
                // its leading "Root" and separator removed, so Root\Plant\Line becomes Plant\Line.
                // A null ParentPath is passed on as null.
                parentFolder = ApplicationInstanceRecord.GetAppFolderFromFullPath(ApplicationRoot.Instance, this.ParentPath)
                ?? ApplicationInstanceRecord.GetParentFolder(ApplicationRoot.Instance, this.ParentPath?.Remove(0, "Root".Length + 1), this.Identifier, this.ParentPath, importResult);

                if (parentFolder == null)
                {
                    parentFolderExists = false;
                }
            }

            return parentFolderExists;
        }

        /// <summary>
        /// Writes notification in case of failed instances
        /// </summary>
        /// <param name="folderList">Folder list.</param>
        /// <param name="importResult">Import result.</param>
        private void Traverse(IList<ApplicationFolderRecord> folderList, ImportResult importResult)
        {
            // Depth-first walk that reports each folder's descendants before the folder itself.
            // Each folder adds one folder failure, and each of its instances adds one instance
            // failure and is marked Notified. The record that calls it has already reported
            // itself.
            foreach (ApplicationFolderRecord childfolder in folderList)
            {
                this.Traverse(childfolder.ApplicationSubfoldersRecords, importResult);

                string message = string.Format(
                            CultureInfo.InvariantCulture,
                            "Unable to import {0} because parent folder cannot be created.",
                            string.IsNullOrEmpty(childfolder.Identifier) ? "the folder" : childfolder.Identifier);

                NotificationHelper.SendNotification("Create", childfolder.ParentPath + "\\" + childfolder.Identifier, message, "Folder", false);

                importResult.FoldersSummaryInfo.Failed++;
                foreach (ApplicationInstanceRecord childinstanceElement in childfolder.ApplicationInstanceRecords)
                {
                    childinstanceElement.Notified = true;
                    string childmessage = string.Format(
                           CultureInfo.InvariantCulture,
                           "Unable to import {0} because parent folder cannot be created.",
                           string.IsNullOrEmpty(childinstanceElement.RootRecord.Identifier) ? "Instance" : childinstanceElement.RootRecord.Identifier + " (" + childinstanceElement.RootRecord.TemplateIdentifier + "-" + childinstanceElement.RootRecord.TemplateVersion + ")");
                    importResult.InstancesSummaryInfo.Failed++;

                    NotificationHelper.SendNotification("Create", childinstanceElement.ParentPath + "\\" + childinstanceElement.RootRecord.Identifier, childmessage, "Instance", false);
                }
            }
        }

        /// <summary>
        /// Updates the folder.
        /// </summary>
        /// <param name="parentFolder">The parent folder.</param>
        /// <param name="listOfLinkedInstances">List of instances for which import it linking.</param>
        /// <param name="importResult">The global import result counters.</param>
        /// <param name="selectedRecords">The list of selected instance records which are to be imported.</param>
        /// <param name="listOfConflictInstances">Conflicting instances.</param>
        private void UpdateFolder(
            Folder parentFolder,
            Dictionary<ApplicationInstanceRecord, long> listOfLinkedInstances,
            ImportResult importResult,
#pragma warning disable SA1502 // Element must not be on a single line
            List<ApplicationInstanceInfo> selectedRecords, ICollection<ConflictInstanceRecordInfo> listOfConflictInstances,  Dictionary<KeyValuePair<string,string>, List<AssetWorkspaceInstanceRecord>>  instanceToWorkSpaceMap)
#pragma warning restore SA1502 // Element must not be on a single line
        {
            // Here the parent is resolved only by exact path, with no creation. When the method
            // returns true, parentFolder is non-null, so the lookup below is safe.
            if (this.CreateParentFolderForupdate(ref parentFolder, importResult))
            {
                ApplicationFolder folderToImport;
                var importChildFolder = true;
                // The root needs no lookup; the update then goes straight on to import the root's
                // children.
                if (this.Identifier == "Root")
                {
                    folderToImport = ApplicationRoot.Instance;
                }
                else
                {
                    // Case-insensitive lookup among the parent's existing folders, matching the
                    // lookup used by CreateFolder.
                    folderToImport = parentFolder.Folders.OfType<ApplicationFolder>().FirstOrDefault(i => string.Equals(i.Identifier, this.Identifier, StringComparison.OrdinalIgnoreCase));
                    if (folderToImport == null)
                    {
                        // An update cannot create a missing folder: it is counted as failed and
                        // importChildFolder is cleared, so nothing below it is imported.
                        importResult.FoldersSummaryInfo.Failed++;
                        string message = string.Format(
                                           CultureInfo.InvariantCulture,
                                           "{0} is not updated - does not exist at specified path [{1}].",
                                           this.Identifier,
                                           this.ParentPath);

                        NotificationHelper.SendNotification(this.Action, this.ParentPath + "\\" + this.Identifier, message, "Folder", false);

                        importChildFolder = false;
                    }
                    else
                    {
                        var missingParameterIdentifierExistsInImportFile = false;
                        // The alias is captured before UpdateValues runs, so an alias change can
                        // be detected by comparing afterwards.
                        var oldAlias = folderToImport.Alias;

                        // UpdateValues reports whether any value changed and, through the out
                        // parameter, whether a parameter identifier was missing in the import
                        // file.
                        var valuesUpdated = this.UpdateValues(folderToImport, importResult, out missingParameterIdentifierExistsInImportFile);
                        var alisaUpdated = oldAlias != folderToImport.Alias;

                        // Runs whatever UpdateValues returned. It sends its own warnings for bad
                        // or out-of-range values and returns true only when the folder was moved.
                        bool graphicalLocationUpdated = this.UpdateGraphicalLocation(folderToImport, importResult);
                        // A missing parameter identifier takes precedence: the folder counts as a
                        // warning, not as updated, even if other values or the location changed.
                        if (missingParameterIdentifierExistsInImportFile)
                        {
                            string message = string.Format(
                                           CultureInfo.InvariantCulture,
                                           "Parameter is not upated for {0} - Paramter identifier missing in import file.",
                                           folderToImport.Identifier);

                            NotificationHelper.SendNotification("Update", folderToImport.FullPath + "-" + this.Identifier, message, "Folder", false);

                            importResult.FoldersSummaryInfo.Warnings++;

                        }
                        else if (valuesUpdated || graphicalLocationUpdated)
                        {
                            string message = string.Format(
                                           CultureInfo.InvariantCulture,
                                           "{0} is updated",
                                           folderToImport.Identifier);

                            NotificationHelper.SendNotification("Update", folderToImport.FullPath, message, "Folder", false);

                            importResult.FoldersSummaryInfo.Updated++;

                            // An alias change affects the hierarchical instances of this folder
                            // and of its direct subfolders, one level deep. Assigned ones are
                            // recorded as modified, and the linked and assigned keys of each are
                            // added to LinkedItems.
                            if (alisaUpdated)
                            {
                                var instances = folderToImport.Folders.SelectMany(f => f.Instances).ToList();
                                instances.AddRange(folderToImport.Instances);
                                foreach (var instance in instances.OfType<ApplicationInstance>().Where(i => i.IsHierarchical))
                                {
                                    if (instance.IsAssigned)
                                    {
                                        importResult.ModifiedItems.Add(instance.Key);
                                    }

                                    List<long> linkedAndAssignedInstances = InstanceHelper.GetLinkedAndAssignedInstances(instance);
                                    importResult.LinkedItems.AddRange(linkedAndAssignedInstances);
                                }
                            }
                        }
                        else
                        {
                            // Neither the values nor the graphical location changed, so the folder
                            // is counted as skipped.
                            string message = string.Format(
                                           CultureInfo.InvariantCulture,
                                           "{0} was not updated because no changes were found",
                                           folderToImport.Identifier);

                            NotificationHelper.SendNotification("Update", folderToImport.FullPath, message, "Folder", false);

                            importResult.FoldersSummaryInfo.Skipped++;
                        }
                    }
                }

                // False only when the folder to update was not found.
                if (importChildFolder)
                {
                    this.ImportChildren(folderToImport, listOfLinkedInstances, importResult, selectedRecords, listOfConflictInstances, instanceToWorkSpaceMap);
                }
            }
        }

        /// <summary>
        /// Creates the parent folder for update.
        /// </summary>
        /// <param name="parentFolder">The parent folder.</param>
        /// <param name="importResult">The import result.</param>
        /// <returns>The boolean value.</returns>
        private bool CreateParentFolderForupdate(ref Folder parentFolder, ImportResult importResult)
        {
            // Resolves only when no parent was supplied, which is the case for top-level records.
            // A malformed row is therefore detected here only for those records.
            var parentFolderExists = true;

            if (parentFolder == null)
            {
                parentFolder = ApplicationInstanceRecord.GetAppFolderFromFullPath(ApplicationRoot.Instance, this.ParentPath);
                // Any failure here counts one folder failure, sends a notification, and stops the
                // whole update, children included.
                if (parentFolder == null || this.IsRowItemNotMatching)
                {
                    importResult.FoldersSummaryInfo.Failed++;
                    var message = string.Empty;
                    if (this.IsRowItemNotMatching)
                    {
                        message = string.Format(
                           CultureInfo.InvariantCulture,
                           "Unable to import {0} because of missing or extra comma separators in data row {1}.",
                           string.IsNullOrEmpty(this.Identifier) ? "the folder" : this.Identifier,
                           this.RowItemCount);
                    }
                    else
                    {
                        message = string.Format(
                           CultureInfo.InvariantCulture,
                           "{0} is not updated - parent folder does not exist at specified path [{1}].",
                           this.Identifier,
                           this.ParentPath);
                    }

                    NotificationHelper.SendNotification(
                                       this.Action,
                                       this.ParentPath + "\\" + this.Identifier,
                                       message,
                                       "Folder",
                                       false);

                    parentFolderExists = false;
                }
            }

            return parentFolderExists;
        }

        /// <summary>
        /// Updates the graphical location.
        /// </summary>
        /// <param name="folder">The folder.</param>
        /// <param name="importResult">The import result.</param>
        /// <returns>The boolean value.</returns>
        private bool UpdateGraphicalLocation(Folder folder, ImportResult importResult)
        {
            // Returns true only when the folder is an application folder, the text differs from
            // the current value, parses as an integer and lies within the sibling range. In that
            // case the folder has also been moved.
            var graphicalLocation = int.MinValue;
            var appFolder = folder as ApplicationFolder;
            var valuesUpdated = true;
            if (appFolder == null)
            {
                valuesUpdated = false;
            }
            else
            {
                // The comparison is done on text, so the value "3" against a stored 3 means no
                // change and no move.
                if (appFolder.GraphicalLocation.ToString(CultureInfo.InvariantCulture) == this.GraphicalLocation)
                {
                    valuesUpdated = false;
                }
                else if (!int.TryParse(this.GraphicalLocation, out graphicalLocation))
                {
                    // A null value, meaning the column was not present, is silently ignored.
                    // Non-numeric text causes a warning.
                    if (this.GraphicalLocation != null)
                    {
                        var message = string.Format(
                            CultureInfo.InvariantCulture,
                            "{0} graphical location is not set - value [{1}] is incorrect.",
                            this.Identifier,
                            this.GraphicalLocation);

                        NotificationHelper.SendNotification(
                                           this.Action,
                                           this.ParentPath + "\\" + this.Identifier,
                                           message,
                                           "Folder",
                                           false);

                        importResult.FoldersSummaryInfo.Warnings++;
                    }

                    valuesUpdated = false;
                }
                else
                {
                    valuesUpdated = true;
                }
            }

            if (valuesUpdated)
            {
                // maxValue is the highest graphical location among this folder's siblings, the
                // folder itself included; siblings that are not application folders count as 0.
                var maxValue = folder.Parent.Folders.Max(x =>
                {
                    var f = x as ApplicationFolder;
                    return f != null ? f.GraphicalLocation : 0;
                });

                // Accepted values run from 0 to maxValue + 1. For siblings at 0, 1 and 2, the
                // value 3 is accepted, while 4 or -1 causes a warning and no change.
                if (graphicalLocation > maxValue + 1 || graphicalLocation < 0)
                {
                    var message = string.Format(
                          CultureInfo.InvariantCulture,
                          "{0} graphical location is not set - value [{1}] is out of the specified range [{2}-{3}].",
                          this.Identifier,
                          this.GraphicalLocation,
                          0,
                          maxValue);

                    NotificationHelper.SendNotification(
                                       this.Action,
                                       this.ParentPath + "\\" + this.Identifier,
                                       message,
                                       "Folder",
                                       false);

                    importResult.FoldersSummaryInfo.Warnings++;
                    valuesUpdated = false;
                }
                else
                {
                    // The insert index is computed before GraphicalLocation is overwritten,
                    // because it needs the folder's old position as well as the new one.
                    var folderInsertIndex = ApplicationFolder.GetFolderInsertIndex(folder.Parent, graphicalLocation, appFolder.GraphicalLocation);
                    var oldGraphicalLocation = appFolder.GraphicalLocation.ToString(CultureInfo.InvariantCulture);
                    appFolder.GraphicalLocation = graphicalLocation;
                    // Reorders the folder within its parent's Folders to match the new value, then
                    // reports the attribute change with the old and new values.
                    folder.Parent.MoveExistingFolder(folder, folderInsertIndex);
                    var actionData = new ActionData
                    {
                        Attribute = "Graphical Location",
                        Entity = folder.FullPath,
                        EntityType = "Folder",
                        OldValue = oldGraphicalLocation,
                        NewValue = graphicalLocation.ToString(CultureInfo.InvariantCulture)
                    };
                    NotificationHelper.SendPropertyChangeNotificationWithAttribute(actionData, folder.Identifier);
                }
            }

            return valuesUpdated;
        }

        /// <summary>
        /// Imports the folder.
        /// </summary>
        /// <param name="folder">The folder.</param>
        /// <param name="listOfLinkedInstances">The reference list of instances which are to be linked.</param>
        /// <param name="importResult">The import result.</param>
        /// <param name="selectedRecords">The list of selected instance records which are to be imported.</param>
        /// <param name="listOfConflictInstances">The list of conflicting instances which exist in the system.</param>
        /// <param name="instanceToWorkSpaceMap">The mapping from {id,templateId} to workspace info.</param>
        private void ImportChildren(
            ApplicationFolder folder,
            Dictionary<ApplicationInstanceRecord, long> listOfLinkedInstances,
            ImportResult importResult,
            List<ApplicationInstanceInfo> selectedRecords,
            ICollection<ConflictInstanceRecordInfo> listOfConflictInstances,
            Dictionary<KeyValuePair<string, string>, List<AssetWorkspaceInstanceRecord>> instanceToWorkSpaceMap)
        {
            // Instance imports are counted into a separate ImportResult, which is merged into
            // importResult once the loop ends. Modified, deleted and linked keys are written
            // directly to importResult.
            var importResultChildFolder = new ImportResult();
            if (this.ApplicationInstanceRecords != null)
            {
                foreach (var record in this.ApplicationInstanceRecords)
                {
                    // Records whose UniqueId is not among the selected records are left out
                    // entirely.
                    if (!selectedRecords.Any(instance => instance.UniqueId == record.UniqueId))
                    {
                        continue;
                    }

                    // Children of the root take the root's ParentPath unchanged. Otherwise the
                    // folder identifier is appended, so ParentPath Root with Identifier Plant
                    // gives Root\Plant.
                    if (this.Identifier == "Root")
                    {
                        record.ParentPath = this.ParentPath;
                    }
                    else
                    {
                        record.ParentPath = this.ParentPath + "\\" + this.Identifier;
                    }

                    // Workspace information is keyed by the pair of instance identifier and
                    // template identifier. It stays null when the map has no entry for the pair.
                    KeyValuePair<string, string> instanceIdentifierTemplateIdentifierPair = new KeyValuePair<string, string>(record.Identifier, record.RootRecord.TemplateIdentifier);
                    List<AssetWorkspaceInstanceRecord> instanceWorkSpacesInformation = null;
                    instanceToWorkSpaceMap.TryGetValue(instanceIdentifierTemplateIdentifierPair, out instanceWorkSpacesInformation);
                    // For a Delete, the existing instance is opened by key before record.Import
                    // runs. If it is assigned, its key goes to DeletedItems, and its linked and
                    // assigned keys go to LinkedItems. A key of 0 means no existing instance was
                    // found.
                    if (record.InstanceAction == "Delete")
                    {
                        long existingKey = record.GetExistingInstanceKey(folder, record.InstanceName);
                        if (existingKey != 0)
                        {
                            var deletedInst = SvcExecutionContext.Current.DataProvider.Open<ApplicationInstance>(existingKey);
                            if (deletedInst.IsAssigned)
                            {
                                importResult.DeletedItems.Add(existingKey);
                            }

                            List<long> linkedAndAssignedInstances = InstanceHelper.GetLinkedAndAssignedInstances(deletedInst);
                            importResult.LinkedItems.AddRange(linkedAndAssignedInstances);
                        }
                    }

                    // The instance record imports into the resolved folder and inherits this
                    // folder record's relative mode.
                    record.Import(folder, listOfLinkedInstances, importResultChildFolder, selectedRecords, listOfConflictInstances, instanceWorkSpacesInformation, this.IsRelative);

                    // An updated instance is recorded the same way as in the alias-change case:
                    // its key goes to ModifiedItems if assigned, and its linked and assigned keys
                    // are collected.
                    if (record.InstanceUpdated)
                    {
                        if (record.ApplicationInstance.IsAssigned)
                        {
                            importResult.ModifiedItems.Add(record.ApplicationInstance.Key);
                        }

                        List<long> appInstanceLinkedAndAssignedInstances = InstanceHelper.GetLinkedAndAssignedInstances(record.ApplicationInstance);
                        importResult.LinkedItems.AddRange(appInstanceLinkedAndAssignedInstances);
                    }

                    // The workspace map entry is kept only while this record is listed as a
                    // conflict; otherwise it is removed after the record is processed.
                    if (!listOfConflictInstances.Any(item => item.ApplicationInstanceRecord == record))
                    {
                        instanceToWorkSpaceMap.Remove(instanceIdentifierTemplateIdentifierPair);
                    }
                }
            }

            // Merges the instance counters in before the subfolders are processed, since the
            // subfolders write to importResult directly.
            importResult.Add(importResultChildFolder);

            if (this.ApplicationSubfoldersRecords != null)
            {
                foreach (var applicationSubfolder in this.ApplicationSubfoldersRecords)
                {
                    // Subfolders inherit relative mode and get their ParentPath the same way
                    // instances do.
                    applicationSubfolder.IsRelative = this.IsRelative;

                    if (this.Identifier == "Root")
                    {
                        applicationSubfolder.ParentPath = this.ParentPath;
                    }
                    else
                    {
                        applicationSubfolder.ParentPath = this.ParentPath + "\\" + this.Identifier;
                    }

                    // Recurses through Import with the resolved folder's key, so the child opens
                    // its parent through the data provider and skips path resolution.
                    applicationSubfolder.Import(folder.Key, listOfLinkedInstances, importResult, selectedRecords, listOfConflictInstances, instanceToWorkSpaceMap);
                }
            }
        }

        /// <summary>
        /// Deletes the folder.
        /// </summary>
        /// <param name="parentFolder">The parent folder.</param>
        /// <param name="importResult">The import result.</param>
        private void DeleteFolder(Folder parentFolder, ImportResult importResult)
        {
            var parentFolderExists = true;

            // The root is never deleted. This case returns without changing any counter or sending
            // a notification.
            if (this.Identifier == "Root")
            {
                parentFolderExists = false;
            }
            else if (parentFolder == null)
            {
                // The parent is resolved only by exact path. An unknown path counts one failure
                // and stops the delete.
                parentFolder = ApplicationInstanceRecord.GetAppFolderFromFullPath(ApplicationRoot.Instance, this.ParentPath);

                if (parentFolder == null)
                {
                    importResult.FoldersSummaryInfo.Failed++;
                    string message = string.Format(
                                       CultureInfo.InvariantCulture,
                                       "{0} is not deleted - parent folder does not exist at specified path [{1}].",
                                       this.Identifier,
                                       this.ParentPath);

                    NotificationHelper.SendNotification(this.Action, this.ParentPath + "\\" + this.Identifier, message, "Folder", false);

                    parentFolderExists = false;
                }
            }
            else
            {
                parentFolderExists = true;
            }

            if (parentFolderExists)
            {
                // Unlike the create and update lookups, this match on Identifier is
                // case-sensitive.
                var deletingFolder = parentFolder.Folders.FirstOrDefault(i => i.Identifier == this.Identifier);

                if (deletingFolder != null)
                {
                    // The counters are updated before Delete, because UpdateFolderDeleteSummary
                    // walks the folder's live contents.
                    importResult.FoldersSummaryInfo.Deleted++;
                    this.UpdateFolderDeleteSummary(deletingFolder, importResult);
                    parentFolder.Delete(deletingFolder);
                }
                else
                {
                    importResult.FoldersSummaryInfo.Failed++;
                    string message = string.Format(
                                       CultureInfo.InvariantCulture,
                                       "{0} is not deleted - does not exist at specified path [{1}].",
                                       this.Identifier,
                                       parentFolder.FullPath);

                    NotificationHelper.SendNotification("Delete", parentFolder.FullPath, message, "Folder", false);
                }
            }
        }

        /// <summary>
        /// Imports the folder and its children application folders.
        /// </summary>
        /// <param name="parentFolderKey">The parent folder key.</param>
        /// <param name="listOfLinkedInstances">The reference list of instances which are to be linked.</param>
        /// <param name="importResult">The import result.</param>
        /// <param name="selectedInstances">The list of selected instance records which need to be imported.</param>
        /// <param name="listOfConflictInstances">The list of conflicting instances which exist in system.</param>
        public void Import(long parentFolderKey, Dictionary<ApplicationInstanceRecord, long> listOfLinkedInstances, ImportResult importResult, List<ApplicationInstanceInfo> selectedInstances, ICollection<ConflictInstanceRecordInfo> listOfConflictInstances, Dictionary<KeyValuePair<string, string>, List<AssetWorkspaceInstanceRecord>> instanceToWorkSpaceMap)
        {
            // A key of 0 means no parent is known, as for top-level records. The create, update
            // and delete methods then resolve the parent from ParentPath.
            var parentFolder = parentFolderKey == 0 ? null : SvcExecutionContext.Current.DataProvider.Open<ApplicationFolder>(parentFolderKey);
            string externalAction;
            // IsValidAction maps the record's Action to one of the external action names. An
            // invalid action counts one failure, and nothing below this record is imported.
            if (!ApplicationInstanceRecord.IsValidAction(this.Action, out externalAction))
            {
                string message = string.Format(
                                   CultureInfo.InvariantCulture,
                                   "{0} is not imported - action {1} provided was incorrect.",
                                   this.Identifier,
                                   this.Action);

                NotificationHelper.SendNotification("Import", this.ParentPath + "\\" + this.Identifier, message, "Folder", false);

                importResult.FoldersSummaryInfo.Failed++;
                return;
            }

            // Only Create, Update and Delete are handled. Any other name returned by IsValidAction
            // does nothing.
            switch (externalAction)
            {
                case "Create":
                    this.CreateFolder(parentFolder, listOfLinkedInstances, importResult, selectedInstances, listOfConflictInstances, instanceToWorkSpaceMap);
                    break;
                case "Update":
                    this.UpdateFolder(parentFolder, listOfLinkedInstances, importResult, selectedInstances, listOfConflictInstances, instanceToWorkSpaceMap);
                    break;
                case "Delete":
                    this.DeleteFolder(parentFolder, importResult);
                    break;
            }
        }

        /// <summary>
        /// Updates the folder delete summary.
        /// </summary>
        /// <param name="appFolder">The application folder.</param>
        /// <param name="importResult">The  import result.</param>
        private void UpdateFolderDeleteSummary(Folder appFolder, ImportResult importResult)
        {
            // Recursive count of everything removed with a folder. For a folder with 2 instances
            // and one subfolder holding 3, the instance count rises by 5 and the folder count by
            // 1, on top of the 1 that DeleteFolder adds. An empty folder adds nothing.
            if (appFolder.Folders.Count != 0 || appFolder.Instances.Count != 0)
            {
                importResult.InstancesSummaryInfo.Deleted += appFolder.Instances.Count;
                foreach (Instance instance in appFolder.Instances)
                {
                    // Assigned instances are listed as deleted, and the linked and assigned keys
                    // of every instance are collected.
                    if ((instance as ApplicationInstance).IsAssigned)
                    {
                        importResult.DeletedItems.Add(instance.Key);
                    }

                    List<long> linkedAndAssignedInstances = InstanceHelper.GetLinkedAndAssignedInstances(instance as ApplicationInstance);
                    importResult.LinkedItems.AddRange(linkedAndAssignedInstances);
                }

                foreach (Folder folder in appFolder.Folders)
                {
                    importResult.FoldersSummaryInfo.Deleted++;
                    this.UpdateFolderDeleteSummary(folder, importResult);
                }
            }
        }

        /// <summary>
        /// Override.
        /// </summary>
        /// <param name="reader">Reader.</param>
        public override void Read(IReader reader)
        {
            // The base fields are read first; this class then adds its own elements or columns.
            base.Read(reader);

            var xmlReader = reader as CompactXmlDeserializer;
            if (xmlReader != null)
            {
                // XML: handles each remaining element name returned by PeekName until there are
                // none left.
                for (string elementName = reader.PeekName(); elementName != null; elementName = reader.PeekName())
                {
                    this.ReadContents(reader, elementName);
                }
            }
            else
            {
                // CSV: marks the record so that failure messages include the data row number.
                this.IsCSVImport = true;
                // Drops headers containing lowercase "parameter". ReadContents's default case
                // lower-cases the name before checking, so it hands any header containing
                // Parameter in any case to the base reader.
                var headers = (reader as CsvDeserializer).Headers.Where(item => !item.Contains("Parameter".ToLower()));
                this.IsRowItemNotMatching = false;
                // A row whose value count differs from the header count, for example 6 headers and
                // 7 values, is flagged. Import then reports the row as malformed instead of
                // trusting its columns.
                if ((reader as CsvDeserializer).Headers.Length != (reader as CsvDeserializer).RowItem.Length)
                {
                    this.IsRowItemNotMatching = true;
                }

                // Taken from the deserializer's RowCount and shown as the data row number in
                // messages.
                this.RowItemCount = (reader as CsvDeserializer).RowCount;
                foreach (var elementName in headers)
                {
                    this.ReadContents(reader, elementName);
                }
            }

            // Additional properties are read after the contents.
            this.ReadAdditionalProperties(reader);
        }

        /// <summary>
        /// Overrides ReadContents to fetch attributes Proper to this formats
        /// </summary>
        /// <param name="reader">Reader.</param>
        /// <param name="elementName">Elementname.</param>
        protected override void ReadContents(IReader reader, string elementName)
        {
            // Names are compared in lowercase. Plain names and their $-prefixed forms both set the
            // same property; plain names are read under a fixed key, while the other forms are
            // read under the name as given.
            switch (elementName.ToLowerInvariant())
            {
                case "alias":
                case "$alias":
                case "description":
                case "$description":
                case "area":
                case "$area":
                case "parameters":
                    base.ReadContents(reader, elementName);
                    break;

                case "location":
                    this.Location = reader.Read<string>("Location");
                    break;

                case "$location":
                    this.Location = reader.Read<string>(elementName);
                    break;

                case "identifier":
                    this.Identifier = reader.Read<string>("Identifier");
                    break;

                case "$identifier":
                    this.Identifier = reader.Read<string>(elementName);
                    break;

                // The action is read only from this exact name. Import later validates it through
                // IsValidAction.
                case ":$action":
                    this.Action = reader.Read<string>(elementName);
                    break;

                case "graphicallocation":
                    this.GraphicalLocation = reader.Read<string>("GraphicalLocation");
                    break;

                // Read with the same Include option that WriteXML uses, so the nested instance and
                // subfolder lists round-trip.
                case "applicationinstances":
                    var instanceOptions = new OptionCollection();
                    instanceOptions.Add(ItemSpecs.Include);
                    this.ApplicationInstanceRecords = reader.Read<IList<ApplicationInstanceRecord>>("ApplicationInstances", instanceOptions);
                    break;

                case "applicationfolders":
                    var folderOptions = new OptionCollection();
                    folderOptions.Add(ItemSpecs.Include);
                    this.ApplicationSubfoldersRecords = reader.Read<IList<ApplicationFolderRecord>>("ApplicationFolders", folderOptions);
                    break;

                default:
                    // Unrecognised names are ignored unless they contain "parameter" in any case;
                    // those go to the base class.
                    if (elementName.ToLower().Contains("Parameter".ToLower()))
                    {
                        base.ReadContents(reader, elementName);
                    }

                    break;
            }
        }

        /// <summary>
        /// Override.
        /// </summary>
        /// <param name="writer">Writer.</param>
        public override void Write(IWriter writer)
        {
            // The message is built on every call but sent only for exports made with the first
            // constructor.
            string notificationMessage = string.Format(
              CultureInfo.InvariantCulture,
              "{0} is exported",
              this.appFolder.Identifier);

            if (this.showProgressIndicator)
            {
                NotificationHelper.SendNotification(
                "Export",
                this.appFolder.FullPath,
                notificationMessage,
                "Folder",
                false);
            }

            // The dynamic cast makes the externalizable object's Write overload be chosen at run
            // time from the writer's actual type.
            this.ApplicationFolderRecordExternalizable.Write((dynamic)writer);
        }

        /// <summary>
        /// Overrides Additional properties to add atributes proper for this format.
        /// </summary>
        /// <param name="writer">Writer.</param>
        protected override void WriteAdditionalProperties(IWriter writer)
        {
            // Written under the same names that the "location" and "graphicallocation" cases of
            // ReadContents accept.
            base.WriteAdditionalProperties(writer);
            writer.Write<string>("Location", this.Location);
            writer.Write<string>("GraphicalLocation", this.GraphicalLocation);
        }

        /// <summary>
        /// Writes the XML record.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public void WriteXML(IWriter writer)
        {
            // Writes the base fields, then the instance list and the subfolder list nested beneath
            // them, so the XML mirrors the folder tree.
            base.Write(writer);
            var instanceOptions = new OptionCollection();
            instanceOptions.Add(ItemSpecs.Include);
            writer.Write<IList<ApplicationInstanceRecord>>("ApplicationInstances", this.ApplicationInstanceRecords, instanceOptions);
            var folderOptions = new OptionCollection();
            folderOptions.Add(ItemSpecs.Include);
            writer.Write<IList<ApplicationFolderRecord>>("ApplicationFolders", this.ApplicationSubfoldersRecords, folderOptions);
            // A static counter that goes up by one for each folder record written as XML.
            ApplicationExportRecord.XmlNoOfFoldersExported++;
        }

        /// <summary>
        /// Writes the CSV record.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public void WriteCSV(IWriter writer)
        {
            // Only the base fields are written here; no instance or subfolder lists are nested in
            // CSV output.
            base.Write(writer);
        }
    }
}
