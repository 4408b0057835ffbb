/*
 * Pastes copied application folders and instances into this folder, and builds the preview of
 * folder and instance records read for import. ParseCopyPasteData opens each copied item through
 * the data provider and records the missing ones in a failure summary. It then drops any folder or
 * instance whose ancestor folder is also selected. PasteItems runs the pre-paste handler, the lock
 * step and the license-checked paste in one multi-commit scope, and commits the license instance
 * count whatever the outcome. On the import side, folder records are turned into FolderInfo rows
 * before instance records become ApplicationInstanceInfo rows, each flagged when its parent
 * location is absent from the file or the system.
 */
using JaldeMex.ProcessExpert.Application.Exceptions;
using JaldeMex.ProcessExpert.Application.Licensing;
using JaldeMex.ProcessExpert.Application.Source.Helpers;
using JaldeMex.ProcessExpert.Application.Transient;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.DataObjects;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Instantiation.Transient;
using JaldeMex.ProcessExpert.Solver;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Templatization.Transient;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ApplicationFolderRecord = JaldeMex.ProcessExpert.Application.Transient.ApplicationFolderRecord;
using ApplicationInstanceRecord = JaldeMex.ProcessExpert.Application.Transient.ApplicationInstanceRecord;
using Folder = JaldeMex.ProcessExpert.Instantiation.Folder;
using ImportHelper = JaldeMex.ProcessExpert.Application.Source.Helpers.ImportHelper;

namespace JaldeMex.ProcessExpert.Application
{
  /// <summary>
  /// This Entity represents an In-Service Application Folder in the system for encapsulating EntityUnit and/or other Folders
  /// [AggregateRoot]
  /// </summary>
  public partial class ApplicationFolder : Folder, IPastable, IMultiExportable, IExportable, IImportable, IExternalizeServiceProvider, IInternalizeServiceProvider, IProvideMultitargetDeleteInputHandler
  {
    /// <summary>
    /// Parses the copy-paste data into folders and instances which are ready to be copied.
    /// </summary>
    /// <param name="copyPasteDataItems">The copy paste data items received.</param>
    /// <param name="foldersToBeCopied">The folders to be copied.</param>
    /// <param name="instancesToBeCopied">The instances to be copied.</param>
    /// <returns>
    /// Contains the summary of all copy paste failure items.
    /// </returns>
    protected static FailedPasteItemsInfo ParseCopyPasteData(ICollection<CopyPasteDataItem> copyPasteDataItems, out List<ApplicationFolder> foldersToBeCopied, out List<ApplicationInstance> instancesToBeCopied)
    {
      // Holds only the items that exist in the data provider and open to a non-null entity;
      // everything else either goes to the failure summary or is dropped.
      var entitiesSelectedInUI = new List<IEntity>();
      var pasteSummary = new FailedPasteItemsInfo();
      foreach (var copyPasteDataItem in copyPasteDataItems)
      {
        // The type comes from the item's type string through Type.GetType, and existence is
        // checked before Open so a missing key is reported rather than opened.
        if (SvcExecutionContext.Current.DataProvider.Exists(Type.GetType(copyPasteDataItem.Type), copyPasteDataItem.Key))
        {
          var entity = SvcExecutionContext.Current.DataProvider.Open(Type.GetType(copyPasteDataItem.Type), copyPasteDataItem.Key);
          // An entity that exists but opens as null is skipped without being reported as a
          // failure.
          if (entity != null)
          {
            entitiesSelectedInUI.Add(entity);
          }
        }
        else
        {
          // Failures are de-duplicated by key alone, so two missing items with the same key but
          // different types produce one entry.
          if (pasteSummary.FailedPasteItems.All(item => item.Key != copyPasteDataItem.Key))
          {
            pasteSummary.FailedPasteItems.Add(copyPasteDataItem);
          }
        }
      }

      // Entities of any other type are filtered out here and do not appear in the failure summary.
      foldersToBeCopied = entitiesSelectedInUI.OfType<ApplicationFolder>().ToList();
      instancesToBeCopied = entitiesSelectedInUI.OfType<ApplicationInstance>().ToList();

      // Folders are pruned first so that the instance check below only tests against top-level
      // selections; for a selection A, A\B, C the result is A and C.
      RemoveChildFolderIfParentExist(foldersToBeCopied);

      // With no folders selected no instance can be covered by a parent, so the instance pruning
      // is skipped.
      if (foldersToBeCopied.Count > 0 && instancesToBeCopied.Count > 0)
      {
        RemoveChildInstanceIfParentExist(instancesToBeCopied, foldersToBeCopied);
      }
      // The returned summary lists only items that were missing from the data provider.
      return pasteSummary;
    }


