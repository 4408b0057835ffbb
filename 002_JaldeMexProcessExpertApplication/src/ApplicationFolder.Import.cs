/*
 * Imports application folders and instances into this folder from a formatter, for CSV and other
 * formats. Import deserializes the records and gathers importable items, also for the workspace
 * root when the input is CSV, then asks the client to confirm while a viewing lock is held. On
 * confirmation it locks the items, imports them inside a multi-commit scope, resolves conflicts,
 * creates links and completes the import; the license commit, unlock and scope disposal happen in
 * the finally block. The private helpers turn record trees into FolderInfo trees, attach templates
 * through the Templates cache, report records that lack a name or location, count instance
 * records, prune removed records and fill in empty folder actions. Shared state includes IsCsv,
 * Templates, InstanceRecords, FolderRecordsList, folderInstanceRecords, folderRecordsToRemove and
 * folderInstanceRecordsToRemove.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using JaldeMex.ProcessExpert;
using JaldeMex.ProcessExpert.Application.Commands.Feedbacks;
using JaldeMex.ProcessExpert.Application.Licensing;
using JaldeMex.ProcessExpert.Application.Notifications;
using JaldeMex.ProcessExpert.Application.Source.Helpers;
using JaldeMex.ProcessExpert.Application.Transient;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.DataObjects;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.Data.Locking;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Instantiation.Transient;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Templatization.Source;
using Folder = JaldeMex.ProcessExpert.Instantiation.Folder;
using ImportHelper = JaldeMex.ProcessExpert.Application.Source.Helpers.ImportHelper;

namespace JaldeMex.ProcessExpert.Application
{
    /// <summary>
    /// Application Folder
    /// </summary>
    public partial class ApplicationFolder : Folder, IPastable, IMultiExportable, IExportable, IImportable, IExternalizeServiceProvider, IInternalizeServiceProvider, IProvideMultitargetDeleteInputHandler
    {
        /// <summary>
        /// Get Subfolder Infos
        /// </summary>
        /// <param name="applicationSubFoldersRecords">Application folder records</param>
        /// <param name="isCsv">Flag to determine whether the formatter is CSV</param>
        /// <returns>Folder info list.</returns>
        private IList<FolderInfo> GetSubfolder(IEnumerable<ApplicationFolderRecord> applicationSubFoldersRecords, bool isCsv)
        {
            // A null record sequence yields an empty list, not null.
            List<FolderInfo> folderList = new List<FolderInfo>();
            if (applicationSubFoldersRecords != null)
            {
                foreach (ApplicationFolderRecord applicationSubFoldersRecord in applicationSubFoldersRecords)
                {
                    // IsValidAction is worked out by ImportHelper from the raw action, and the raw
                    // Action string is kept beside it unchanged.
                    FolderInfo folderInfo = new FolderInfo()
                    {
                        Description = applicationSubFoldersRecord.Description,
                        Identifier = applicationSubFoldersRecord.Identifier,
                        Location = applicationSubFoldersRecord.Location,
                        IsValidAction = ImportHelper.IsValidAction(applicationSubFoldersRecord.Action),
                        Action = applicationSubFoldersRecord.Action,
                        IsRowItemNotMatching = applicationSubFoldersRecord.IsRowItemNotMatching,
                        RowItemCount = applicationSubFoldersRecord.RowItemCount
                    };

                    // The order matters here: this folder's instances are attached, then
                    // ValidateFolder runs, and only then are the subfolders built.
                    GetInstanceRecord(applicationSubFoldersRecord, isCsv).ForEach(instance => folderInfo.InstanceRecords.Add(instance));
                    ValidateFolder(folderInfo);
                    // Recurses depth-first, so each subfolder's instances and children are built
                    // and validated before it is added here.
                    GetSubfolder(applicationSubFoldersRecord.ApplicationSubfoldersRecords, isCsv).ForEach(folder => folderInfo.SubfolderInfo.Add(folder));
                    // ValidateParentFolder runs only after the whole subtree below this folder has
                    // been built.
                    ValidateParentFolder(folderInfo);
                    folderList.Add(folderInfo);
                }
            }

            return folderList;
        }

        /// <summary>
        /// Get Instance info for intance record
        /// </summary>
        /// <param name="applicationSubFoldersRecord">Application Subfolder Records</param>
        /// <param name="isCsv">Flag to determine whether the formatter is CSV</param>
        /// <returns>Application Instance info</returns>
        private IList<ApplicationInstanceInfo> GetInstanceRecord(ApplicationFolderRecord applicationSubFoldersRecord, bool isCsv)
        {
            List<ApplicationInstanceInfo> instanceList = new List<ApplicationInstanceInfo>();
            // A folder record with null ApplicationInstanceRecords contributes no instances.
            if (applicationSubFoldersRecord.ApplicationInstanceRecords != null)
            {
                foreach (ApplicationInstanceRecord instanceRecord in applicationSubFoldersRecord.ApplicationInstanceRecords)
                {
                    // A new GUID is assigned on every call and overwrites any earlier UniqueId on
                    // the record. The same value is then copied to the info, so the record and its
                    // info carry one shared id.
                    instanceRecord.UniqueId = Guid.NewGuid();
                    ApplicationInstanceInfo applicationInstanceInfo = CreateApplicationInstanceInfo(instanceRecord, isCsv);
                    // The template lookup needs the info object to exist, because it writes the
                    // Template property on it.
                    this.CheckTemplateExists(instanceRecord, applicationInstanceInfo);
                    applicationInstanceInfo.UniqueId = instanceRecord.UniqueId;
                    // The parent-missing flag goes onto both the info and the source record, so
                    // either one can be checked later.
                    applicationInstanceInfo.ParentFolderNotExists = applicationSubFoldersRecord.ParentNotExists;
                    instanceRecord.ParentFolderNotExists = applicationSubFoldersRecord.ParentNotExists;
                    instanceList.Add(applicationInstanceInfo);
                }
            }

            return instanceList;
        }

        /// <summary>
        /// Check Whether Template Exists
        /// </summary>
        /// <param name="instanceRecord">Instance Record</param>
        /// <param name="applicationInstanceInfo">Application Instance Info</param>
        private void CheckTemplateExists(ApplicationInstanceRecord instanceRecord, ApplicationInstanceInfo applicationInstanceInfo)
        {
            // The cache key is the trimmed identifier, a dash and the trimmed version. For
            // example, " Pump " with "1.0" gives "Pump-1.0". With a null RootRecord both parts are
            // null and the key becomes "-".
            string templateKey = instanceRecord.RootRecord?.TemplateIdentifier?.Trim() + "-" + instanceRecord.RootRecord?.TemplateVersion?.Trim();
            // Templates works as a per-import cache; on a hit the cached template, which may be
            // null, is reused without a lookup.
            if (this.Templates != null && this.Templates.ContainsKey(templateKey))
            {
                applicationInstanceInfo.Template = this.Templates[templateKey];
            }
            else
            {
                // If not, look up the matching template using identifier, version
                applicationInstanceInfo.Template = string.IsNullOrEmpty(instanceRecord.RootRecord?.TemplateVersion?.Trim()) ? null : Templatization.Domain.GetTemplateWithState(instanceRecord.RootRecord?.TemplateIdentifier?.Trim(), Version.Parse(instanceRecord.RootRecord?.TemplateVersion?.Trim()));
                if (this.Templates != null)
                {
                    // The result is cached even when it is null, so later records with the same
                    // key skip the lookup. The key was just found absent, so Add cannot hit a
                    // duplicate.
                    this.Templates.Add(templateKey, applicationInstanceInfo?.Template);
                }
            }
        }

        /// <summary>
        /// Imports an Application to a specific folder.
        /// </summary>
        /// <param name="formatter">Formatter class</param>
        /// <param name="importableObjectInfo">ImportableObjectInfo</param>
        /// <returns>The Application</returns>
        public JaldeMex.ProcessExpert.FoundationEssentials.DataContracts.Result Import(IFormatter formatter, ImportableObjectInfo importableObjectInfo)
        {
            // IsCsv is read later by SetMessage, ImportOnConfirmation and CompleteImportAction, so
            // it must be set before any of them run.
            this.IsCsv = formatter is CsvFormatter;
            // The viewing lock is taken before the try block. viewingLocked records whether the
            // finally block still has to release it.
            this.LockForViewing(base.Identifier, "viewing");
            bool viewingLocked = true;
            IContextInfo scopeContextInfo = SvcExecutionContext.Current.Info;
            ImportFeedbackReply importReply = null;
            IMultiCommitContextScope transactionScope = null;
            // The result starts with an empty ImportResult and is replaced once the user confirms
            // or cancels.
            ResultObject<ImportResult> result = new ResultObject<ImportResult>
            {
                Result = new ImportResult()
            };

            // The workspace root takes part only on the CSV path: gathering items, locking and
            // importing.
            var workspaceRoot = AssetWorkspaceRoot.Instance;

            try
            {
                // The scope is created inside the try block so that the finally block disposes it
                // on every exit path.
                transactionScope = SvcExecutionContext.Current.ServiceHub.CreateNewMultiCommitContextScope(base.Database, scopeContextInfo);
                var appImportableObjectInfo = new AppImportableObjectInfo();
                // missingItems is set only by the CSV workspace step and stays 0 otherwise; it is
                // passed on to CompleteImportAction.
                int missingItems = 0;
                // The input is deserialized once, and the same record list is handed to both the
                // workspace root and this folder.
                IList<IExternalizable> appFolderRecordInfo = ImportHelper.Deserialize(formatter);
                if (this.IsCsv)
                {
                    // On CSV input the workspace items go into the same appImportableObjectInfo
                    // before this folder adds its own.
                    workspaceRoot.DeserializeAndGetImportableItems(appFolderRecordInfo, importableObjectInfo, appImportableObjectInfo, out missingItems);
                }

                this.DeserializeAndGetImportableItems(formatter, appFolderRecordInfo, importableObjectInfo, appImportableObjectInfo);

                // Call feedback
                ImportFeedback importFeedback = new ImportFeedback(this) { ImportableObjectInfo = appImportableObjectInfo };
                // From here on the code uses the reply's ImportableObjectInfo, which holds what
                // the user confirmed, rather than appImportableObjectInfo.
                importReply = (ImportFeedbackReply)SvcExecutionContext.Current.ServiceHub.ClientFeedbackProvider.GetFeedback(importFeedback);
                // The viewing lock taken at the start is released as soon as the user answers the
                // feedback, whether they confirm or cancel. If Deserialize or the feedback call
                // throws, the finally block releases it instead.
                SvcExecutionContext.Current.LockProvider.Unlock(this, LockScope.Que, LockMode.Viewing);
                // Clearing the flag stops the finally block from releasing the viewing lock a
                // second time.
                viewingLocked = false;
                // templateLocked gathers the results of the LockItemsForImport calls and of
                // result.Result.TemplateLocked, and is passed to CompleteImportAction.
                bool templateLocked = false;
                List<ConflictWorkSpaceRecordInfo> conflictWorkSpaceRecords;
                ImportResult importResult;
                Dictionary<KeyValuePair<string, string>, List<AssetWorkspaceInstanceRecord>> instanceToWorkSpaceMap;
                List<ConflictInstanceRecordInfo> conflictInstanceRecords;
                Dictionary<ApplicationInstanceRecord, long> listOfLinkedInstances;
                if (importReply.Confirmed)
                {
                    // More than one confirmed instance record counts as a long operation. With one
                    // record or none, the audit provider's long-operation mode is disabled inside
                    // the import transaction.
                    bool longOperation = importReply.ImportableObjectInfo.InstanceRecords != null && importReply.ImportableObjectInfo.InstanceRecords.Count > 1;

                    ImportHelper.SendHeaderRowNotification(transactionScope, this.FullPath, nameof(Folder));
                    if (this.IsCsv)
                    {
                        // Workspace items are locked before this folder's items.
                        templateLocked = workspaceRoot.LockItemsForImport(transactionScope, importReply.ImportableObjectInfo);
                    }

                    // This call sits on the left of the || so it always runs, even when the
                    // workspace lock already returned true.
                    templateLocked = this.LockItemsForImport(transactionScope, importReply.ImportableObjectInfo) || templateLocked;
                    importResult = new ImportResult();
                    // These collections are created outside the transaction lambda so that
                    // conflict resolution and link creation can read what the import put into
                    // them.
                    instanceToWorkSpaceMap = new Dictionary<KeyValuePair<string, string>, List<AssetWorkspaceInstanceRecord>>();
                    listOfLinkedInstances = new Dictionary<ApplicationInstanceRecord, long>();
                    conflictWorkSpaceRecords = new List<ConflictWorkSpaceRecordInfo>();
                    conflictInstanceRecords = null;
                    // Both imports run in one transaction, workspace records first. Both receive
                    // the same instanceToWorkSpaceMap, and the folder import also fills
                    // listOfLinkedInstances.
                    transactionScope.ExecuteTransaction(() =>
                    {
                        if (!longOperation)
                        {
                            SvcExecutionContext.Current.AuditProvider.DisableLongOperation();
                        }

                        if (this.IsCsv)
                        {
                            conflictWorkSpaceRecords = workspaceRoot.ImportSelectedRecords(importReply.ImportableObjectInfo, importResult, instanceToWorkSpaceMap);
                        }

                        conflictInstanceRecords = this.ImportSelectedRecords(transactionScope, importReply.ImportableObjectInfo, importResult, instanceToWorkSpaceMap, listOfLinkedInstances);
                    });

                    // Resolve conflicts
                    if (conflictInstanceRecords.Count > 0 || conflictWorkSpaceRecords.Count > 0)
                    {
                        List<ApplicationInstance> data = ImportHelper.ResolveConflicts(transactionScope, conflictWorkSpaceRecords, conflictInstanceRecords, listOfLinkedInstances, importResult, instanceToWorkSpaceMap);
                        importResult.ModifiedItems.AddRange(data.Select(item => item.Key));
                    }
                    else
                    {
                        // With no conflicts, a separate transaction only disables the audit
                        // provider's long-operation mode.
                        transactionScope.ExecuteTransaction(() =>
                        {
                            SvcExecutionContext.Current.AuditProvider.DisableLongOperation();
                        });
                    }

                    // Create lins after resolving conflicts
                    IEnumerable<ApplicationInstance> data1 = this.CreateLinksAfterImport(transactionScope, listOfLinkedInstances, importResult.LinksSummaryInfo, true).Distinct();
                    importResult.ModifiedItems.AddRange(data1.Select(item => item.Key));
                    // The result is replaced by a successful result that wraps the importResult
                    // built above.
                    result = new ResultObject<ImportResult>
                    {
                        IsSuccess = true,
                        Result = importResult
                    };

                    if (this.IsCsv)
                    {
                        // For CSV only, failures for the removed records are reported first, and
                        // then instances that already exist are added to the workspaces that were
                        // imported.
                        this.ImportOnConfirmation(transactionScope, result);
                        ImportHelper.AddExistingInstancesToImportedWorkspaces(transactionScope, instanceToWorkSpaceMap, importResult);
                    }
                }
                else
                {
                    // A cancelled result is built without setting Result.
                    result = new ResultObject<ImportResult>
                    {
                        ExecutionStatus = ExecutionStatus.Cancelled
                    };
                }

                // A TemplateLocked flag on the import result also counts, even if neither lock
                // call returned true.
                if (!templateLocked && result.Result != null && result.Result.TemplateLocked)
                {
                    templateLocked = true;
                }

                // This runs for both confirmed and cancelled imports, using the missing-item count
                // and the template-lock flag.
                this.CompleteImportAction(transactionScope, result, missingItems, templateLocked, this.IsCsv);
            }
            catch (AbortException)
            {
            }
            finally
            {
                // The created-instance count is committed to the license size manager unless
                // Result is null or its Message equals this exact missing-data text.
                if (result?.Result != null && result.Result.Message != "Import not successful: Instance data is missing.")
                {
                    ApplicationSizeLicenseTransactionManager.Commit(result.Result.InstancesSummaryInfo.Created);
                }

                // The lock is still held only if control never got past the feedback call, for
                // example when deserialization threw or an AbortException was caught.
                if (viewingLocked)
                {
                    SvcExecutionContext.Current.LockProvider.Unlock(this, LockScope.Que, LockMode.Viewing);
                }

                // The scope is created in the try block and disposed here whether the import
                // was confirmed, cancelled or aborted.
                transactionScope?.Dispose();
            }

            return result;
        }

        /// <summary>
        /// Notifies the records that were removed before import.
        /// </summary>
        /// <param name="scope">Scope</param>
        /// <param name="result">Result</param>
        public void ImportOnConfirmation(IMultiCommitContextScope scope, ResultObject<ImportResult> result)
        {
            // Only instance records not yet marked Notified are counted as failed here.
            foreach (ApplicationInstanceRecord record in this.folderInstanceRecordsToRemove)
            {
                if (!record.Notified)
                {
                    // Failed goes up before the checks below. A record that has both an identifier
                    // and a location is still counted as failed but gets no notification.
                    result.Result.InstancesSummaryInfo.Failed++;
                    IdentifierInfo info = new IdentifierInfo
                    {
                        TargetFolderKey = -1,
                        ImportResult = null,
                        Action = record.InstanceAction,
                        Identifier = record.InstanceName,
                        Instance = true,
                        Template = record.RootRecord.TemplateIdentifier,
                        Version = record.RootRecord.TemplateVersion,
                        RowCount = record.RowItemCount
                    };

                    // An empty identifier is checked before an empty location, and each
                    // notification runs in its own transaction.
                    if (string.IsNullOrEmpty(record.Identifier))
                    {
                        scope.ExecuteTransaction(() =>
                        {
                            NotifyIdentifierNotProvided(info, this.IsCsv);
                        });
                    }
                    else if (string.IsNullOrEmpty(record.Location))
                    {
                        scope.ExecuteTransaction(() =>
                        {
                            this.NotifyLocationNotProvided(info);
                        });
                    }
                }
            }

            // Every removed folder record counts as failed; no Notified check applies to folder
            // records.
            foreach (ApplicationFolderRecord record in this.folderRecordsToRemove)
            {
                result.Result.FoldersSummaryInfo.Failed++;
                scope.ExecuteTransaction(() =>
                {
                    IdentifierInfo info = new IdentifierInfo
                    {
                        TargetFolderKey = -1,
                        ImportResult = null,
                        Action = string.Empty,
                        Identifier = record.Identifier,
                        Instance = false,
                        Template = string.Empty,
                        Version = string.Empty,
                        RowCount = record.RowItemCount
                    };

                    // A column-count mismatch takes precedence. Otherwise an empty identifier and
                    // an empty location both lead to NotifyLocationNotProvided.
                    if (record.IsRowItemNotMatching)
                    {
                        this.NotifyCommaMismatch(info);
                    }
                    else if (string.IsNullOrEmpty(record.Identifier))
                    {
                        this.NotifyLocationNotProvided(info);
                    }
                    else if (string.IsNullOrEmpty(record.Location))
                    {
                        this.NotifyLocationNotProvided(info);
                    }
                });
            }
        }

        /// <summary>
        /// Import From CSV Formatter
        /// </summary>
        /// <param name="missingItemErrorString">Missing Item</param>
        /// <param name="InstanceRecordsCount">Instance Count</param>
        /// <returns>Application Instance Records List</returns>
        private List<ApplicationInstanceRecord> ImportFromCsvFormatter(ref string missingItemErrorString, out int InstanceRecordsCount)
        {
            // Forcing IsCsv makes SetMessage include the data row number in each message.
            this.IsCsv = true;
            // Selects this folder's instance records whose column count matched but whose name or
            // location is empty. Rows flagged as not matching are left out.
            List<ApplicationInstanceRecord> RecordsInFolder = this.InstanceRecords.Where(p => !p.IsRowItemNotMatching && (string.IsNullOrEmpty(p.InstanceName) || string.IsNullOrEmpty(p.Location))).ToList();
            // The same filter is applied to the subfolder instance records, and this list is what
            // the method returns.
            List<ApplicationInstanceRecord> RecordsInSubFolder = this.folderInstanceRecords.Where(p => !p.IsRowItemNotMatching && (string.IsNullOrEmpty(p.InstanceName) || string.IsNullOrEmpty(p.Location))).ToList();
            // Folder records with an empty location replace any earlier contents of
            // folderRecordsToRemove.
            this.folderRecordsToRemove = this.FolderRecordsList.Where(p => string.IsNullOrEmpty(p.Location)).ToList();

            foreach (var record in RecordsInFolder)
            {
                string message = string.Empty;
                string templateWarningMsg = "(" + record.RootRecord.TemplateIdentifier + "-" + record.RootRecord.TemplateVersion + ")";
                // The name is checked first, so a record missing both name and location reports
                // only the missing instance name.
                if (string.IsNullOrEmpty(record.InstanceName))
                {
                    message = this.SetMessage(templateWarningMsg, record, "instance name");
                }
                else if (string.IsNullOrEmpty(record.Location))
                {
                    // This branch runs only when InstanceName is non-empty, so the name is always
                    // prefixed. For example, "Tank1" with "(Pump-1.0)" gives "Tank1 (Pump-1.0)".
                    templateWarningMsg = string.IsNullOrEmpty(record.InstanceName) ? templateWarningMsg : record.InstanceName + " " + templateWarningMsg;
                    message = this.SetMessage(templateWarningMsg, record, "location");
                }

                // Each selected record is missing a name or a location, so each one appends a
                // non-empty message and a newline.
                missingItemErrorString = missingItemErrorString + message + Environment.NewLine;
            }

            // The count is taken before the clear below, so it includes the subfolder instance
            // records.
            InstanceRecordsCount = this.InstanceRecords.Count() + this.folderInstanceRecords.Count();

            // Clearing does not affect the returned list, because ToList already copied its items.
            this.folderInstanceRecords.Clear();

            return RecordsInSubFolder;
        }

        /// <summary>
        /// Set Message
        /// </summary>
        /// <param name="identifier">Identifier text of the record</param>
        /// <param name="record">Instance Record</param>
        /// <param name="notificationResource">Notification Resource</param>
        /// <returns>message</returns>
        private string SetMessage(string identifier, ApplicationInstanceRecord record, string notificationResource)
        {
            string message;
            if (this.IsCsv)
            {
                // For example, "(Pump-1.0)", "location" and row 4 give "Unable to import
                // (Pump-1.0) because of missing location in data row 4."
                message = string.Format(CultureInfo.InvariantCulture, "Unable to import {0} because of missing {1} in data row {2}.", identifier, notificationResource, record.RowItemCount);
            }
            else
            {
                message = string.Format(CultureInfo.InvariantCulture, "Unable to import {0} because of missing {1}.", identifier, notificationResource);
            }

            return message;
        }

        /// <summary>
        /// Get the count of consolidated folder records.
        /// </summary>
        /// <param name="folderRecords">The folder Records</param>
        /// <param name="count">The count</param>
        /// <returns>The records count</returns>
        private int GetfolderInstanceRecordCount(IList<ApplicationFolderRecord> folderRecords, int count)
        {
            // The running total is passed through the recursion. A folder with 2 instances and a
            // child holding 3, starting from 0, returns 5. Every ApplicationInstanceRecords list
            // must be non-null.
            foreach (var applicationSubFolderRecord in folderRecords)
            {
                count = count + applicationSubFolderRecord.ApplicationInstanceRecords.Count;
                if (applicationSubFolderRecord.ApplicationSubfoldersRecords != null)
                {
                    count = this.GetfolderInstanceRecordCount(applicationSubFolderRecord.ApplicationSubfoldersRecords, count);
                }
            }

            return count;
        }

        /// <summary>
        /// RemoveInvalidSubFolderRecords
        /// </summary>
        /// <param name="folderRecord">The folder record</param>
        /// <param name="folderRecordsToRemove">The folder records to remove</param>
        private void RemoveInvalidSubFolderRecords(ApplicationFolderRecord folderRecord, List<ApplicationFolderRecord> folderRecordsToRemove)
        {
            // Except removes the listed records and also any duplicate entries. The recursion then
            // visits only the children that remain, so subtrees of removed folders are not walked.
            // ApplicationSubfoldersRecords must be non-null at every level.
            folderRecord.ApplicationSubfoldersRecords = folderRecord.ApplicationSubfoldersRecords.Except(folderRecordsToRemove).ToList();
            foreach (ApplicationFolderRecord childFolderRecord in folderRecord.ApplicationSubfoldersRecords)
            {
                this.RemoveInvalidSubFolderRecords(childFolderRecord, folderRecordsToRemove);
            }
        }

        /// <summary>
        /// RemoveInvalidInstaceRecords
        /// </summary>
        /// <param name="folderRecord">The folder record</param>
        /// <param name="folderInstanceRecordsToRemove">The folder instance records to remove</param>
        private void RemoveInvalidInstaceRecords(ApplicationFolderRecord folderRecord, List<ApplicationInstanceRecord> folderInstanceRecordsToRemove)
        {
            // Instance records are pruned with Except in the same way at every level. The
            // recursion walks all subfolder records, so each list must be non-null.
            folderRecord.ApplicationInstanceRecords = folderRecord.ApplicationInstanceRecords.Except(folderInstanceRecordsToRemove).ToList();
            foreach (ApplicationFolderRecord childFolderRecord in folderRecord.ApplicationSubfoldersRecords)
            {
                this.RemoveInvalidInstaceRecords(childFolderRecord, folderInstanceRecordsToRemove);
            }
        }

        /// <summary>
        /// UpdateEmptyActionRecords
        /// </summary>
        /// <param name="folderRecords">The folder records</param>
        private void UpdateEmptyActionRecords(IList<ApplicationFolderRecord> folderRecords)
        {
            foreach (ApplicationFolderRecord applicationFolderRecord in folderRecords)
            {
                // A folder record with an empty action is looked up by identifier and must match
                // FullPath exactly. For example, location "Root\Plant" with identifier "Line1"
                // matches "Root\Plant\Line1" and becomes "Update"; with no match it becomes
                // "Create". Non-empty actions are left unchanged.
                if (string.IsNullOrEmpty(applicationFolderRecord.Action))
                {
                    ApplicationFolder folderData = SvcExecutionContext.Current.DataProvider.Where<ApplicationFolder>("Identifier = ?", applicationFolderRecord.Identifier).FirstOrDefault(p => p.FullPath == applicationFolderRecord.Location + "\\" + applicationFolderRecord.Identifier);
                    applicationFolderRecord.Action = folderData != null ? "Update" : "Create";
                }

                // Any requires a non-null subfolder list; children get their actions filled in
                // recursively.
                if (applicationFolderRecord.ApplicationSubfoldersRecords.Any())
                {
                    this.UpdateEmptyActionRecords(applicationFolderRecord.ApplicationSubfoldersRecords);
                }
            }
        }
    }
}
