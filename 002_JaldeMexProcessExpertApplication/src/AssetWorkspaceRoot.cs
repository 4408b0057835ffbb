namespace JaldeMex.ProcessExpert.Application
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Globalization;
	using System.Linq;
	using System.Runtime.Serialization;
	using JaldeMex.ProcessExpert.Application.Commands.Feedbacks;
	using JaldeMex.ProcessExpert.Application.Licensing;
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
	using AssetWorkSpaceList = JaldeMex.ProcessExpert.Data.References<AssetWorkSpace>;
	using IFormatter = JaldeMex.ProcessExpert.Data.Externalization.IFormatter;
	using ImportHelper = JaldeMex.ProcessExpert.Application.Source.Helpers.ImportHelper;

	/// <summary>
	/// Represents a System entity.
	/// </summary>
	[Persistible]
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Application")]
	public class AssetWorkspaceRoot : BaseEntity, IPastable, IExportable, IMultiExportable, IImportable, IDeletor<AssetWorkSpace>
	{
		#region Members
		/// <summary>
		/// Represents a member of entities.
		/// </summary>
		[DataMember(Name = "AssetWorkSpaces")]
		[Persistent]
		private AssetWorkSpaceList assetWorkSpaces;
		#endregion
		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="AssetWorkspaceRoot"/> class.
		/// </summary>
		public AssetWorkspaceRoot()
		{
			this.Identifier = "Root";
			this.AssetWorkSpaces = new References<AssetWorkSpace>();
		}
		#endregion
		#region Properties
		/// <summary>
		/// Gets or sets the list of AssetWorkspaceInstanceRecord for imported AssetWorkSpaces.
		/// </summary>
		private List<AssetWorkspaceInstanceRecord> WorkspaceInstanceRecords { get; set; }

		/// <summary>
		/// Gets the static Instance.
		/// </summary>
		public static AssetWorkspaceRoot Instance 
		{
			get { return SvcExecutionContext.Current.DataProvider.First<AssetWorkspaceRoot>(); }
		}

		/// <summary>
		/// Gets or sets the list of AssetWorkspaceRecord for imported AssetWorkSpaces.
		/// </summary>
		private List<AssetWorkSpaceRecord> WorkspaceRecords { get; set; }

		/// <summary>
		/// Gets a value indicating that export is started from AssetWorkspace 
		/// </summary>
		public bool ExportFromRoot
		{
			get; private set;
		}

		/// <summary>
		/// Gets the list of AssetWorkSpaces.
		/// </summary>
		[Persistent]
		[ExposeAsReadOnly]
		public References<AssetWorkSpace> AssetWorkSpaces
		{
			get
			{
				return this.assetWorkSpaces;
			}

			private set
			{
				if (!ReferenceEquals(this.assetWorkSpaces, value))
				{
					var oldValue = this.assetWorkSpaces;
					// The incoming list is wrapped in a References list owned by this entity, and
					// the modification is reported under the property name.
					this.assetWorkSpaces = new AssetWorkSpaceList(value, this, "AssetWorkSpaces");
					this.OnModified("AssetWorkSpaces", value, oldValue);
				}
			}
		}
		#endregion Properties

		#region PublicMethods

		/// <summary>
		/// Creates a WorkSpace.
		/// </summary>
		public void CreateWorkSpace()
		{
			this.LockForModification(this.Identifier);
			// The lock on the root is taken before the unique name is chosen, so the name is
			// generated against a list that cannot change during the call.
			string uniqueIdentifier = this.assetWorkSpaces.UniqueString("AssetWorkspace_", c => c.Identifier);
			this.CreateWorkSpace(uniqueIdentifier);
		}

		/// <summary>
		/// Creates a new asset workspace
		/// </summary>
		/// <param name="identifier">New WorkSpace identifier</param>
		/// <returns>new <see cref="AssetWorkSpace"/> instance</returns>
		public AssetWorkSpace CreateWorkSpace(string identifier)
		{
			AssetWorkSpace assetWorkSpace = new AssetWorkSpace(identifier);
			this.assetWorkSpaces.Add(assetWorkSpace);

			string message = string.Format(CultureInfo.InvariantCulture, "{0} is created", identifier);
			NotificationHelper.SendNotification("Create", assetWorkSpace.FullPath, message, "WorkSpace");

			return assetWorkSpace;
		}
		/// <summary>
		/// Update the AssetWorkspace item.
		/// </summary>
		/// <param name="assetWorkSpace">List of items to be updated.</param>
		public void UpdateWorkspace(AssetWorkSpace assetWorkSpace)
		{
			// The bound is captured before the loop, so the loop removes exactly the starting
			// count of instances one at a time from the front. Clear then empties whatever is
			// left.
			for (int removeIndex = assetWorkSpace.ApplicationInstances.Count, i = 0; i < removeIndex; i++)
			{
				assetWorkSpace.ApplicationInstances.RemoveAt(0);
			}

			assetWorkSpace.ApplicationInstances.Clear();
			assetWorkSpace.InstancesPostionData.Clear();
		}

		/// <summary>
		/// Check for the unique workspace identifier.
		/// </summary>
		/// <param name="identifier">Identifier to be checked.</param>
		/// <param name="workspaceKey">Key of the workspace to be skipped.</param>
		/// <returns>Indicates the uniqueness of the workspace identifier</returns>
		public bool IsWorkspaceIdentifierUnique(string identifier, long workspaceKey)
		{
			// The comparison ignores case, so "Tank" and "tank" clash. The workspace whose key
			// matches is skipped so that it does not clash with its own name when renamed. An
			// empty root always counts as unique.
			return this.assetWorkSpaces.All(
				ws => ws.Key == workspaceKey ||
				!ws.Identifier.Equals(identifier, StringComparison.OrdinalIgnoreCase));
		}
		/// <summary>
		/// Deletes a WorkSpace.
		/// </summary>
		/// <param name="assetWorkSpace"> WorkSpace to delete.</param>
		public void DeleteWorkSpace(AssetWorkSpace assetWorkSpace)
		{
			// The workspace is locked for deletion before it is removed and evicted. A lock
			// failure therefore leaves the collection untouched.
			assetWorkSpace.LockForDeletion(assetWorkSpace.Identifier, true);

			this.assetWorkSpaces.Remove(assetWorkSpace);
			assetWorkSpace.Evict();

			// The notification is sent after eviction and reads the Identifier and FullPath of the
			// evicted object.
			string message = string.Format(CultureInfo.InvariantCulture, "{0} is deleted", assetWorkSpace.Identifier);
			NotificationHelper.SendNotification("Delete", assetWorkSpace.FullPath, message, "WorkSpace");
		}

		private string GetUniqueIdentifier(string originalIdentifier, IEnumerable<string> workSpaceIdentifiers)
		{
			string identifier;
			int index = 1;
			do
			{
				// The suffix starts at 1 and is always appended, even when the original identifier
				// is free. For example, "Pump" with "Pump_1" taken gives "Pump_2".
				identifier = originalIdentifier + "_" + index.ToString();
				index++;
			}while (workSpaceIdentifiers.Contains(identifier));
			return identifier;
		}
		#endregion

		#region IPastable Methods

		/// <summary>
		/// To Paset the copied applications to repository
		/// </summary>
		/// <param name="copyPasteDataItems">List of copied items</param>
		/// <returns><see cref="Result"/> object</returns>
		public Result Paste(IList<CopyPasteDataItem> copyPasteDataItems)
		{
			var applicationPasteNotification = string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Paste", 
				"WorkSpace(s)");
			NotificationHelper.SendNotification("Paste", this.Identifier, applicationPasteNotification, "WorkSpace(s)");

			SvcExecutionContext.Current.AuditProvider.Progress("In-Progress");
			this.LockForModification(this.Identifier, "lock for pasting", true);

			List<IEntity> entityList = new List<IEntity>();

			// gets the copied workspaces from DB than from the passed List<CopyPasteDataItem>
			// to get the latest copied workspaces and thier instances
			foreach (var copiedWorkSpace in copyPasteDataItems)
			{
				// Copied items are reloaded from the data store so that the latest instances are
				// used. Items no longer present are skipped without error.
				if (SvcExecutionContext.Current.DataProvider.Exists(Type.GetType(copiedWorkSpace.Type), copiedWorkSpace.Key))
				{
					IEntity copiedDevice = SvcExecutionContext.Current.DataProvider.Open(Type.GetType(copiedWorkSpace.Type), copiedWorkSpace.Key);
					entityList.Add(copiedDevice);
				}
			}

			foreach (var item in entityList)
			{
				AssetWorkSpace workSpaceCopy = (AssetWorkSpace)item;
				workSpaceCopy.LockForModification(workSpaceCopy.Identifier);
				((AssetWorkSpace)item).LockForModification(Utils.GetIdentifier(item));

				// The identifier list is re-read on every pass, so workspaces pasted earlier in
				// this call are also avoided.
				IEnumerable<string> allWorkSpaceIdentifiers = this.assetWorkSpaces.Select(ws => ws.Identifier);

				AssetWorkSpace pastedWorkspace = this.CreateWorkSpace(this.GetUniqueIdentifier(workSpaceCopy.Identifier, allWorkSpaceIdentifiers));
				// The instance references are shared with the source workspace and are not
				// duplicated. Position data, by contrast, is rebuilt as new LinkedInstancePosition
				// objects.
				pastedWorkspace.ApplicationInstances.AddRange(workSpaceCopy.ApplicationInstances);

				foreach (var positionData in ((AssetWorkSpace)item).InstancesPostionData)
				{
					LinkedInstancePosition linkedInstancePosition = new LinkedInstancePosition
						(positionData.InstanceKey, positionData.Position, positionData.IsDisabledFiltered, positionData.IsUnlinkedFiltered);
					pastedWorkspace.InstancesPostionData.Add(linkedInstancePosition);
				}
			}
			SvcExecutionContext.Current.AuditProvider.Progress("Completed");

			return new Result { IsSuccess = true };
		}

		/// <summary>
		/// Determines whether a value can be assigned to this reference.
		/// </summary>
		/// <param name="copyPasteDataItems">List of copied items</param>
		/// <returns>A <see cref="Tuple{Boolean, String}"/> representing whether scenario can be linked to this or not.
		///  If not, the string in Tuple contains reason.</returns>
		public Tuple<bool, string> CanPaste(IList<CopyPasteDataItem> copyPasteDataItems)
		{
			Tuple<bool, string> result = new Tuple<bool, string>(true, string.Empty);
			foreach (var cpItem in copyPasteDataItems)
			{
				// A single item of another type fails the whole check. The loop does not stop
				// early, so the last mismatch sets the result.
				if (Registry.GetType(cpItem.Type) != typeof(AssetWorkSpace))
				{
					result = new Tuple<bool, string>(false, "Not all copied items are of type Application Domain Entities.");
				}
			}

			return result;
		}

		#endregion

		#region IExportable Methods

		/// <summary>
		/// Exports SystemRoot Configuration Data
		/// </summary>
		/// <param name="formatter">File <see cref="IFormatter"/> instance object.</param>
		/// <param name="result">Result information of the export</param>
		public void Export(IFormatter formatter, ExportResult result)
		{
			this.Export(formatter);
			CsvFormatter csvFormatter = formatter as CsvFormatter;
			if (csvFormatter != null)
			{
				// One WorkSpace count is added per workspace, and only when a CsvFormatter is
				// used.
				for (int i = 0; i < this.assetWorkSpaces.Count; i++)
				{
					result.Add(ExportResult.ExportedItem.WorkSpace);
				}
			}
		}

		/// <summary>
		/// Exports SystemRoot Configuration Data
		/// </summary>
		/// <param name="formatter">File <see cref="IFormatter"/> instance object.</param>
		public void Export(IFormatter formatter)
		{
		}

		/// <summary>
		/// Determines whether this object can be exported
		/// </summary>
		/// <param name="reason">if set to <c>true</c> then specify the reason</param>
		/// <returns> Boolean to indicate whether exportable or not</returns>
		public bool CanExport(out string reason)
		{
			reason = string.Empty;
			return true;
		}

		#endregion

		#region IExportable Methods

		/// <summary>
		/// Adds the exportable objects to IFormatter based on the selection provided by user
		/// </summary>
		/// <param name="exportable">Exportable or passed IExportable object</param>
		/// <param name="writer">The Formatter object</param>
		/// <param name="addParent">Defines whether the parents other than the immediate will be added for export.</param>
		public void AddExportables(IExportable exportable, SimpleFormatter writer, bool addParent = false)
		{
		}

		/// <summary>
		/// Adds the exportable objects to IFormatter based on the selection provided by user
		/// </summary>
		/// <param name="exportable">Exportable or passed IExportable object</param>
		/// <param name="writer">The Formatter object</param>
		/// <param name="addParent">Defines whether the parents other than the immediate will be added for export.</param>
		public void AddExportables(IExportable exportable, CsvFormatter writer, bool addParent = true)
		{
			AddExportablesInternal(exportable, writer, addParent);
		}

		private void AddExportablesInternal(IExportable exportable, CsvFormatter writer, bool exportInstances)
		{
			// ExportFromRoot is raised only while the export runs. It is not reset if a workspace
			// export throws.
			this.ExportFromRoot = true;
			List<ApplicationInstance> applicationInstances = new List<ApplicationInstance>();
			var exportRecord = exportable as ApplicationExportRecord;
			if (exportRecord != null)
			{
				exportRecord.AssetWorkspaceRoot = this;

				foreach (AssetWorkSpace workspace in this.assetWorkSpaces)
				{
					workspace.AddExportables(exportable, writer, exportInstances);
					if (exportInstances)
					{
						foreach (ApplicationInstance applicationInstance in workspace.ApplicationInstances)
						{
							// An instance shared by several workspaces is exported once. Contains
							// on a list makes this quadratic in the number of instances.
							if (!applicationInstances.Contains(applicationInstance))
							{
								applicationInstances.Add(applicationInstance);
							}
						}
					}
				}
			}

			foreach (var applicationInstance in applicationInstances)
			{
				applicationInstance.AddExportables(exportable, writer, true);
			}

			this.ExportFromRoot = false;
		}
		#endregion

		#region IImportable Methods

		/// <summary>
		/// Determines whether this entity type can be imported. Does not indicate whether the entity that is passed to it can be imported.
		/// </summary>
		/// <param name="reason">If set to false, specifies the reason.</param>
		/// <returns><value>True</value> if this entity can be imported; otherwise false.</returns>
		public bool CanImport(out string reason)
		{
			reason = string.Empty;
			return true;
		}

		private void PopulateWorkspaceRecords()
		{
			foreach (var workspace in this.WorkspaceRecords)
			{
				workspace.InstanceRecords = this.WorkspaceInstanceRecords.Where(x => x.WorkspaceIdentifier == workspace.WorkspaceIdentifier).ToList();
			}
		}

		/// <summary>
		/// Deserializes externalizables and collects importable items based on it.
		/// </summary>
		/// <param name="records">The records.</param>
		/// <param name="importableObjectInfo">importable Item.</param>
		/// <param name="importableItem">The importable Item.</param>
		/// <param name="workspaceRecordsCount">WorkspaceRecords count</param>
		public void DeserializeAndGetImportableItems(IList<IExternalizable> records, ImportableObjectInfo importableObjectInfo, AppImportableObjectInfo importableItem, out int workspaceRecordsCount)
		{
			// Workspace records with an empty identifier are dropped here. Instance records are
			// kept whole and are matched to workspaces by identifier afterwards.
			this.WorkspaceRecords = records.OfType<AssetWorkSpaceRecord>().Where(
				workspace => !string.IsNullOrEmpty(workspace.WorkspaceIdentifier)).ToList();
			this.WorkspaceInstanceRecords = records.OfType<AssetWorkspaceInstanceRecord>().ToList();

			this.PopulateWorkspaceRecords();
			// This must run after the records are populated and before the preview is built,
			// because the preview validates each Action.
			this.UpdateEmptyActionRecords(this.WorkspaceRecords);
			this.GetImportableItem(importableObjectInfo, importableItem);
			workspaceRecordsCount = this.WorkspaceRecords.Count;
		}

		/// <summary>
		/// Gets the importable item.
		/// </summary>
		/// <param name="importableObjectInfo">Importable object info.</param>
		/// <param name="importableItem">Importable Item.</param>
		private void GetImportableItem(ImportableObjectInfo importableObjectInfo, AppImportableObjectInfo importableItem)
		{
			this.IterateWorkspaceInstanceRecordForImport(importableItem);

			ImportInfo replyImportableObject = importableObjectInfo as ImportInfo;

			if (replyImportableObject != null)
			{
				importableItem.ActualFilepath = replyImportableObject.ActualFilepath;
			}
		}

		/// <summary>
		/// Gets the importable items based on the Externalazable records
		/// </summary>
		/// <param name="objInfo">importable Items that contain the Externalazables from file</param>
		private void IterateWorkspaceInstanceRecordForImport(AppImportableObjectInfo objInfo)
		{
			foreach (AssetWorkSpaceRecord workspaceRecord in this.WorkspaceRecords)
			{
				AssetWorkspaceInfo workspace = new AssetWorkspaceInfo
				{
					Identifier = workspaceRecord.WorkspaceIdentifier,
					Action = workspaceRecord.Action,
					IsValidAction = ImportHelper.IsValidAction(workspaceRecord.Action)
				};

				foreach (var instanceRecord in workspaceRecord.InstanceRecords)
				{
					var instance = new WorkspaceInstanceInfo
					{
						WorkspaceIdentifier = instanceRecord.WorkspaceIdentifier,
						Action = instanceRecord.Action,
						TemplateIdentifier = instanceRecord.TemplateIdentifier,
						InstanceName = instanceRecord.InstanceName,
						InstanceLocation = instanceRecord.InstanceLocation,
						Position = instanceRecord.Position,
						IsDisabledFiltered = instanceRecord.IsDisabledFiltered,
						IsUnlinkedFiltered = instanceRecord.IsUnlinkedFiltered
					};

					workspace.InstanceRecords.Add(instance);
				}

				objInfo.WorkSpaceRecords.Add(workspace);
			}
		}
		/// <summary>
		/// Imports using the specified formatter object.
		/// </summary>
		/// <param name="formatter">Object of type <value>IFormatter</value>.</param>
		/// <param name="importableObjectInfo">imported Item.</param>
		/// <returns>Object of type <see cref="Result"/>.</returns>
		/// <exception cref="ConcurrentUsageException">"Import is not successful - {0} locked for modification"</exception>
		public Result Import(IFormatter formatter, ImportableObjectInfo importableObjectInfo = null)
		{
			this.LockForViewing(this.Identifier, "viewing");
			bool viewingLocked = true;

			var contextInfo = SvcExecutionContext.Current.Info;
			ImportFeedbackReply importFeedbackReply = null;
			IMultiCommitContextScope scope = null;
			var importResultObj = new ResultObject<ImportResult> { Result = new ImportResult() };
			ApplicationRoot application = ApplicationRoot.Instance;

			// The scope is created inside the try block and disposed in finally through the
			// null-conditional call.
			try
			{
				scope = SvcExecutionContext.Current.ServiceHub.CreateNewMultiCommitContextScope(
						this.Database, contextInfo);
				// Deserializes the externalizable records from the CSV file and collects the importable item based on the records
				// Gets the import preview to the user and takes the confimation
				AppImportableObjectInfo importableItem = new AppImportableObjectInfo();
				int workspaceRecordsCount;
				var instanceRecords = ImportHelper.Deserialize(formatter);
				this.DeserializeAndGetImportableItems(instanceRecords, importableObjectInfo, importableItem, out workspaceRecordsCount);
				application.DeserializeAndGetImportableItems(formatter, instanceRecords, importableObjectInfo, importableItem);

				ImportFeedback feedbackObj = new ImportFeedback(this) { ImportableObjectInfo = importableItem };
				importFeedbackReply = (ImportFeedbackReply)SvcExecutionContext.Current.ServiceHub.ClientFeedbackProvider.GetFeedback(feedbackObj);
				
				// Whether the import is cancelled, in either case Unlocks the AssetWorkpace and lock with LockMode.Structural which has been set by feedback
				// unlocks with same LockMode(Structural) to avoid various issue
				SvcExecutionContext.Current.LockProvider.Unlock(this, LockScope.Deep, LockMode.Structural);
				viewingLocked = false;
				bool isItemsAlreadyLocked = false;
				
				// Confirmation is obtained after import preview to import if it is confirmed
				if (importFeedbackReply.Confirmed)
				{
					// A single instance record, or none, counts as a short operation. In that case
					// long-operation auditing is switched off inside the transaction below.
					var longOperation = importFeedbackReply.ImportableObjectInfo.InstanceRecords != null && importFeedbackReply.ImportableObjectInfo.InstanceRecords.Count > 1;
					// Sends the notification to the Audit frame work about the item 
					ImportHelper.SendHeaderRowNotification(scope, this.Identifier, "WorkSpace");

					// Locks the application instances and it's members that need to be modified
					isItemsAlreadyLocked = this.LockItemsForImport(scope, importFeedbackReply.ImportableObjectInfo);
					// The short-circuit is intended: once the root reports a lock, the
					// application-side locking is not attempted.
					isItemsAlreadyLocked = isItemsAlreadyLocked || application.LockItemsForImport(scope, importFeedbackReply.ImportableObjectInfo);

					// Creates the instance in a single transaction
					ImportResult result = new ImportResult();
					// Keyed by a (workspace, instance) identifier pair. It is filled while records
					// are imported and read back when existing instances are added to the imported
					// workspaces, so it must stay alive until AddExportablesToImportedWorkspaces
					// has run.
					Dictionary<KeyValuePair<string, string>, List<AssetWorkspaceInstanceRecord>> instanceToWorkSpaceMap = new Dictionary<KeyValuePair<string, string>, List<AssetWorkspaceInstanceRecord>>();
					List<ConflictWorkSpaceRecordInfo> conflictWorkSpaceRecords = null;

					Dictionary<ApplicationInstanceRecord, long> listOfLinkedInstances = new Dictionary<ApplicationInstanceRecord, long>();
					List<ConflictInstanceRecordInfo> conflictInstanceRecords = null;
					scope.ExecuteTransaction(() =>
						{
							// Disables the long operation to avoid win service to start processing the audit data
							if (!longOperation)
							{
								SvcExecutionContext.Current.AuditProvider.DisableLongOperation();
							}

							conflictWorkSpaceRecords = this.ImportSelectedRecords(importFeedbackReply.ImportableObjectInfo, result, instanceToWorkSpaceMap);
							conflictInstanceRecords = application.ImportSelectedRecords(scope, importFeedbackReply.ImportableObjectInfo, result, instanceToWorkSpaceMap, listOfLinkedInstances);
						});

					// If there is conflict it will import after conflict resolution.
					// If there is no conflict then just do the linking process
					if (conflictInstanceRecords.Count > 0 || conflictWorkSpaceRecords.Count > 0)
					{
						List<ApplicationInstance> importedApplications = ImportHelper.ResolveConflicts(scope, conflictWorkSpaceRecords, conflictInstanceRecords, listOfLinkedInstances, result, instanceToWorkSpaceMap);
						result.ModifiedItems.AddRange(importedApplications.Select(item => item.Key));
					}
					else
					{
						scope.ExecuteTransaction(() =>{ SvcExecutionContext.Current.AuditProvider.DisableLongOperation(); });
					}

					// Creation of link when conflict exists will be handled during conflict resolution.
					// In other cases link creation will happen afterwards.
					List<ApplicationInstance> applications = application.CreateLinksAfterImport(scope, listOfLinkedInstances, result.LinksSummaryInfo, true);
					result.ModifiedItems.AddRange(applications.Select(item => item.Key));
					importResultObj = new ResultObject<ImportResult> { IsSuccess = true, Result = result };

					application.ImportOnConfirmation(scope, importResultObj);
					ImportHelper.AddExistingInstancesToImportedWorkspaces(scope, instanceToWorkSpaceMap, result);
					instanceToWorkSpaceMap?.Clear();
				}
				else
				{
					importResultObj = new ResultObject<ImportResult> { ExecutionStatus = ExecutionStatus.UserCancelled };
				}

				// If item locked due to mismatch units or template, set isItemsAlreadyLocked to true so as to exclude unlocking (since unlocking is already done).
				if (!isItemsAlreadyLocked && importResultObj?.Result != null && importResultObj.Result.TemplateLocked)
				{
					isItemsAlreadyLocked = true;
				}

				// Generates the import summary informaton and notifications
				application.CompleteImportAction(scope, importResultObj, workspaceRecordsCount, isItemsAlreadyLocked, true);
			}
			catch(AbortException)
			{
			}
			finally
			{
				// Does the cleanup jobs.
				if (importResultObj?.Result != null && importResultObj.Result.Message != "Import not successful: Instance data is missing.")
				{
					// This runs in finally, so created instances are counted even after an
					// AbortException. It commits the Created count held by the result.
					ApplicationSizeLicenseTransactionManager.Commit(importResultObj.Result.InstancesSummaryInfo.Created);
				}

				if (viewingLocked)
				{
					SvcExecutionContext.Current.LockProvider.Unlock(this, LockScope.Deep, LockMode.Structural);
				}

				scope?.Dispose();
			}

			return importResultObj;
		}

		/// <summary>
		/// Imports the selected records from the ImportableObjectInfo into the database.
		/// </summary>
		/// <param name="itemTobeImported">application info.</param>
		/// <param name="importResult">import result</param>
		/// <param name="instanceToWorkSpaceMap">Dictionary of workspace, instance and new identifier</param>
		/// <returns>List of record where there is conflict exists</returns>
		public List<ConflictWorkSpaceRecordInfo> ImportSelectedRecords(AppImportableObjectInfo itemTobeImported, ImportResult importResult, Dictionary<KeyValuePair<string, string>, List<AssetWorkspaceInstanceRecord>> instanceToWorkSpaceMap)
		{
			List<ConflictWorkSpaceRecordInfo> conflictWorkSpaceRecords = new List<ConflictWorkSpaceRecordInfo>();
			List<string> workspaceIdentifiers = this.assetWorkSpaces.Select(item => item.Identifier).ToList();
			workspaceIdentifiers.AddRange(itemTobeImported.WorkSpaceRecords.Select(item => item.Identifier));
			foreach (var workSpaceRecord in this.WorkspaceRecords)
			{
				// A record becomes a conflict only if the user kept it in the preview and its
				// Import call returns true.
				if (itemTobeImported.WorkSpaceRecords.Any(item => item.Identifier == workSpaceRecord.WorkspaceIdentifier) &&
					workSpaceRecord.Import(importResult, instanceToWorkSpaceMap))
				{
					// The candidate pool holds the existing identifiers plus every incoming
					// identifier, and each new suggestion is added after it is chosen. This keeps
					// two conflicting records from being offered the same new name. For example,
					// with "A" and "A_1" taken, the suggestion is "A_2".
					string modifiedIdentifier = this.GetUniqueIdentifier(workSpaceRecord.WorkspaceIdentifier, workspaceIdentifiers.Distinct());

					conflictWorkSpaceRecords.Add(new ConflictWorkSpaceRecordInfo
					{
						WorkSpaceRecord = workSpaceRecord,
						ImportConflictWorkSpaceInfo = new ConflictInfo
						{
							OldInstanceName = workSpaceRecord.WorkspaceIdentifier,
							NewInstanceName = modifiedIdentifier,
							Action = "Update"
						}
					});
					workspaceIdentifiers.Add(modifiedIdentifier);
				}
			}

			return conflictWorkSpaceRecords;
		}

		/// <summary>
		/// Locks the workpsace, and application instances that need to be modified.
		/// </summary>
		/// <param name="scope">The scope.</param>
		/// <param name="itemTobeImported">The item tobe imported.</param>
		/// <returns>Indicates whether any item is locked. if it is locked then imported is cancelled by this method itself returning true.</returns>
		public bool LockItemsForImport(IMultiCommitContextScope scope, AppImportableObjectInfo itemTobeImported)
		{
			bool isLocked = false;
			try
			{
				scope.ExecuteTransaction(() =>
				{
				});
			}
			catch (ConcurrentUsageException)
			{
				isLocked = true;
				var message = string.Format(CultureInfo.InvariantCulture, "Import is not successful - {0} locked for modification", this.Identifier);
				scope.ExecuteTransaction(() =>
				{
					NotificationHelper.SendNotification("Import", this.FullPath, message, "WorkSpace");

					// Marks the scope as not successful so that operation will be displayed as 'Failed'
					SvcExecutionContext.Current.AuditProvider.Failed("Not successful");
				});
#pragma warning disable SA1500
				// The notification and the audit failure are recorded in their own transaction
				// before the exception is rethrown. When that happens the method never returns
				// true.
				throw;
#pragma warning restore SA1500
			}

			return isLocked;
		}
		#endregion

		#region IDeletor<AssetWorkSpace> Members

		/// <summary>
		/// Endorses deletion of the specified item
		/// </summary>
		/// <param name="item">The object instance to check</param>
		public void Delete(AssetWorkSpace item)
		{
			this.DeleteWorkSpace(item);
		}

		/// <summary>
		/// Determines whether entity can be deleted and returns a value indicating the reason.
		/// </summary>
		/// <param name="item">The object instance to check</param>
		/// <param name="cannotDeleteReason">The reason why entity cannot be deleted.</param>
		/// <returns> Boolean to indicate whether deletable or not</returns>
		public bool CanDelete(AssetWorkSpace item, out string cannotDeleteReason)
		{
			cannotDeleteReason = string.Empty;
			return true;
		}
		#endregion

		#region private methods

		/// <summary>
		/// Updates the empty action records.
		/// </summary>
		/// <param name="workspaceRecords">Object of type <see cref="List{AssetWorkSpaceRecord}"/>.</param>
		private void UpdateEmptyActionRecords(IList<AssetWorkSpaceRecord> workspaceRecords)
		{
			foreach (AssetWorkSpaceRecord workspaceRecord in workspaceRecords)
			{
				if (string.IsNullOrEmpty(workspaceRecord.Action))
				{
					AssetWorkSpace assetWorkSpace = SvcExecutionContext.Current.DataProvider.Where<AssetWorkSpace>(
					"Identifier = ?", 
					new object[] { workspaceRecord.WorkspaceIdentifier }).FirstOrDefault();
					// A missing Action defaults to "Update" when a workspace with that identifier
					// already exists, and to "Create" otherwise.
					workspaceRecord.Action = assetWorkSpace != null ? "Update" : "Create";
				}
			}
		}
		#endregion

		#region IMultiExportable Members

		/// <summary>
		/// Adds the specified Exportable and child items.
		/// </summary>
		/// <param name="exportable">The exportable.</param>
		/// <param name="writer">The formatter.</param>
		/// <param name="selectedItems">The selected items.</param>
		/// <param name="addParent">if set to <c>true</c> [add parent].</param>
		public void AddExportables(IExportable exportable, SimpleFormatter writer, IList<object> selectedItems, bool addParent = false)
		{
		}
		#endregion

	}
}