    /// <summary>
    /// Pastes the items.
    /// </summary>
    /// <param name="foldersToBeCopied">The folders to be copied.</param>
    /// <param name="instancesToBeCopied">The instances to be copied.</param>
    /// <param name="prePasteEventHandler">The pre paste event handler.</param>
    /// <param name="itemsPasted">if set to <c>true</c> [items pasted].</param>
    /// <param name="pasteSummary">Contains the summary of all copy paste failure items.</param>
    private void PasteItems(IList<ApplicationFolder> foldersToBeCopied, IList<ApplicationInstance> instancesToBeCopied,
      Action prePasteEventHandler, bool itemsPasted, FailedPasteItemsInfo pasteSummary)
    {
      // Passed by ref to PasteItemsAfterLicenseCheck and committed in finally, so the license
      // manager receives whatever count was reached even when the paste aborts.
      int instanceCount = 0;
      IMultiCommitContextScope scope = null;
      List<ApplicationFolder> foldersNotLockedForCopy = new List<ApplicationFolder>();
      List<ApplicationInstance> instancesNotLockedForCopy = new List<ApplicationInstance>();
      try
      {
        // One scope is shared by every step below: the pre-paste handler runs first, then both
        // lock calls in a single transaction, then the paste.
        scope = SvcExecutionContext.Current.ServiceHub.CreateNewMultiCommitContextScope(Database, SvcExecutionContext.Current.Info);
        scope.ExecuteTransaction(prePasteEventHandler);

        scope.ExecuteTransaction(() =>
        {
          // itemsPasted is threaded through both lock calls; if it ends false the summary is
          // marked as completed with warnings.
          itemsPasted = LockFoldersToBeCopied(foldersToBeCopied, foldersNotLockedForCopy, itemsPasted);
          itemsPasted = LockInstancesToBeCopied(instancesToBeCopied, instancesNotLockedForCopy, itemsPasted);
        });

        // Only the lists filled by the lock calls are handed on, not the original selections.
        PasteItemsAfterLicenseCheck(scope, foldersNotLockedForCopy, instancesNotLockedForCopy, ref instanceCount);
        if (!itemsPasted)
        {
          pasteSummary.Message = "Paste completed with warnings. Please see the notification panel for details.";
          pasteSummary.CompletedWithWarnings = true;
        }
        // The completion audit runs inside the same scope, after the warning flags are set on the
        // summary.
        scope.ExecuteTransaction(() => NotifyCompletionStatus(itemsPasted, true));
      }
      catch (AbortException)
      {
      }
      finally
      {
        // Runs on success, on AbortException, and before any other exception propagates, so the
        // count is always committed and the scope always disposed.
        ApplicationSizeLicenseTransactionManager.Commit(instanceCount);
        if (scope != null)
        {
          scope.Dispose();
        }
      }
    }

