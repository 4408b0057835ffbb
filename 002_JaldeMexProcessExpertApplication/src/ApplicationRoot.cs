using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using JaldeMex.ProcessExpert.Application.Licensing;
using JaldeMex.ProcessExpert.Application.Transient;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.DataObjects;
using JaldeMex.ProcessExpert.Core.Exceptions;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Messaging;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Instantiation.Transient;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Systems;
using System;
using System.Collections.Generic;
using Folder = JaldeMex.ProcessExpert.Instantiation.Folder;

namespace JaldeMex.ProcessExpert.Application
{
    /// <summary>
    /// Represents the top level element in Application context. This object represents
    /// the root entity for managing and auditing all the object instances in the context.
    /// </summary>  
    [Persistible]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Application")]
    public class ApplicationRoot : ApplicationFolder, IMultitargetPasteHandler, IUpdateReplaceTemplateHandler, IProcessMultitargetDeleteInputHandler
    {
        /// <summary>
        /// Instantiates a new instance of the <see cref="ApplicationRoot"/> class.
        /// </summary>
        public ApplicationRoot()
            : base("Root")
        {
            UserSettings = new UserSettings();
        }

        /// <summary>
        /// Returns the instance of <see cref="ApplicationRoot"/>
        /// </summary>
        public static ApplicationRoot Instance
        {
            get
            {
                // This returns the first persisted root. Before one has been created it can be
                // null, and CreateRootOnSystemCreation relies on that.
                return SvcExecutionContext.Current.DataProvider.First<ApplicationRoot>();
            }
        }

        /// <summary>
        /// Root identifier for displaying it on UI
        /// </summary>
        private const string RootIdentifier = "Root";

        /// <summary>
        /// Naming rule for instances
        /// </summary>
        [Persistent]
        private string instanceNamingRule;

        /// <summary>
        /// UserSettings associated with this object
        /// </summary>
        [DataMember(Name = "UserSettings")]
        [Persistent]
        private Reference<UserSettings> userSettings;

        /// <summary>
        /// Format string specifying rule for instance naming. This format string
        /// contains fliters which are delimited with %. For example: %AliasPath% & %Name%
        /// would mean instance identifier is a string concatenation of its-aliaspath, "_", and
        /// instance-name
        /// </summary>
        [Persistent]
        public string InstanceNamingRule
        {
            get { return this.instanceNamingRule; }
            set
            {
                // A modification is raised only when the value actually changes, so assigning the
                // same rule again raises no event.
                if (this.instanceNamingRule != value)
                {
                    var oldValue = this.instanceNamingRule;
                    this.instanceNamingRule = value;
                    this.OnModified("InstanceNamingRule", value, oldValue, false);
                }
            }
        }

        /// <summary>
        /// The virtual system where the object is stored
        /// </summary>
        public static string System { get { return SvcExecutionContext.Current.DataProvider.Database; } }

