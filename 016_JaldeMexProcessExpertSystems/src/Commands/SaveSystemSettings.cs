/*
 * Saves a system's document viewer bookmark/page settings and its generated-files path setting,
 * then reports progress through notifications and the audit provider. Execute opens one new
 * execution context scope named by DocumentSettings.SystemName and loads the settings node there.
 * Every later read or change of those settings runs through the same scope via ExecuteRequest.
 * SettingsType picks which of the two helpers run. Both helpers write into the one shared Result,
 * and the document branch stages its notification messages in instance lists, sending them only
 * after its scope work returns.
 */
namespace JaldeMex.ProcessExpert.Systems.Commands
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Security.AccessControl;
    using System.Security.Principal;
    using JaldeMex.ProcessExpert.Core;
    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Services;
    using JaldeMex.ProcessExpert.Systems.Enums;

    /// <summary>
    /// Command to Save/Update System Settings.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Systems.Commands")]
    public class SaveSystemSettings : StaticTargetCommand
    {
        /// <summary>
        /// Entity path used in notifications; set in the first scope from the system found by
        /// namespace, and only when a document viewer setting exists, so it can still be null at
        /// the first notification.
        /// </summary>
        private string path;

        /// <summary>
        /// Gets or sets the Document settings objects.
        /// </summary>
        [DataMember]
        public DocumentSettingTransient DocumentSettings { get; set; }

        /// <summary>
        /// Gets or sets the path settings transient objects.
        /// </summary>
        [DataMember]
        public GeneratedFilesPathSettingTransient PathSettingTransient { get; set; }

        /// <summary>
        /// Gets or sets the Type of System Setting Group to save.
        /// </summary>
        [DataMember]
        public SystemSettingsType SettingsType { get; set; }

        /// <summary>
        /// Gets or sets the list of messages to update settings notification.
        /// </summary>
        private List<KeyValuePair<string, ActionData>> UpdateSettingsNotificationMessages { get; set; }

        /// <summary>
        /// Gets or sets the create settings notification message list.
        /// </summary>
        private IList<string> CreateSettingsNotificationMessages { get; set; }

        /// <summary>
        /// Gets or sets the delete settings notification message list.
        /// </summary>
        private IList<string> DeleteSettingsNotificationMessages { get; set; }

        /// <summary>
        /// Execution point of command.
        /// </summary>
        /// <returns>The result of the execution of command</returns>
        public override Result Execute()
        {
            // Starts as failure, so if the settings node is missing or SettingsType excludes both
            // found settings, Execute reports IsSuccess false.
            var result = new Result() { IsSuccess = false };
            // Keeps the document branch outcome, because SavePathSetting overwrites
            // result.IsSuccess.
            var saveResult = true;

            // Assigned inside the scope lambda and read after it returns, so the loaded objects
            // are later changed through further requests on the same scope.
            ISystemSettings documentSettings = null;
            ISystemSettings pathSettings = null;

            // Below new execution context is required since the settings entity path has to be recalculated. Once the settings related to path are modified the path of the system is not updated as the settings are happening deep down in different execution context scope. That is why the Entity Framework was not able to update the new values in database.
            var newScope = SvcExecutionContext.Current.ServiceHub.CreateNewExecutionContextScope(this.DocumentSettings.SystemName, SvcExecutionContext.Current.Info);
            newScope.ExecuteRequest(() =>
            {
                // If no SystemSettings node exists, both locals stay null and neither save branch
                // runs.
                var systemSettingsNode = SvcExecutionContext.Current.DataProvider.First<SystemSettings>();
                if (systemSettingsNode != null)
                {
                    // Only the first child setting of each kind is used.
                    documentSettings = systemSettingsNode.ChildSettingsList.FirstOrDefault(x => x is DocumentViewerSetting);

                    if (null != documentSettings)
                    {
                        var system = Helper.GetSystemFromNamespace(this.DocumentSettings.SystemName);
                        if (system != null)
                        {
                            this.path = system.Path;
                        }
                    }

                    pathSettings = systemSettingsNode.ChildSettingsList.FirstOrDefault(x => x is GeneratedFilesPathSetting);
                }
            });

            NotificationHelper.SendNotification("Save", this.path, "Save System Settings", "System");
            SvcExecutionContext.Current.AuditProvider.Progress("In-Progress");

            // FilesPathSettings skips this branch and BookMarkPageSettings skips the path branch;
            // any other value runs both.
            if (null != documentSettings && this.SettingsType != SystemSettingsType.FilesPathSettings)
            {
                this.SaveDocumentSetting(result, newScope, documentSettings);
                saveResult = result.IsSuccess;
            }

            if (null != pathSettings && this.SettingsType != SystemSettingsType.BookMarkPageSettings)
            {
                // When only this branch runs, saveResult is still true, so the path outcome alone
                // decides; a path failure also leaves its ReasonForFailure on the result.
                this.SavePathSetting(result, newScope, pathSettings);

                // If both DocumentViewer and Path settings had to be modified
                result.IsSuccess = result.IsSuccess && saveResult;
            }

            if (result.IsSuccess)
            {
                SvcExecutionContext.Current.AuditProvider.Progress("Completed");
            }
            else
            {
                SvcExecutionContext.Current.AuditProvider.Failed("Not Successful");
            }

            return result;
        }

        /// <summary>
        /// Checks the proposed location and, on success, stores it in CalculatedExportPath; the
        /// result flag, reason and audit state are all set inside the scope.
        /// </summary>
        private void SavePathSetting(Result result, ISvcExecutionContextScope newScope, ISystemSettings pathSettings)
        {
            NotificationHelper.SendNotification("Save", this.path, "Save Generated Files Path Settings", "System");
            SvcExecutionContext.Current.AuditProvider.Progress("In-Progress");

            newScope.ExecuteRequest(() =>
            {
                // Existence and access are checked on the absolute form, while the unconverted
                // GeneratedFilesLocation text is what gets stored.
                string systemPath = Helper.GetAbsolutePath(this.PathSettingTransient.GeneratedFilesLocation);

                if (Directory.Exists(systemPath) && HasWriteAccessToFolder(systemPath))
                {
                    (pathSettings as GeneratedFilesPathSetting).CalculatedExportPath = this.PathSettingTransient.GeneratedFilesLocation;
                    result.IsSuccess = true;
                    SvcExecutionContext.Current.AuditProvider.Progress("Completed");
                }
                else
                {
                    result.IsSuccess = false;
                    result.ReasonForFailure = "The folder is either not reachable from the system server or it does not have the rights to write to the folder.";
                    SvcExecutionContext.Current.AuditProvider.Failed("Not Successful");
                }
            });
        }

        /// <summary>
        /// Method to check if the current user can write to the folder.
        /// </summary>
        /// <param name="directoryPath">The propsed absoloute path for system</param>
        /// <returns>Flag indicating whether the folder is writable or not.</returns>      
        public static bool HasWriteAccessToFolder(string directoryPath)
        {
            // Starts false, so a UNC path with no matching rule reports no access.
            bool hasWriteAccess = false;
            // The Uri constructor throws UriFormatException for a string that is not an absolute
            // URI, and this line is outside the try, so that exception reaches the caller.
            var path = new Uri(directoryPath);
            // A non-UNC path such as C:\out returns true without reading any ACL; only a UNC path
            // such as \\host\share\out goes through the rule check.
            if (!path.IsUnc)
            {
                hasWriteAccess = true;
            }
            else
            {
                try
                {
                    var current = WindowsIdentity.GetCurrent();
                    var principal = new WindowsPrincipal(current);
                    // Reading the ACL of a share that cannot be reached or read throws, which the
                    // catch below turns into false.
                    var accessControl = Directory.GetAccessControl(directoryPath);
                    // Both explicit and inherited rules are read.
                    foreach (FileSystemAccessRule accessRule in accessControl.GetAccessRules(true, true, typeof(SecurityIdentifier)))
                    {
                        // A rule applies when its SID is the current user or a group the user
                        // belongs to.
                        if (current.User.Equals(accessRule.IdentityReference) || principal.IsInRole((SecurityIdentifier)accessRule.IdentityReference))
                        {
                            // Any applying rule that carries the WriteData bit sets the flag; the
                            // loop does not stop early, and later rules never reset it.
                            if ((accessRule.FileSystemRights & FileSystemRights.WriteData) > 0)
                            {
                                hasWriteAccess = true;
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    // Any failure while resolving the identity or reading rules counts as no write
                    // access.
                    hasWriteAccess = false;
                }
            }

            return hasWriteAccess;
        }

        /// <summary>
        /// Applies bookmark changes inside the scope, then sends the collected messages in a fixed
        /// order: updates, then creates, then deletes.
        /// </summary>
        private void SaveDocumentSetting(Result result, ISvcExecutionContextScope newScope, ISystemSettings documentSettings)
        {
            NotificationHelper.SendNotification("Save", this.path, "Save Document Viewer Settings", "System");
            SvcExecutionContext.Current.AuditProvider.Progress("In-Progress");
            // From here on, entity names built in SaveSettings and the create and delete
            // notifications use an empty path.
            this.path = string.Empty;

            // Lists are recreated on each call, so messages never carry over between executions.
            this.UpdateSettingsNotificationMessages = new List<KeyValuePair<string, ActionData>>();
            this.CreateSettingsNotificationMessages = new List<string>();
            this.DeleteSettingsNotificationMessages = new List<string>();

            newScope.ExecuteRequest(() =>
            {
                this.SaveSettings(documentSettings, result);
            });

            // Send update notification messages
            foreach (var notificationObject in this.UpdateSettingsNotificationMessages)
            {
                // The key is the file type after any rename, because SaveSettings adds the pair
                // after assigning the new FileType.
                NotificationHelper.SendPropertyChangeNotificationWithAttribute(notificationObject.Value, notificationObject.Key);
            }

            // Send new creation notification messages
            foreach (var createNotificaitonMessage in this.CreateSettingsNotificationMessages)
            {
                this.SendNotificationMessage("Create", createNotificaitonMessage);
            }

            // Send delete notification messages
            foreach (var deleteNotificaitonMessage in this.DeleteSettingsNotificationMessages)
            {
                this.SendNotificationMessage("Delete", deleteNotificaitonMessage);
            }

            SvcExecutionContext.Current.AuditProvider.Progress("Completed");
        }

        /// <summary>
        /// Makes three passes over the bookmark list: update matched entries, add new ones, then
        /// remove deleted ones by file type.
        /// </summary>
        [SuppressMessage("PESRules.PESStyleRules", "SE1000:MaxMethodLines", Justification = "Suppression is OK here.")]
        private void SaveSettings(ISystemSettings documentSettings, Result result)
        {
            // A null setting leaves result untouched, keeping its earlier IsSuccess value.
            if (documentSettings == null)
            {
                return;
            }

            // The cast assumes the setting found in Execute is a DocumentViewerSetting.
            var documentViewerSettings = ((DocumentViewerSetting)documentSettings).BookmarkPageSettings;

            foreach (var setting in this.DocumentSettings.ModifiedBookmarkPageSettings)
            {
                // Entries whose file type is also marked deleted are not updated, because the
                // delete pass removes them.
                if (!this.DocumentSettings.DeletedBookmarkPageSettings.Contains(setting.FileType))
                {
                    // Modified entries are matched by EntityKey against Key; one with no match is
                    // ignored.
                    var bookmarkPageSetting = documentViewerSettings.FirstOrDefault(x => x.Key == setting.EntityKey);

                    if (null != bookmarkPageSetting)
                    {
                        if (!bookmarkPageSetting.FileType.Equals(setting.FileType))
                        {
                            var notificationObject = new ActionData()
                            {
                                Attribute = "File Type",
                                Entity = this.path + "\\" + bookmarkPageSetting.FileType,
                                EntityType = "System",
                                NewValue = setting.FileType,
                                OldValue = bookmarkPageSetting.FileType
                            };
                            // OldValue was captured before this assignment; the Entity names built
                            // for the later attribute changes use the new file type, e.g. renaming
                            // pdf to doc and changing the page command gives entities \pdf and
                            // \doc.
                            bookmarkPageSetting.FileType = setting.FileType;
                            this.UpdateSettingsNotificationMessages.Add(new KeyValuePair<string, ActionData>(bookmarkPageSetting.FileType, notificationObject));
                        }

                        if (!bookmarkPageSetting.BookmarkCommand.Equals(setting.BookmarkCommand))
                        {
                            var notificationObject = new ActionData()
                            {
                                Attribute = "Bookmark Command",
                                Entity = this.path + "\\" + bookmarkPageSetting.FileType,
                                EntityType = "System",
                                NewValue = setting.BookmarkCommand,
                                OldValue = bookmarkPageSetting.BookmarkCommand
                            };
                            bookmarkPageSetting.BookmarkCommand = setting.BookmarkCommand;
                            this.UpdateSettingsNotificationMessages.Add(new KeyValuePair<string, ActionData>(bookmarkPageSetting.FileType, notificationObject));
                        }

                        if (!bookmarkPageSetting.PageCommand.Equals(setting.PageCommand))
                        {
                            var notificationObject = new ActionData()
                            {
                                Attribute = "Page Command",
                                Entity = this.path + "\\" + bookmarkPageSetting.FileType,
                                EntityType = "System",
                                NewValue = setting.PageCommand,
                                OldValue = bookmarkPageSetting.PageCommand
                            };
                            bookmarkPageSetting.PageCommand = setting.PageCommand;
                            this.UpdateSettingsNotificationMessages.Add(new KeyValuePair<string, ActionData>(bookmarkPageSetting.FileType, notificationObject));
                        }
                    }
                }
            }

            foreach (var setting in this.DocumentSettings.NewBookmarkPageSettings)
            {
                // New entries are appended without checking for an existing file type, so
                // duplicates are possible.
                documentViewerSettings.Add(new BookmarkPageSetting() { FileType = setting.FileType, BookmarkCommand = setting.BookmarkCommand, PageCommand = setting.PageCommand });
                this.CreateSettingsNotificationMessages.Add(string.Format(CultureInfo.InvariantCulture, "{0} is created", setting.FileType));
            }

            foreach (var deletedSetting in this.DocumentSettings.DeletedBookmarkPageSettings)
            {
                // Deleted entries are matched by FileType, and only the first match is removed.
                var deletedBookmarkPageSetting = documentViewerSettings.FirstOrDefault(x => x.FileType.Equals(deletedSetting));

                if (null != deletedBookmarkPageSetting)
                {
                    // Evict runs before the entry is taken out of the list, and a file type with
                    // no match produces no delete message.
                    deletedBookmarkPageSetting.Evict();
                    documentViewerSettings.Remove(deletedBookmarkPageSetting);
                    this.DeleteSettingsNotificationMessages.Add(string.Format(CultureInfo.InvariantCulture, "{0} is deleted", deletedSetting));
                }
            }

            // Reached whenever a setting was given, so this branch on its own reports success.
            result.IsSuccess = true;
        }

        /// <summary>
        /// Uses this.path, which is empty by the time SaveDocumentSetting sends its messages.
        /// </summary>
        private void SendNotificationMessage(string action, string message)
        {
            NotificationHelper.SendNotification(action, this.path, message, "System");
        }

        /// <summary>
        /// The method to check whether command can be executed or not.
        /// </summary>
        /// <returns>Flag to indicate whether the command can be executed.</returns>
        public override bool CanExecute()
        {
            // No precondition is checked; Initialize leaves IsEnabled unchanged.
            return true;
        }

        /// <summary>
        /// Method used for command initialization.
        /// </summary>
        public override void Initialize()
        {
        }
    }
}