    /// <summary>
    /// Notifies the completion status.
    /// </summary>
    /// <param name="completed">if set to <c>true</c> [completed].</param>
    /// <param name="queueNotification">if set to <c>true</c> [queue notification].</param>
    protected static void NotifyCompletionStatus(bool completed, bool queueNotification)
    {
      // Long-operation mode is switched off before the final status is written.
      SvcExecutionContext.Current.AuditProvider.DisableLongOperation();
      if (completed)
      {
        SvcExecutionContext.Current.AuditProvider.Success("Completed");
      }
      else
      {
        // queueNotification is only applied on the warning branch; a successful completion leaves
        // QueueNotifications untouched.
        SvcExecutionContext.Current.AuditProvider.QueueNotifications = queueNotification;
        SvcExecutionContext.Current.AuditProvider.Warning("Completed with warnings");
      }
    }

    /// <summary>
    /// Removes the child instance if parent exist.
    /// </summary>
    /// <param name="instances">The instances.</param>
    /// <param name="selectedFolders">The selected folders.</param>
    protected static void RemoveChildInstanceIfParentExist(List<ApplicationInstance> instances,
      List<ApplicationFolder> selectedFolders)
    {
      // Iterates from the end so removing the current instance does not shift the indices still to
      // be visited.
      for (int instanceCounter = instances.Count - 1; instanceCounter >= 0; instanceCounter--)
      {
        ApplicationInstance selectedInstance = instances[instanceCounter];
        // Walks every ancestor, not just the direct parent, comparing each with the selected
        // folders using ==.
        Folder parentFolder = selectedInstance.Parent;
        while (parentFolder != null)
        {
          if (selectedFolders.Any(folder => folder == parentFolder))
          {
            instances.Remove(selectedInstance);
            break;
          }
          else
          {
            parentFolder = parentFolder.Parent;
          }
        }
      }
    }

    /// <summary>
    /// Removes the child folder if parent exist.
    /// </summary>
    /// <param name="copyPasteItems">The copy paste items.</param>
    protected static void RemoveChildFolderIfParentExist(List<ApplicationFolder> copyPasteItems)
    {
      // Same backward walk as for instances; a folder is removed only when some ancestor is still
      // in the list. For A, A\B, A\B\C, C and then B are removed, and A stays.
      for (int folderCounter = copyPasteItems.Count - 1; folderCounter >= 0; folderCounter--)
      {
        ApplicationFolder selectedFolder = copyPasteItems[folderCounter];
        Folder parentFolder = selectedFolder.Parent;
        while (parentFolder != null)
        {
          // Ancestors are never removed by their own descendants, so a deep descendant still finds
          // the top selected ancestor even after a middle folder has been removed.
          if (copyPasteItems.Any(folder => folder == parentFolder))
          {
            copyPasteItems.Remove(selectedFolder);
            break;
          }
          else
          {
            parentFolder = parentFolder.Parent;
          }
        }
      }
    }
    /// <summary>
    /// Checks if there are enough licenses in copy paste.
    /// </summary>
    /// <param name="folders">Folders to be checked.</param>
    /// <param name="instances">Instances to be checked.</param>
    /// <param name="repeatNumber">The repeat number of license check.</param>
    /// <param name="folder">The folder.</param>
    /// <exception cref="ApplicationSizeInstanceLimitReachedException">License limit reached or license not available</exception>
    protected static void CheckForLicenseInPaste(List<ApplicationFolder> folders, ICollection<ApplicationInstance> instances, int repeatNumber, BaseEntity folder)
    {
      // The shared lockObject keeps counting and reserving atomic when several pastes check
      // licenses at once.
      lock (lockObject)
      {
        // The reservation is the total instance count times repeatNumber; folders holding 3 and 2
        // instances plus 1 loose instance, repeated 4 times, reserve 24.
        var totalInstances = CountInstancesForPaste(folders, instances);
        if (!ApplicationSizeLicenseTransactionManager.Reserve(totalInstances * repeatNumber))
        {
          // On failure the header notification is sent (its flag is true when repeatNumber is 1 or
          // less), then a notification on this folder's path and a failed audit, before the
          // exception is thrown.
          string description = SendHeaderNotification(folders, repeatNumber <= 1, folder);
          string message = string.Format(CultureInfo.InvariantCulture, "{0} is not successful - Aborting operation, license limit has reached or license not available.", "Paste");
          NotificationHelper.SendNotification("Create", folder.FullPath, message, description, false);
          SvcExecutionContext.Current.AuditProvider.Failed("Not successful");
          throw new ApplicationSizeInstanceLimitReachedException("Aborting operation, license limit has reached or license not available.\nPlease refer About Dialog for more details.");
        }
      }
    }