        /// <summary>
        /// UserSettings associated with this model
        /// </summary>
        [Persistent]
        public UserSettings UserSettings
        {
            get
            {
                return this.userSettings;
            }

            set
            {
                // As with the naming rule, assigning the same settings object again raises no
                // modification.
                if (this.userSettings != value)
                {
                    UserSettings oldValue = this.userSettings;
                    this.userSettings = value;
                    this.OnModified("UserSettings", value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// System requires an event to start the creation of the root
        /// Subscribe to synchronous creation of the NewSystemCreated event
        /// </summary>
        /// <param name="system">The system creating the NewSystemCreated event</param>
        /// <param name="notification">The content of the event</param>
        [Subscribe(Source = typeof(PeSystem), Message = typeof(NewSystemCreated))]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "system", Justification = "system not required but added because of structure of event subscriber")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "notification", Justification = "notification not required but added because of structure of event subscriber")]
        public static void CreateRootOnSystemCreation(PeSystem system, NewSystemCreated notification)
        {
            // The root is created only once. A system that already has one is left unchanged.
            if (Instance == null)
            {
                var returnMe = new ApplicationRoot();

                // New systems start with the default naming rule that combines the alias path and
                // the name.
                returnMe.InstanceNamingRule = "%AliasPath% & %Name%";
                new AssetWorkspaceRoot();
            }
        }

        /// <summary>
        /// Paste all the copied items to all the target folder
        /// </summary>
        /// <param name="targetKeys">List of all the target paths</param>
        /// <param name="copyPasteDataItems">List of all items copied in copy paste format</param>
        /// <returns>Returns the result containing the list of all items that failed to paste</returns>
        public Result MultitargetPaste(IList<long> targetKeys, IList<CopyPasteDataItem> copyPasteDataItems)
        {
            var failedPasteItemsInfo = new FailedPasteItemsInfo();
            // Every item is assumed to come from the same system as the first one, so the list
            // must hold at least one item. A different system takes the cross-system path for the
            // whole batch.
            if (System != copyPasteDataItems[0].System)
            {
                // The cross-system paste is handed to the first target folder, but it still gets
                // the full key list so that it can serve every target.
                var pasteSummaries = SvcExecutionContext.Current.DataProvider.Open<ApplicationFolder>(targetKeys.First()).PasteItemsAcrossSystem(copyPasteDataItems, targetKeys);
                if (pasteSummaries.FailedPasteItems.Count > 0)
                {
                    failedPasteItemsInfo.FailedPasteItems.AddRange(pasteSummaries.FailedPasteItems);
                }

                failedPasteItemsInfo.Message = pasteSummaries.Message;
            }
            else
            {
                // Every target folder is opened before any paste starts. A key that cannot be
                // opened therefore fails here, before any lock is taken.
                var targetFolders = targetKeys.Select(targetKey => SvcExecutionContext.Current.DataProvider.Open<ApplicationFolder>(targetKey)).ToList();
                List<ApplicationFolder> foldersToBeCopied;
                List<ApplicationInstance> instancesToBeCopied;
                // The result from parsing replaces the empty info object. Items that could not be
                // resolved are already listed as failures at this point.
                failedPasteItemsInfo = ParseCopyPasteData(copyPasteDataItems, out foldersToBeCopied, out instancesToBeCopied);
                // The license check runs before anything is locked or pasted. The target count is
                // passed because each item is pasted once per target, so three targets need three
                // times the licensed size.
                CheckForLicenseInPaste(foldersToBeCopied, instancesToBeCopied, targetKeys.Count, this);
                PasteItems(targetFolders, foldersToBeCopied, instancesToBeCopied, failedPasteItemsInfo);
            }


            // IsSuccess is always true. Partial failures are reported through FailedPasteItems,
            // Message and CompletedWithWarnings rather than through the success flag.
            return new ResultObject<FailedPasteItemsInfo> { Result = failedPasteItemsInfo, IsSuccess = true };
        }


        /// <summary>
        /// Method to paste items to target folders
        /// </summary>
        /// <param name="targetFolders">All the target folders to paste the items to</param>
        /// <param name="foldersToBeCopied">All the Applicationfolder to be copied</param>
        /// <param name="instancesToBeCopied">All the applicationInstance to be copied</param>
        /// <param name="pasteSummaries">The result of failedpastetoBeCopied</param>
        private void PasteItems(IEnumerable<ApplicationFolder> targetFolders, List<ApplicationFolder> foldersToBeCopied, IList<ApplicationInstance> instancesToBeCopied, FailedPasteItemsInfo pasteSummaries)
        {
            var itemsPasted = true;
            int instancesPasted = 0;
            IMultiCommitContextScope commitContextScope = null;
            try
            {
                commitContextScope = SvcExecutionContext.Current.ServiceHub.CreateNewMultiCommitContextScope(Database, SvcExecutionContext.Current.Info);

                var foldersNotLockedForCopy = new List<ApplicationFolder>();
                var instancesNotLockedForCopy = new List<ApplicationInstance>();

                // Sources are locked in one transaction before any target is touched. Items that
                // do not lock are gathered into the NotLockedForCopy lists and handed to each
                // target paste.
                commitContextScope.ExecuteTransaction(() =>
                {
                    var header = ApplicationFolder.SendHeaderNotification(foldersToBeCopied, false, this);

                    foreach (var failedPasteItem in pasteSummaries.FailedPasteItems)
                    {
                        // Any failure already recorded during parsing is enough to make the whole
                        // paste finish with warnings.
                        itemsPasted = false;
                        NotificationHelper.SendNotification(
                            "Create",
                            failedPasteItem.FullPath,
                            string.Format(CultureInfo.InvariantCulture, "{0} is not created - not found in {1}.", failedPasteItem.Identifier, failedPasteItem.System),
                            header, false);
                    }

                    // The current itemsPasted value is passed in and returned, so a false set
                    // earlier is never turned back to true.
                    itemsPasted = ApplicationFolder.LockFoldersToBeCopied(foldersToBeCopied, foldersNotLockedForCopy, itemsPasted);
                    itemsPasted = ApplicationFolder.LockInstancesToBeCopied(instancesToBeCopied, instancesNotLockedForCopy, itemsPasted);
                });

                // Each target is locked in its own transaction. A target that is locked by another
                // user is skipped with a notification, and the other targets still get pasted.
                foreach (var targetFolder in targetFolders)
                {
                    var proceedPasting = false;
                    commitContextScope.ExecuteTransaction(() =>
                    {
                        try
                        {
                            targetFolder.LockForModification(targetFolder.Identifier);
                            proceedPasting = true;
                        }
                        catch (ConcurrentUsageException )
                        {
                            itemsPasted = false;
                            var description = string.Format(CultureInfo.InvariantCulture, "{0} is not successful - {1} locked for modification", "Paste", targetFolder.Identifier);
                            var notificationSource = targetFolder.FullPath;
                            NotificationHelper.SendNotification("Create", notificationSource, description, "Folder", false);
                        }
                    });

                    if (proceedPasting)
                    {
                        // This call sits outside the lock transaction and receives the shared
                        // scope. instancesPasted builds up across all targets.
                        targetFolder.PasteItemsAfterLicenseCheck(commitContextScope, foldersNotLockedForCopy, instancesNotLockedForCopy, ref instancesPasted);
                    }
                }

                // The completion status is sent once, after all targets have been tried. The
                // warning message is set only if any step reported a failure.
                commitContextScope.ExecuteTransaction(() =>
                {
                    ApplicationFolder.NotifyCompletionStatus(itemsPasted, true);

                    if (itemsPasted == false)
                    {
                        pasteSummaries.Message = "Paste completed with warnings. Please see the notification panel for details.";
                        pasteSummaries.CompletedWithWarnings = true;
                    }
                });
            }
            finally
            {
                // The license count is committed in finally, so instances that were pasted before
                // an exception are still counted.
                ApplicationSizeLicenseTransactionManager.Commit(instancesPasted);
                // The scope may be null if creating it threw, so it is disposed only when it
                // exists.
                if (commitContextScope != null)
                {
                    commitContextScope.Dispose();
                }
            }
        }

        /// <summary>
        /// Moves a folder from one folder to another in Application context. This method 
        /// handles all the changes necessary.
        /// </summary>
        /// <param name="folder">folder to move</param>
        /// <param name="newParent">The new parent folder under which to move the specified folder</param>
        /// <param name="rootElement">The Xml element to add the summaries of the items to be moved</param>
        public void MoveFolder(ApplicationFolder folder, ApplicationFolder newParent, XElement rootElement)
        {
            var parentFolder = folder.Parent;
            var sourcePath = parentFolder.FullPath;
            var targetPath = newParent.FullPath;

            // The folder and its hierarchy are locked before it is detached. If a lock fails, the
            // folder stays under its old parent.
            folder.LockForModification(folder.Identifier);
            ApplicationFolder.LockHierarchyWithoutTemplateLock(folder);
            parentFolder.RemoveFolder(folder);
            newParent.AddFolder(folder);
            // The unique name is computed after the folder is added to its new parent, and the
            // folder's key is passed along with its name. A clash is recorded in the move summary
            // before the folder is renamed.
            var uniqueFolderName = newParent.GetFolderUniqueIdentifierForPasteAndMove(folder.Identifier, folder.Key);
            if (folder.Identifier != uniqueFolderName)
            {
                AddMoveSummary(folder.Identifier, uniqueFolderName, newParent.FullPath, rootElement);
                folder.Identifier = uniqueFolderName;
            }

            // Instance identifiers depend on the new folder path, so they are rebuilt after the
            // folder has been reparented.
            foreach (var i in folder.GetHierarchicalInstances)
            {
                UpdateIdentifierAfterMove(rootElement, (ApplicationInstance)i);
                i.UpdateFolderHierarchy(i.Parent);
                // The old path is rebuilt by swapping the target path back to the source path. For
                // example, a source of Root/A, a target of Root/B and a current parent of Root/B/F
                // give Root/A/F. Replace acts on every occurrence of the target path, not only the
                // prefix.
                var originalPath = i.Parent.FullPath.Replace(targetPath, sourcePath);
                var description = string.Format(CultureInfo.InvariantCulture, "{0} ({1} [{2}]) is moved from ({3}) to ({4})", i.Identifier, i.Template.Identifier, i.Template.Version, originalPath, i.Parent.FullPath);
                NotificationHelper.SendNotification("Update", i.FullPath, description, "Instance", false);
            }

            SendInfoToNotificationPanelForFolder(folder, sourcePath, targetPath);
            // Areas are filled in only after the move, because an empty area is inherited from the
            // new parent chain.
            UpdateFolderAreaAfterMove(folder);
            SvcExecutionContext.Current.ServiceHub.MessageBus.Publish(folder, new FolderData { IsParentChanged = true });
        }

        /// <summary>
        /// Method to search for instances within application and gives back a collection of ApplicationFolderPaths and ApplicationInstancePath
        /// </summary>
        /// <param name="target">The key string for instances to be searched</param>
        /// <returns>A collection of ApplicationFolderPaths And InstancePath which conatins the key</returns>
        public static IList<ApplicationNodePath> SearchNodes(string target)
        {
            var provider = SvcExecutionContext.Current.DataProvider;
            // The search text is escaped, so it matches as a literal, case-insensitive substring.
            // An empty search text matches every folder and instance.
            var regex = new Regex(Regex.Escape(target), RegexOptions.IgnoreCase);
            var result = new List<ApplicationInstancePath>();
            var folderPaths = new List<ApplicationFolderPath>();
            foreach (var f in provider.All<ApplicationFolder>())
            {
                // A null identifier is matched as an empty string, so the regex never receives
                // null.
                if (regex.IsMatch(f.Identifier ?? string.Empty))
                {
                    folderPaths.Add(new ApplicationFolderPath(f));
                }
            }

            foreach (var i in provider.All<ApplicationInstance>())
            {
                if (regex.IsMatch(i.Identifier ?? string.Empty))
                {
                    result.Add(new ApplicationInstancePath(i));
                }
            }

            var nodes = new List<ApplicationNodePath>();
            // Folders are listed before instances in the returned list.
            nodes.AddRange(folderPaths);
            nodes.AddRange(result);
            return nodes;
        }


        /// <summary>
        /// Method to check if the applicationFolder has Parent Folder selected.
        /// </summary>
        /// <param name="movedItems">keys of items selected</param>
        /// <param name="applicationFolder">applicationFolder for which parent is checked</param>
        /// <returns>true if parentFolder is selected</returns>
        public bool CheckIfParentFolderIsSelected(Folder applicationFolder, IList<long> movedItems)
        {
            if (applicationFolder.Parent != null)
            {
                // FirstOrDefault returns 0 when the parent key is absent, so only positive keys
                // count as selected.
                if (movedItems.FirstOrDefault(p => p == applicationFolder.Parent.Key) > 0)
                {
                    return true;
                }
                else
                {
                    // The check walks up the ancestors until a parent is null, so a selected
                    // grandparent or higher ancestor also counts.
                    return CheckIfParentFolderIsSelected(applicationFolder.Parent, movedItems);
                }
            }
            return false;
        }

        /// <summary>
        /// Method checks whether any of the entities holds an assigned instance
        /// </summary>
        /// <param name="entities">List of entities to be checked  </param>
        /// <param name="result">Instance of typeresult</param>
        public static Result CheckInstanceIsAssigned(IList<BaseEntity> entities, ResultObject<object> result)
        {
            var movedKeys = entities.Select(applicationFolder => applicationFolder.Key).ToList();

            foreach (var entity in entities)
            {
                var folder = entity as ApplicationFolder;
                if (folder != null)
                {
                    var isParentSelected = false;

                    // With a single entity there is no other selection that could cover it, so the
                    // ancestor walk is skipped.
                    if (entities.Count > 1)
                    {
                        isParentSelected = Instance.CheckIfParentFolderIsSelected(folder, movedKeys);
                    }

                    // A folder whose ancestor is also selected is skipped here, because that
                    // ancestor's own check already includes it. The first assigned item found ends
                    // the search with true.
                    if (isParentSelected == false && folder.IsAnyInstanceAssigned())
                    {
                        result.Result = true;
                        return result;
                    }
                }

                // An entity that is neither a folder nor an instance is ignored.
                var instance = entity as ApplicationInstance;
                if (instance != null && instance.IsAssigned)
                {
                    result.Result = true;
                    return result;
                }
            }

            result.Result = false;
            return result;
        }

        /// <summary>
        /// Method to Update notification panel with the info of the moved items
        /// </summary>
        /// <param name="folder">folder which is moved</param>
        /// <param name="sourcePath">source path of the folder</param>
        /// <param name="destinationPath">target path of the folder</param>
        private void SendInfoToNotificationPanelForFolder(ApplicationFolder folder, string sourcePath, string destinationPath)
        {
            // The folder's original parent path is rebuilt with the same swap of target path for
            // source path that is used for instances.
            var originalPath = folder.Parent.FullPath.Replace(destinationPath, sourcePath);
            var description = string.Format(CultureInfo.InvariantCulture, "{0} is moved from ({1}) to ({2})", folder.Identifier, originalPath, folder.Parent.FullPath);
            NotificationHelper.SendNotification("Update", folder.FullPath, description, "Folder", false);

            // Subfolders are reported recursively, so each folder in the moved tree gets its own
            // notification.
            foreach (var subFolder in folder.Folders)
            {
                SendInfoToNotificationPanelForFolder((ApplicationFolder)subFolder, sourcePath, destinationPath);
            }
        }

        /// <summary>
        /// Method to Update Identifier of instances after move of folders
        /// </summary>
        /// <param name="rootElement">XML element to which notification for move occurrenc of folder are added</param>
        /// <param name="instance">Instance to be moved</param>
        private void UpdateIdentifierAfterMove(XElement rootElement, ApplicationInstance instance)
        {
            try
            {
                instance.UpdateIdentifier();
            }
            catch (IdentifierNotValidException )
            {
                // When the rebuilt identifier is not valid, a unique name is picked within the new
                // parent and recorded in the move summary.
                var uniqueInstanceName = IdentifierManager.GetInstanceUniqueNameForMove(instance.Parent, instance.Name, instance.Key, instance.IsHierarchical);
                AddMoveSummary(instance.Name, uniqueInstanceName, instance.Parent.FullPath, rootElement);
                // Uniqueness checking is switched off only around the name change, so that setting
                // the new unique name is not rejected.
                SkipInstanceIdentifierUniqueness = true;
                instance.SetParameterValue("$Name", uniqueInstanceName);
                SkipInstanceIdentifierUniqueness = false;
            }
        }

        /// <summary>
        /// Move an application instance from one folder to another.
        /// </summary>
        /// <param name="instance">instance to move</param>
        /// <param name="newParent">The new parent folder under which to move the specified instance</param>
        /// <param name="rootXElement">Xml element to which Move summary is added</param>
        public void MoveInstance(ApplicationInstance instance, Folder newParent, XElement rootXElement)
        {
            ApplicationFolder parent = (ApplicationFolder)instance.Parent;

            instance.LockForModification(instance.Identifier);
            parent.RemoveInstance(instance);
            newParent.AddInstance(instance);

            // The identifier is updated after the instance has been added to its new parent,
            // because the identifier depends on that parent.
            UpdateIdentifierAfterMove(rootXElement, instance);
            // An area the instance already has is never overwritten. Only an empty area is filled
            // from the new parent.
            UpdateInstanceArea(instance, newParent);
        }

        /// <summary>
        /// Method to add summary of moved entities into XML element
        /// </summary>
        /// <param name="oldName">Original name of entity before move</param>
        /// <param name="newName">The new name of entity after move</param>
        /// <param name="targetPath">The target path where the entity is moved</param>
        /// <param name="rootXElement">The XML element to which summary is added</param>
        private static void AddMoveSummary(string oldName, string newName, string targetPath, XContainer rootXElement)
        {
            var summaryXElement = new XElement("Entity");
            var path = new XAttribute("Path", targetPath);
            var description = new XAttribute("Description", string.Format(CultureInfo.InvariantCulture, "{0} is renamed to {1}.", oldName, newName));
            summaryXElement.Add(path);
            summaryXElement.Add(description);

            rootXElement.Add(summaryXElement);
        }

        /// <summary>
        /// Method to check if the folder to be moved is locked for modification
        /// </summary>
        /// <param name="newParent">Parent folder for the entity to be moved</param>
        /// <param name="currentParent">The current parent folder of the entity</param>
        /// <param name="movedEntity">The Entity to be moved</param>
        /// <returns>True if the entity can be moved</returns>
        public static bool CanMove(BaseEntity newParent, BaseEntity currentParent, BaseEntity movedEntity)
        {
            var notificationEntityDisplayName = string.Empty;
            var fullPath = string.Empty;
            try
            {
                notificationEntityDisplayName = currentParent.NotificationEntityDisplayName;
                fullPath = currentParent.FullPath;
                // currentParent is locked before newParent. The display name and path are updated
                // before each lock, so the notification names the folder whose lock failed.
                currentParent.LockForModification(currentParent.Identifier);
                notificationEntityDisplayName = newParent.NotificationEntityDisplayName;
                fullPath = newParent.FullPath;
                newParent.LockForModification(newParent.Identifier);
            }
            catch (ConcurrentUsageException )
            {
                var description = string.Format(CultureInfo.InvariantCulture, "Move not successful for {0} - {1} locked for modification", movedEntity.NotificationEntityDisplayName, notificationEntityDisplayName);
                NotificationHelper.SendNotification("Update", fullPath, description, "Folder", false);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Update the area of instance under root
        /// </summary>
        /// <param name="instance">Instance under which the operation is performed</param>
        /// <param name="parent">the folder under which the instance is in system</param>
        private static void UpdateInstanceArea(Instance instance, Folder parent)
        {
            // Only an empty instance area is filled, and only when the parent has a non-empty
            // area.
            if (string.IsNullOrEmpty(instance.Area) && !string.IsNullOrEmpty(parent.Area))
            {
                instance.SetParameterValue("$Area", parent.Area);
            }
        }

        /// <summary>
        /// Method to update the area of folder after move
        /// </summary>
        /// <param name="folder">folder for which the operation is performed</param>
        private static void UpdateFolderAreaAfterMove(Folder folder)
        {
            // The root has no parent to inherit from, so it is never given an area here.
            if (string.IsNullOrEmpty(folder.Area) && !(folder is ApplicationRoot))
            {
                folder.Area = folder.Parent.Area;
            }

            foreach (var instance in folder.Instances)
            {
                UpdateInstanceArea(instance, folder);
            }

            foreach (var subFolder in folder.Folders)
            {
                // The recursion goes down the whole moved tree, so nested instances inherit areas
                // set higher up.
                UpdateFolderAreaAfterMove(subFolder);
            }
        }

        #region IUpdateReplaceTempHandler

        /// <summary>
        /// Method to update the version of instance to the latest template verssion.
        /// This is called when updating instance from command panel
        /// </summary>
        /// <param name="targetList">List of all the selected items.</param>
        /// <param name="result">The result obtained after updating the template.</param>
        public void UpdateInstance(IEnumerable<object> targetList, Result result = null)
        {
            UpdateReplaceTemplateHelper.UpdateTemplate(targetList.OfType<UpdateReplaceTemplateItem>(), Database, result);
        }


        /// <summary>
        /// Method to replace the current instance with instance of template(which is older), or to change the template of all the selected instances
        /// This is called when replacing tempalte of instance from command panel
        /// </summary>
        /// <param name="targetList">List of all the selected items</param>
        /// <param name="result">Result object to return any sort of value.</param>
        /// <returns>Summaries of the replaced templates</returns>
        public List<ReplaceTemplateSummary> ReplaceInstanceTemplate(List<UpdateReplaceTemplateItem> targetList, Result result = null)
        {
            return UpdateReplaceTemplateHelper.UpdateReplaceTemplate(targetList, "Replace Template", result);
        }

        /// <summary>
        /// Method to get all the template from folder
        /// </summary>
        /// <returns> List of all active templates</returns>
        public List<Template> FetchAllTemplates()
        {
            // Only equipment templates that are Active or DeprecatedControlled are offered. They
            // are sorted by identifier.
            var templates = SvcExecutionContext.Current.DataProvider.All<Template>().Where(t => t.Type == TemplateType.Equipment && (t.State == StateType.Active || t.State == StateType.DeprecatedControlled)).ToList();
            templates.Sort(new TemplateIdentifierComparer());
            return templates;
        }

        /// <summary>
        /// Get updatable instances from the selected items. This method will process instances from selected folders also.
        /// </summary>
        /// <param name="targetList">Selected items list</param>
        /// <returns>List of instances</returns>
        public List<UpdateReplaceTemplateItem> GetUpdatableInstance(IEnumerable<object> targetList)
        {
            return UpdateReplaceTemplateHelper.GetUpdatableInstances(targetList).ToList();
        }
        #endregion

        /// <summary>
        /// Method to process input for multi targetdelete
        /// </summary>
        /// <param name="input">List of instances to be deleted</param>
        /// <returns>Instances and folder for deletion</returns>
        public List<object> ProcessInput(List<object> input)
        {
            // A selection made only of instances has no nesting to trim, so it is returned
            // unchanged.
            if (input.OfType<ApplicationInstance>().Count() == input.Count)
            {
                return input;
            }

            // The loop runs backwards, so removing the current item does not shift items that have
            // not been visited yet.
            for (int i = input.Count - 1; i >= 0; i--)
            {
                Folder parent = null;
                var instance = input[i] as ApplicationInstance;
                if (instance != null)
                {
                    parent = instance.Parent;
                }
                else
                {
                    // Anything that is not an instance is cast to ApplicationFolder, so any other
                    // type throws an InvalidCastException.
                    parent = ((ApplicationFolder)input[i]).Parent;
                }

                // The ancestor walk stops at the root. Selecting the root therefore does not
                // remove its direct children.
                while (parent != null && parent.GetType() != typeof(ApplicationRoot))
                {
                    if (input.Contains(parent))
                    {
                        // An item whose ancestor is also selected is dropped, because deleting the
                        // ancestor already covers it.
                        input.Remove(input[i]);
                        break;
                    }

                    parent = parent.Parent;
                }
            }

            // The root itself is never passed on for deletion.
            input.RemoveAll(item => item is ApplicationRoot);
            return input;
        }
    }
}