    /// <summary>
    /// Each folder contributes all instances in its hierarchy, so a folder listed together with its
    /// ancestor would be counted twice; the pruning in ParseCopyPasteData prevents that.
    /// </summary>
    private static int CountInstancesForPaste(IEnumerable<ApplicationFolder> folders, ICollection<ApplicationInstance> instances)
    {
      return folders.Sum(applicationFolder => applicationFolder.GetHierarchicalInstances.Count) + instances.Count();
    }

    /// <summary>
    /// instancesMapping maps an original instance key to the key of its copy; a link is recreated
    /// only when both of its ends were copied, and each link runs in its own transaction.
    /// </summary>
    private static void RestoreLinksForPaste(IMultiCommitContextScope scope, IEnumerable<long> existingLinks, IDictionary<long, long> instancesMapping)
    {
      foreach (long link in existingLinks)
      {
        // The loop value is copied into a local that the transaction lambda captures.
        long currentLink = link;

        scope.ExecuteTransaction(() =>
        {
          InterfaceLink toRestoreLink = SvcExecutionContext.Current.DataProvider.Open<InterfaceLink>(currentLink);
          Instance destinationToRestore = toRestoreLink.SourceInstance;
          Instance sourceToRestore = toRestoreLink.DestinationInstance;
          long destinationCopiedKey;
          long sourceCopiedKey;

          // Despite the variable names, the copy of the link's source instance gets the source
          // interface path and is passed first, so the new link keeps the original direction.
          if (instancesMapping.TryGetValue(destinationToRestore.Key, out destinationCopiedKey) && instancesMapping.TryGetValue(sourceToRestore.Key, out sourceCopiedKey))
          {
            ApplicationInstance destinationToCreateLink = SvcExecutionContext.Current.DataProvider.Open<ApplicationInstance>(destinationCopiedKey);
            InstanceInterface destinationInterface = destinationToCreateLink.GetExposedInterface(toRestoreLink.SourceInterfaceFullPath);

            ApplicationInstance sourceToCreateLink = SvcExecutionContext.Current.DataProvider.Open<ApplicationInstance>(sourceCopiedKey);
            InstanceInterface sourceInterface = sourceToCreateLink.GetExposedInterface(toRestoreLink.DestinationInterfaceFullPath);

            Instantiation.Domain.CreateInterfaceLink(destinationToCreateLink, destinationInterface, sourceToCreateLink, sourceInterface);
            // Both copies are unloaded once the link is created.
            destinationToCreateLink.Unload();
            sourceToCreateLink.Unload();

          }
        });
      }
    }

    /// <summary>
    /// SelectMany is evaluated lazily, so the Contains check sees keys added earlier in this same
    /// loop; a link reached from both of its instances is recorded once.
    /// </summary>
    private static void ExtractExistingLinks(IEnumerable<Instance> instances, ICollection<long> existingLinks)
    {
      foreach (var link in instances.SelectMany(instance => instance.InterfaceLinks.Where(link => !existingLinks.Contains(link.Key))))
      {
        existingLinks.Add(link.Key);
      }
    }

    #region IPastable Implementations

    /// <summary>
    /// This method of IPastable can be called over an Application Folder reference to check if the Application Folder can paste of particular system.
    /// </summary>
    /// <param name="copyPasteDataItems">Items that are to be checked for pasting.</param>
    /// <returns>Returns the result.</returns>
    public Tuple<bool, string> CanPaste(IList<CopyPasteDataItem> copyPasteDataItems)
    {
      // Starts as allowed with an empty message; the first failing item decides the message and
      // stops the loop.
      Tuple<bool, string> result = new Tuple<bool, string>(true, string.Empty);

      foreach (CopyPasteDataItem item in copyPasteDataItems)
      {
        bool breakLoop = false;
        // Types are resolved through Registry.GetType here, whereas the rest of the paste path
        // uses Type.GetType.
        if (Registry.GetType(item.Type) != typeof(ApplicationInstance) && Registry.GetType(item.Type) != typeof(ApplicationFolder))
        {
          result = new Tuple<bool, string>(false, "Not all copied items are of type Application Domain Entities.");
          breakLoop = true;
        }
        else if ((item.Key == Key) && ApplicationRoot.System == copyPasteDataItems[0].System)
        {
          result = new Tuple<bool, string>(false, "Source and Target can not be same.");
          breakLoop = true;
        }

        if (breakLoop)
        {
          break;
        }
      }

      // The hierarchy check only runs when the type and self checks passed.
      if (result.Item1)
      {
        result = PasteItemsTuple(copyPasteDataItems, result);
      }

      return result;
    }

    private Tuple<bool, string> PasteItemsTuple(IList<CopyPasteDataItem> copyPasteDataItems, Tuple<bool, string> result)
    {
      // The hierarchy check applies only when the copied items come from this folder's database;
      // an empty list leaves the result unchanged.
      if (copyPasteDataItems.Count > 0 && copyPasteDataItems[0].System == Database)
      {
        foreach (CopyPasteDataItem item in copyPasteDataItems.Where(copyItem => Type.GetType(copyItem.Type) != typeof(ApplicationInstance)))
        {
          if (SvcExecutionContext.Current.DataProvider.Exists(Type.GetType(item.Type), item.Key))
          {
            // Only non-instance items are examined, and an item that no longer exists is skipped.
            ApplicationFolder folder = SvcExecutionContext.Current.DataProvider.Open(Type.GetType(item.Type), item.Key) as ApplicationFolder;
            if (IsChildOf(folder))
            {
              result = new Tuple<bool, string>(false, "Parent cannot be pasted under the child of its hierarchy.");
              break;
            }
          }
        }
      }

      return result;
    }
    #endregion

    #region IImportable Implementations

    /// <summary>
    /// Check if able to perform import as separate operation. Import is allowed from any folder.
    /// </summary>
    /// <param name="reason">Why operation not allowed</param>
    /// <returns>Returns true or false.</returns>
    public bool CanImport(out string reason)
    {
      //Import is now allowed from any folder.
      reason = string.Empty;
      // Always allows import and always returns an empty reason.
      return true;
    }

    /// <summary>
    /// Retrieves the records from the selected file to display on the UI
    /// </summary>
    /// <param name="objInfo">Domain layer object to store the composite display data.</param>
    /// <param name="isCsv"><see cref="bool"/>Specifies if it is CSV is true else false</param>
    private void GetItemsToBeImported(AppImportableObjectInfo objInfo, bool isCsv)
    {
      // A record's parent counts as present in the file when some folder record's Location plus a
      // backslash plus its Identifier equals the record's Location, or when the Location is
      // "Root". For example, "Root\Plant\Area" needs a record with Location "Root\Plant" and
      // Identifier "Area".
      foreach (var applicationFolderRecord in FolderRecords)
      {
        var folderRecord = CreateFolderRecord(applicationFolderRecord, isCsv);
        if (!FolderRecordsList.Any(p => p.Location + "\\" + p.Identifier == applicationFolderRecord.Location)
          && applicationFolderRecord.Location != "Root")
        {
          folderRecord.ParentFolderNotExists = true;
          applicationFolderRecord.ParentNotExists = true;

          if (!string.IsNullOrEmpty(applicationFolderRecord.Location))
          {
            // The parent name is the text after the last backslash, so "Root\Plant\Area" gives
            // "Area". With no backslash, LastIndexOf returns -1 and the whole string is used.
            string parentFolderName = applicationFolderRecord.Location.Substring(applicationFolderRecord.Location.LastIndexOf('\\') + 1, applicationFolderRecord.Location.Length - applicationFolderRecord.Location.LastIndexOf('\\') - 1);
            // Folders matching that identifier are loaded and compared by full path, because the
            // same identifier can exist under several parents.
            if (!SvcExecutionContext.Current.DataProvider.Where<ApplicationFolder>("Identifier = ?", new object[] { parentFolderName }).Any(p => p.FullPath == applicationFolderRecord.Location))
            {
              folderRecord.ParentFolderNotExistsInSystem = true;
              applicationFolderRecord.ParentFolderNotExistsInSystem = true;
            }
          }
        }
        objInfo.FolderRecords.Add(folderRecord);
        // Recomputes validity from the subfolders after the row has been added.
        ValidateParentFolder(folderRecord);
      }
      // Instance records are processed only after all folder records, and Templates is cleared
      // afterward, so its contents last for just this pass.
      IterateInstanceRecordsForImport(isCsv, objInfo);
      Templates.Clear();
    }

    private void IterateInstanceRecordsForImport(bool isCsv, AppImportableObjectInfo objInfo)
    {
      foreach (var applicationInstanceRecord in InstanceRecords)
      {
        // A fresh Guid is assigned on every call and copied to the display row below, linking the
        // row back to its record.
        applicationInstanceRecord.UniqueId = Guid.NewGuid();
        var instanceRecord = CreateApplicationInstanceInfo(applicationInstanceRecord, isCsv);

        CheckTemplateExists(applicationInstanceRecord, instanceRecord);

        instanceRecord.UniqueId = applicationInstanceRecord.UniqueId;
        // Uses the same parent-location rule as folder records.
        if (!FolderRecordsList.Any(p => p.Location + "\\" + p.Identifier == applicationInstanceRecord.Location)
          && applicationInstanceRecord.Location != "Root")
        {
          instanceRecord.ParentFolderNotExists = true;
          applicationInstanceRecord.ParentFolderNotExists = true;

          if (!string.IsNullOrEmpty(applicationInstanceRecord.Location))
          {
            string parentFolderName = applicationInstanceRecord.Location.Substring(applicationInstanceRecord.Location.LastIndexOf('\\') + 1, applicationInstanceRecord.Location.Length - applicationInstanceRecord.Location.LastIndexOf('\\') - 1);
            if (!SvcExecutionContext.Current.DataProvider.Where<ApplicationFolder>("Identifier = ?", new object[] { parentFolderName }).Any(p => p.FullPath == applicationInstanceRecord.Location))
            {
              instanceRecord.ParentFolderNotExistsInSystem = true;
              applicationInstanceRecord.ParentFolderNotExistsInSystem = true;
            }
          }
        }

        objInfo.InstanceRecords.Add(instanceRecord);
      }
    }

    /// <summary>
    /// For non-CSV input, the state is looked up by the trimmed template identifier and the parsed
    /// version; the version is null if parsing fails. The result is null when no template is found.
    /// CSV input uses the state stored on the record.
    /// </summary>
    private static ApplicationInstanceInfo CreateApplicationInstanceInfo(ApplicationInstanceRecord applicationInstanceRecord, bool isCsv)
    {
      string templateState = string.Empty;
      if (!isCsv)
      {
        Version templateVersion;
        Version.TryParse(applicationInstanceRecord.RootRecord.TemplateVersion, out templateVersion);
        templateState = Templatization.Domain.GetTemplateWithState(applicationInstanceRecord.RootRecord.TemplateIdentifier.Trim(), templateVersion)?.State.ToString();
      }
      else
      {
        templateState = applicationInstanceRecord.TemplateState;
      }
      return new ApplicationInstanceInfo()
      {
        Action = applicationInstanceRecord.InstanceAction,
        Identifier = InstanceRecord.GetName(applicationInstanceRecord.RootRecord),
        TemplateIdentifier = applicationInstanceRecord.RootRecord.TemplateIdentifier,
        TemplateVersion = applicationInstanceRecord.RootRecord.TemplateVersion,
        Location = applicationInstanceRecord.Location,
        IsValidAction = ImportHelper.IsValidAction(applicationInstanceRecord.InstanceAction),
        Description = GetInstanceDescription(applicationInstanceRecord),
        IsSelected = true,
        IsRowItemNotMatching = applicationInstanceRecord.IsRowItemNotMatching,
        RowItemCount = applicationInstanceRecord.RowItemCount,
        TemplateState=templateState
      };
    }

    /// <summary>
    /// Returns the $Description parameter of the $System category, or an empty string when there
    /// are no parameters or no such parameter. First throws if parameters exist without a $System
    /// category.
    /// </summary>
    private static string GetInstanceDescription(ApplicationInstanceRecord applicationInstanceRecord)
    {
      string description = string.Empty;
      if (applicationInstanceRecord.RootRecord.Parameters != null)
      {
        var parameterRecord = applicationInstanceRecord.RootRecord.Parameters.Categories.First(category => category.Category.Equals("$System"))
          .ParameterRecords.FirstOrDefault(parameterRecord1 => parameterRecord1.Identifier.Equals("$Description"));
        if (parameterRecord != null)
        {
          description = parameterRecord.Value;
        }
      }
      return description;
    }

    private FolderInfo CreateFolderRecord(ApplicationFolderRecord applicationFolderRecord, bool isCsv)
    {
      // A mismatched row is flagged as ParentNotExists when no folder with the same full path
      // exists in the system.
      if (applicationFolderRecord.IsRowItemNotMatching && SvcExecutionContext.Current.DataProvider.Where<ApplicationFolder>("Identifier = ?", new object[] { applicationFolderRecord.Identifier }).FirstOrDefault(p => p.FullPath == applicationFolderRecord.Location + "\\" + applicationFolderRecord.Identifier) == null)
      {
        applicationFolderRecord.ParentNotExists = true;
      }
      var folder = new FolderInfo()
      {
        Action = applicationFolderRecord.Action,
        Description = applicationFolderRecord.Description,
        Identifier = applicationFolderRecord.Identifier,
        Location = applicationFolderRecord.Location,
        IsValidAction = ImportHelper.IsValidAction(applicationFolderRecord.Action),
        IsRowItemNotMatching = applicationFolderRecord.IsRowItemNotMatching,
        RowItemCount = applicationFolderRecord.RowItemCount
      };
      GetSubfolder(applicationFolderRecord?.ApplicationSubfoldersRecords, isCsv).ForEach(subfolder => folder.SubfolderInfo.Add(subfolder));
      GetInstanceRecord(applicationFolderRecord, isCsv).ForEach(instance => folder.InstanceRecords.Add(instance));
      // Row validity is set first and can then be overwritten from the subfolders, so a mismatched
      // folder whose subfolders are all valid ends up Valid.
      ValidateFolder(folder);
      ValidateParentFolder(folder);
      return folder;
    }

    private static void ValidateFolder(FolderInfo folder)
    {
      if (folder.IsRowItemNotMatching)
      {
        folder.FolderValidity = Validity.Invalid;
      }
    }

    /// <summary>
    /// Validity is left unchanged when there are no subfolders. It becomes Invalid when all
    /// subfolders are Invalid and Valid when all are Valid. Any mix becomes PartialValid, including
    /// Valid with Invalid or any PartialValid subfolder.
    /// </summary>
    private static void ValidateParentFolder(FolderInfo folder)
    {
      if (folder.SubfolderInfo.Any())
      {
        if (folder.SubfolderInfo.All(p => p.FolderValidity == Validity.Invalid))
        {
          folder.FolderValidity = Validity.Invalid;
        }
        else if (folder.SubfolderInfo.All(p => p.FolderValidity == Validity.Valid))
        {
          folder.FolderValidity = Validity.Valid;
        }
        else
        {
          folder.FolderValidity = Validity.PartialValid;
        }
      }
    }
    #endregion
  }
}
