/*
 * Finds application instances whose template has a newer version and updates or replaces their
 * templates, then tries to restore interface links that the update removed. GetUpdatableInstances
 * walks selected folders and instances, looks up the latest version once per template identifier,
 * and removes duplicates by entity key. UpdateTemplate runs lists of fewer than 100 items in one
 * transaction. Larger lists go through a multi-commit path that works in chunks of 100 and adds
 * linked instances from the same selection to each chunk. UpdateReplaceTemplateInternal locks,
 * updates, restores links, reports audit status, unlocks and fills the result.
 */
#region using directives

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Exceptions;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.Data.Locking;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Instantiation.Transient;
using JaldeMex.ProcessExpert.Templatization;
using Folder = JaldeMex.ProcessExpert.Instantiation.Folder;

#endregion

namespace JaldeMex.ProcessExpert.Application
{
	public static class UpdateReplaceTemplateHelper
	{
		/// <summary>
		/// Threshold and chunk size at once: lists of 100 or more items take the multi-commit path,
		/// which splits them into chunks of this size, so 250 items become chunks of 100, 100 and
		/// 50.
		/// </summary>
		private const int batchCommitSize = 100;

		/// <summary>
		/// Folders are searched recursively, application instances are checked directly, and any
		/// other object is ignored. The shared templateList means each template identifier's latest
		/// version is fetched from the database at most once across the whole selection, as long as
		/// a template is found.
		/// </summary>
		public static System.Collections.Generic.IList<UpdateReplaceTemplateItem> GetUpdatableInstances(IEnumerable<object> entities)
		{
			var updateTemplateFeedbackItems = new List<UpdateReplaceTemplateItem>();
			// Maps a template identifier to its latest version as a formatted string;
			// UpdatePossible fills it lazily and it is read back to set LatestTemplateVersion.
			var templateList = new Dictionary<string, string>();

			foreach (var entity in entities)
			{
				var folder = entity as ApplicationFolder;
				if (folder != null)
				{
					updateTemplateFeedbackItems.AddRange(GetUpdatebleInstancesForFolder(folder, templateList));
					continue;
				}

				var applicationInstance = entity as ApplicationInstance;
				if (applicationInstance == null)
				{
					continue;
				}
				// UpdatePossible returns true only after the identifier is in templateList, so the
				// indexer below cannot miss.
				if (UpdatePossible(applicationInstance, templateList))
				{
					updateTemplateFeedbackItems.Add(new UpdateReplaceTemplateItem
					                                {
					                                	Identifier = applicationInstance.Identifier,
					                                	EntityKey = applicationInstance.Key,
					                                	EntityType = applicationInstance.GetType().ToString(),
					                                	FullPath = applicationInstance.FullPath,
					                                	TemplateIdentifier = applicationInstance.Template.Identifier,
					                                	TemplateVersion = applicationInstance.Template.Version.ToString(),
					                                	LatestTemplateVersion = templateList[applicationInstance.Template.Identifier]
					                                });
				}
			}

			// filter out the duplicate instances
			var templateUpdateList = new List<UpdateReplaceTemplateItem>();
			foreach (var updateTemplateFeedbackItem in updateTemplateFeedbackItems)
			{
				// The first occurrence wins, so an instance selected both directly and through its
				// folder appears only once.
				if (!templateUpdateList.Exists(x => x.EntityKey == updateTemplateFeedbackItem.EntityKey))
				{
					templateUpdateList.Add(updateTemplateFeedbackItem);
				}
			}

			return templateUpdateList;
		}

		/// <summary>
		/// Small lists get a single transaction labelled "Update Template". The database argument
		/// is used only on the multi-commit path, which otherwise uses the current data provider's
		/// database.
		/// </summary>
		public static void UpdateTemplate(IEnumerable<UpdateReplaceTemplateItem> targetList, string database, Result result)
		{
			if (targetList.Count() < batchCommitSize)
			{
				UpdateReplaceTemplate(targetList, "Update Template", result);
				return;
			}

			UpdateTemplateMultiCommit(targetList, database, result);
		}

		/// <summary>
		/// Sends the progress notification in its own transaction, then updates each chunk and its
		/// linked instances in a separate transaction. A final transaction reports completion from
		/// flags gathered across every chunk.
		/// </summary>
		private static void UpdateTemplateMultiCommit(IEnumerable<UpdateReplaceTemplateItem> targetList, string database, Result result)
		{
			using (var multiCommitScope = SvcExecutionContext.Current.ServiceHub.CreateNewMultiCommitContextScope(database, SvcExecutionContext.Current.Info))
			{
				// Materialised once so the notification and the chunking use the same snapshot.
				var targetListInLocalVariable = targetList.ToList();
				multiCommitScope.ExecuteTransaction(() => SendProgressNotification(targetListInLocalVariable, "Update Template"));
				var sequencedTargetList = SplitList(targetListInLocalVariable);

				var success = false;
				var templateNotUpdated = false;
				var linkDeletedStatus = false;
				// Shared by all chunks, so an instance already pulled in through links by an
				// earlier chunk is not processed again later.
				var instancesIncludedForUpdate = new HashSet<long>();

				foreach (var targetSublist in sequencedTargetList)
				{
					var listWithLinkedInstances = new List<UpdateReplaceTemplateItem>();
					GC.Collect();
					GC.WaitForPendingFinalizers();
					GC.Collect();
					foreach (var item in targetSublist)
					{
						var instancesToInclude = new HashSet<long>();
						// Gathers every instance transitively reachable by interface links from
						// this item, skipping keys already handled in this or earlier chunks.
						IncludeLinkedInstances(item.EntityKey, instancesIncludedForUpdate, ref instancesToInclude);
						foreach (var instance in instancesToInclude)
						{
							// Only linked instances that are themselves in the selection are
							// added; linked instances outside it are not updated.
							var transientInstance = targetList.FirstOrDefault(p => p.EntityKey == instance);
							if (transientInstance != null)
							{
								listWithLinkedInstances.Add(transientInstance);
							}
						}
					}

					// A chunk whose items were all taken by earlier chunks ends up empty and opens
					// no transaction.
					if (listWithLinkedInstances.Count > 0)
					{
						multiCommitScope.ExecuteTransaction(() =>
						{
							bool linkDeleted;
							// singleCommit is false, so no per-chunk progress or completion audit
							// is sent. success and templateNotUpdated are passed by ref and only
							// ever move to true, so they accumulate across chunks.
							UpdateReplaceTemplateInternal(listWithLinkedInstances, "Update Template", false, ref success,
							                              ref templateNotUpdated, out linkDeleted, result);
							if (linkDeleted)
							{
								linkDeletedStatus = true;
							}
						});
					}
				}
				// A warning if something was updated but an item failed or a link was lost,
				// success if everything went cleanly, and failure if nothing was updated.
				multiCommitScope.ExecuteTransaction(() => NotifyCompletionStatus(success, templateNotUpdated || linkDeletedStatus));
			}
		}

		/// <summary>
		/// Depth-first walk over interface links in both directions: for each link it follows
		/// whichever end is not the current key. processedInstances stops revisits, so cycles end,
		/// and instancesToInclude receives only the keys first reached in this walk.
		/// </summary>
		private static void IncludeLinkedInstances(long key, HashSet<long> processedInstances, ref HashSet<long> instancesToInclude)
		{
			if (processedInstances.Contains(key))
			{
				return;
			}

			processedInstances.Add(key);
			instancesToInclude.Add(key);
			var instance = SvcExecutionContext.Current.DataProvider.Open<Instance>(key);
			foreach (var link in instance.InterfaceLinks)
			{
				if (key != link.DestinationInstance.Key)
				{
					IncludeLinkedInstances(link.DestinationInstance.Key, processedInstances, ref instancesToInclude);
				}
				else
				{
					IncludeLinkedInstances(link.SourceInstance.Key, processedInstances, ref instancesToInclude);
				}
			}
			// Each instance is unloaded only after its linked instances have been visited.
			instance.Unload(false);
		}

		/// <summary>
		/// Single-transaction entry point: passes singleCommit true, so the internal routine sends
		/// the progress and completion audit itself. The success flags start false and the
		/// link-deleted flag is discarded.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design","CA1026:DefaultParametersShouldNotBeUsed",
			Justification = "Reviewed. Suppression is OK here. Avoid code duplication.")]
		public static List<ReplaceTemplateSummary> UpdateReplaceTemplate(IEnumerable<UpdateReplaceTemplateItem> instances, string optionalInformation = null, Result result = null)
		{
			const bool success = false;
			const bool templateNotUpdated = false;
			bool linkDeleted;
			return HandleUpdateReplace(instances, optionalInformation, true, success, templateNotUpdated, result, out linkDeleted);
		}

		/// <summary>
		/// Runs the internal routine inside one transaction of a new multi-commit scope on the
		/// current data provider's database. When singleCommit is false, the completion status is
		/// reported here instead.
		/// </summary>
		private static List<ReplaceTemplateSummary> HandleUpdateReplace(IEnumerable<UpdateReplaceTemplateItem> instances, string optionalInformation, bool singleCommit, bool success, bool templateNotUpdated, Result result, out bool linkDeleted)
		{
			bool linkDeletedFlag = false;
			var replaceTemplateSummaries = new List<ReplaceTemplateSummary>();
			using (var multiCommitScope = SvcExecutionContext.Current.ServiceHub.CreateNewMultiCommitContextScope(SvcExecutionContext.Current.DataProvider.Database, SvcExecutionContext.Current.Info))
			{
				multiCommitScope.ExecuteTransaction(() =>
				                                    	{
				                                    		replaceTemplateSummaries = UpdateReplaceTemplateInternal(instances, optionalInformation, singleCommit, ref success, ref templateNotUpdated, out linkDeletedFlag, result);
				                                    		if (!singleCommit)
				                                    		{
				                                    			NotifyCompletionStatus(success, templateNotUpdated || linkDeletedFlag);
				                                    		}
				                                    	});
			}
			// Copied after the scope closes, because a C# lambda cannot assign an out parameter
			// directly.
			linkDeleted = linkDeletedFlag;
			return replaceTemplateSummaries;
		}

		/// <summary>
		/// Steps: optional progress notice; open and lock every item, dropping those that are
		/// locked or missing; update each locked instance whose identifier stays unique under the
		/// target template; restore removed links; report completion; unlock; copy the updated keys
		/// into the result. success is set to true once any instance updates and is never reset
		/// here.
		/// </summary>
		public static List<ReplaceTemplateSummary> UpdateReplaceTemplateInternal
			(IEnumerable<UpdateReplaceTemplateItem> instances, string optionalInformation, bool singleCommit, ref bool success,
			 ref bool templateNotUpdated, out bool linkDeleted, Result result)
		{
			var updatedInstances = new List<long>();
			var updatedLinkedInstanceKeys = new List<long>();
			var deletedInterfaceLinks = new List<InterfaceLink>();
			var replaceTemplateSummaries = new List<ReplaceTemplateSummary>();

			// Reuses the caller's list when it already is one, so the entries
			// ProcessUpdateTemplate removes affect that same list object.
			var updateReplaceTemplateItems = instances as IList<UpdateReplaceTemplateItem> ??
												 instances.ToList();

			// Send feedback to user about start of operation
			if (singleCommit)
			{
				SendProgressNotification(updateReplaceTemplateItems, optionalInformation);
			}

			var items = new Dictionary<UpdateReplaceTemplateItem, ApplicationInstance>();

			// Process Update Template before actual update
			templateNotUpdated = ProcessUpdateTemplate(updateReplaceTemplateItems, templateNotUpdated, items);
			IList<InterfaceLink> removedInterfaceLinks = null;
			foreach (var item in items)
			{
				var updateReplaceTemplateItem = item.Key;
				var instance = item.Value;
				// Captured before UpdateTemplate changes them, for the "from … to …" notification
				// text.
				var instaceOldVersion = instance.Template.Version;
				var templateOldIdentifier = instance.TemplateIdentifier;

				// Skip if another instance already exists with the same canonical name
				if (IdentifierManager.IsInstanceIdentifierUnique(instance.Identifier, updateReplaceTemplateItem.TemplateIdentifier, instance.Key))
				{
					try
					{
						//this part incase of a grid, functions are master specific.
						//and as update template is moved here from master, the content of 
						//the txn group memeber function GetLinkedAndAssignedInstances is called here.
						var linkedSourceInstanceKeyForConfiguration = InstanceHelper.GetLinkedAndAssignedInstances(instance);

						instance.UpdateTemplate(updateReplaceTemplateItem.TemplateIdentifier, updateReplaceTemplateItem.TemplateVersion,
												out removedInterfaceLinks);

						if (!updatedInstances.Contains(instance.Key))
						{
							updatedInstances.Add(instance.Key);
						}
						updatedLinkedInstanceKeys.AddRange(linkedSourceInstanceKeyForConfiguration);
						// Removed links are restored only after the whole loop, once every
						// instance has its new template.
						deletedInterfaceLinks.AddRange(removedInterfaceLinks);
						success = true;
						SendUpdateTemplateNotification(optionalInformation, instance, instaceOldVersion,
													   updateReplaceTemplateItem, templateOldIdentifier);
						instance?.UpdateProgressState(instance.Facets.FirstOrDefault());
					}
					catch (IdentifierNotValidException)
					{
						// Invalid Identifier - ignore instance and continue processing
						continue;
					}
					catch (TemplateNotFoundException ex)
					{
						// Template not fond - ignore instance and continue processing
						NotificationHelper.SendNotification("Update", instance.FullPath, ex.Message, "Instance", false);
						templateNotUpdated = true;
					}
					catch (UpdateTemplateException uex)
					{
						NotificationHelper.SendNotification("Update", instance.FullPath, uex.Message, "Instance", false);
						templateNotUpdated = true;
					}
					catch (ConcurrentUsageException)
					{
						// With a single item, the routine audits failure, releases the lock taken
						// and rethrows, ending the transaction with the exception. With several
						// items, it flags the item and continues.
						templateNotUpdated = true;
						SendLockNotification(instance);
						// The returned key is locked for modification, and single selection of the tree.
						if (updateReplaceTemplateItems.Count == 1)
						{
							// Send failure Audit
							SvcExecutionContext.Current.AuditProvider.Failed("Not successful");
							ProcessUnlockUpdateTemplate(items);
							throw;
						}
					}
					finally
					{
						// Runs on every path, including the rethrow, so no updated or failed
						// instance stays loaded.
						instance.Unload(true);
					}
					// Keeps successful and caught cases away from the summary step below, which is
					// only for identifier clashes.
					continue;
				}
				templateNotUpdated = true;
				AddReplaceTemplateSummary(instance, updateReplaceTemplateItem, replaceTemplateSummaries);
			}

			// Process after update template
			linkDeleted = ProcessLinksAfterUpdateTemplate(deletedInterfaceLinks);
			if (singleCommit)
			{
				NotifyCompletionStatus(success, templateNotUpdated || linkDeleted);
			}
			// Releases every lock taken in ProcessUpdateTemplate, including for instances that
			// failed or were skipped.
			ProcessUnlockUpdateTemplate(items);

			// The same key lists go to whichever of the two result types matches; a null result
			// matches neither and nothing is copied.
			var autoGenerateableResult = result as AutoGenerateableCandidatesResult;
			if (autoGenerateableResult != null)
			{
				autoGenerateableResult.AutoGenerateableCandidates.AddRange(updatedInstances);
				autoGenerateableResult.LinkedCandidates.AddRange(updatedLinkedInstanceKeys);
			}
			var replaceTemplateResult = result as ReplaceTemplateResult;
			if (replaceTemplateResult != null)
			{
				replaceTemplateResult.ReplacedInstances.AddRange(updatedInstances);
				replaceTemplateResult.LinkedInstances.AddRange(updatedLinkedInstanceKeys);
			}

			return replaceTemplateSummaries;
		}

		/// <summary>
		/// Releases the explicit, independent lock on each instance that was opened.
		/// </summary>
		private static void ProcessUnlockUpdateTemplate(IDictionary<UpdateReplaceTemplateItem, ApplicationInstance> updateReplaceTemplateItems)
		{
			foreach (var item in updateReplaceTemplateItems)
			{
				SvcExecutionContext.Current.LockProvider.Unlock(item.Value, LockScope.Independent, LockMode.Explicit);
			}
		}

		/// <summary>
		/// Opens and locks each item. Items that are locked elsewhere or no longer exist are
		/// reported, flagged and collected, then removed after the loop rather than during it,
		/// because the list is being enumerated. An item for which Open returns null is skipped
		/// quietly.
		/// </summary>
		private static bool ProcessUpdateTemplate(IList<UpdateReplaceTemplateItem> updateReplaceTemplateItems, bool templateNotUpdated, IDictionary<UpdateReplaceTemplateItem, ApplicationInstance> items)
		{
			var removeTarget = new List<UpdateReplaceTemplateItem>();
			foreach (var updateReplaceTemplateItem in updateReplaceTemplateItems)
			{
				try
				{
					var instance = SvcExecutionContext.Current.DataProvider.Open<ApplicationInstance>(updateReplaceTemplateItem.EntityKey);
					if (instance != null)
					{
						instance.LockForModification(instance.Identifier, "Locked for update", true);
						items.Add(updateReplaceTemplateItem, instance);
					}
				}
				catch (ConcurrentUsageException)
				{
					removeTarget.Add(updateReplaceTemplateItem);
					templateNotUpdated = true;
					var notificationDescription =
						string.Format(CultureInfo.InvariantCulture, "{0} ({1} [{2}]) template is not updated - locked for modification.",
						              updateReplaceTemplateItem.Identifier,
						              updateReplaceTemplateItem.TemplateIdentifier, updateReplaceTemplateItem.TemplateVersion);
					NotificationHelper.SendNotification("Update", updateReplaceTemplateItem.FullPath, notificationDescription, "Instance", false);
					// The returned file is locked for modification, and single selection of the tree.
					if (updateReplaceTemplateItems.Count == 1)
					{
						// Send failure Audit
						SvcExecutionContext.Current.AuditProvider.Failed("Not successful");
						throw;
					}
				}
				catch (EntityNotFoundException)
				{
					removeTarget.Add(updateReplaceTemplateItem);
					var notificationDescription = string.Format(CultureInfo.InvariantCulture, "{0} is not updated - Instance {1} does not exist.", updateReplaceTemplateItem.Identifier, updateReplaceTemplateItem.Identifier);
					NotificationHelper.SendNotification("Update", updateReplaceTemplateItem.FullPath, notificationDescription, "Instance", false);
					templateNotUpdated = true;
				}
			}
			// Removing the failed items keeps later counts, such as the single-item checks,
			// limited to entries that were actually locked.
			updateReplaceTemplateItems.RemoveRange(removeTarget);
			return templateNotUpdated;
		}

		private static void SendProgressNotification(IList<UpdateReplaceTemplateItem> updateReplaceTemplateItems, string optionalInformation)
		{
			// The label is "Multiple Entities" for several items, the item's path for one, and
			// empty for none; an empty list sends nothing at all.
			var name = (updateReplaceTemplateItems.Count() > 1)
			           	? "Multiple Entities"
			           	: (updateReplaceTemplateItems.Count == 1 ? updateReplaceTemplateItems[0].FullPath : string.Empty);

			// Only the exact text "Update Template" gives "Update"; any other label, null
			// included, gives "Replace".
			string operationDone = ("Update Template" == optionalInformation) ? "Update" : "Replace";

			var description = string.Format(CultureInfo.InvariantCulture, "{0} {1}", operationDone, "Instance Template");

			if (updateReplaceTemplateItems.Count > 0)
			{
				NotificationHelper.SendNotification(optionalInformation, name, description, "Instance", false);
				SvcExecutionContext.Current.AuditProvider.Progress("In-Progress");
			}
		}

		private static void SendLockNotification(Instance instance)
		{
			var notificationDescription =
				string.Format(CultureInfo.InvariantCulture, "{0} ({1} [{2}]) template is not updated - locked for modification.",
				              instance.Identifier,
				              instance.TemplateIdentifier, instance.Template.Version);
			NotificationHelper.SendNotification("Update", instance.FullPath, notificationDescription, "Instance", false);
		}

		/// <summary>
		/// Despite the parameter name, the second flag is true when any item was not updated or any
		/// link was lost, not only when an instance was locked.
		/// </summary>
		private static void NotifyCompletionStatus(bool templateUpdated, bool instanceLocked)
		{
			if (templateUpdated && instanceLocked)
			{
				SvcExecutionContext.Current.AuditProvider.Warning("Completed with warnings");
				return;
			}
			if (templateUpdated)
			{
				SvcExecutionContext.Current.AuditProvider.Success("Completed");
				return;
			}
			SvcExecutionContext.Current.AuditProvider.Failed("Not successful");
		}

		/// <summary>
		/// Reports an identifier clash: notifies the user and records a summary with the instance
		/// path, so the failure reaches the returned list.
		/// </summary>
		private static void AddReplaceTemplateSummary(Instance instance, UpdateReplaceTemplateItem transientInstance, List<ReplaceTemplateSummary> replaceTemplateSummaries)
		{
			var notificationSummary = string.Format(CultureInfo.InvariantCulture, "Replace Template for {0}({1}) to {2} has failed because {3}({4}) already exists", instance.Identifier,
																	instance.Template.Identifier, transientInstance.TemplateIdentifier, instance.Identifier,
																	transientInstance.TemplateIdentifier);
			var notificationDescription = string.Format(CultureInfo.InvariantCulture, "{0} ({1} [{2}]) template is not updated - {3}({4}) already exists.",
														instance.Identifier, instance.Template.Identifier
														, transientInstance.TemplateIdentifier, instance.Identifier, transientInstance.TemplateIdentifier);
			NotificationHelper.SendNotification("Update", instance.FullPath, notificationDescription, "Instance", false);
			var summary = new ReplaceTemplateSummary()
			{
				FullPath = instance.FullPath,
				Description = notificationSummary
			};

			replaceTemplateSummaries.Add(summary);
		}

		/// <summary>
		/// A null or unrecognised label sends nothing, and so does "Replace Template" without a
		/// target template identifier. For example, "Update Template" with old version 1.0 and
		/// target "2.0" reports "X (T) is updated from v[1.0] to v[2.0]".
		/// </summary>
		private static void SendUpdateTemplateNotification(string optionalInformation, Instance instance, Version instaceOldVersion, UpdateReplaceTemplateItem transientInstance, string templateOldIdentifier)
		{
			var description = string.Empty;
			if (optionalInformation == null)
			{
				return;
			}
			switch (optionalInformation)
			{
				case "Update Template":
					description = string.Format(CultureInfo.InvariantCulture, "{0} ({1}) is updated from v[{2}] to v[{3}]",
												instance.Identifier, instance.TemplateIdentifier, instaceOldVersion, transientInstance.TemplateVersion);
					break;
				case "Replace Template":
					if (transientInstance.TemplateIdentifier == null)
					{
						break;
					}
					description = string.Format(CultureInfo.InvariantCulture, "{0} is replaced from {1} [{2}] to {3} [{4}]",
												instance.Identifier, templateOldIdentifier,
												instaceOldVersion,
												transientInstance.TemplateIdentifier,
												transientInstance.TemplateVersion);
					break;
				default:
					description = string.Empty;
					break;
			}

			if (!string.IsNullOrWhiteSpace(description))
			{
				NotificationHelper.SendNotification("Update", instance.FullPath, description, "Instance", false);
			}
		}

		/// <summary>
		/// Looks up each removed link's interfaces by their stored full paths on the updated
		/// instances and recreates the link if the domain allows it. Links with a missing end are
		/// skipped and do not set the flag.
		/// </summary>
		private static bool ProcessLinksAfterUpdateTemplate(List<InterfaceLink> deletedInterfaceLinks)
		{
			var linkDeleted = false;

			foreach (var deletedLink in deletedInterfaceLinks)
			{
				// get source and destination instance and respective interfaces
				var sourceInstance = deletedLink.SourceInstance;
				var destinationInstance = deletedLink.DestinationInstance;
				if (sourceInstance == null || destinationInstance == null)
				{
					continue;
				}

				var sourceInterface = sourceInstance.GetExposedInterface(deletedLink.SourceInterfaceFullPath);
				var destinationInterface = destinationInstance.GetExposedInterface(deletedLink.DestinationInterfaceFullPath);

				// Restore link. The restore will fail if the destination exposed interface
				// does not exist or it exists but its type has changed.
				string message = string.Empty;
				if (sourceInterface != null && destinationInterface != null &&
					Instantiation.Domain.CanCreateInterfaceLink(sourceInstance,
												  sourceInterface,
												  destinationInstance,
												  destinationInterface, out message, true))
				{
					// Restore link
					Instantiation.Domain.CreateInterfaceLink(sourceInstance, sourceInterface, destinationInstance,
											   destinationInterface);
				}
				else
				{
					// If either interface was not found, message stays empty, so that case also
					// counts as a lost link and is reported; only the "already exists" answer is
					// ignored.
					if (!message.Equals("Link already exists."))
					{
						linkDeleted = true;
						var logMesssage = string.Format(CultureInfo.InvariantCulture,
														"Link is deleted between {0}[{1}] and {2}[{3}]",
														deletedLink.SourceInstance.Identifier,
														deletedLink.SourceInterface.Identifier,
														deletedLink.DestinationInstance.Identifier,
														deletedLink.DestinationInterface.Identifier);
						NotificationHelper.SendNotification("Delete Link", deletedLink.SourceInstance.FullPath, logMesssage, "Instance", false);
					}
				}

				// Unload the entities
				sourceInstance.Unload(false);
				// Both ends are unloaded after each link, whether or not it was restored.
				destinationInstance.Unload(false);
			}
			return linkDeleted;
		}

		/// <summary>
		/// Adds the application instances that can be updated directly in the folder, then recurses
		/// into each subfolder cast to ApplicationFolder. The same templateList cache is used
		/// throughout.
		/// </summary>
		private static IEnumerable<UpdateReplaceTemplateItem> GetUpdatebleInstancesForFolder(Folder folder, IDictionary<string, string> templateList)
		{
			var updatableInstances = folder.Instances.OfType<ApplicationInstance>()
				.Where(instance => UpdatePossible(instance, templateList))
				.Select(instance => new UpdateReplaceTemplateItem
				                    	{
				                    		Identifier = instance.Identifier,
				                    		TemplateIdentifier = instance.Template.Identifier,
				                    		TemplateVersion = instance.Template.Version.ToString(),
				                    		FullPath = instance.FullPath,
				                    		EntityKey = instance.Key,
				                    		LatestTemplateVersion = templateList[instance.Template.Identifier]
				                    	}).ToList();
			foreach (var subFolder in folder.Folders)
			{
				updatableInstances.AddRange(GetUpdatebleInstancesForFolder(subFolder as ApplicationFolder, templateList));
			}
			return updatableInstances;
		}

		/// <summary>
		/// Caches the formatted latest version on first use of an identifier; if no template is
		/// found, nothing is cached and the method returns false. An update is possible only when
		/// the latest version is strictly newer, so 2.1 against 2.0 is true and 2.0 against 2.0 is
		/// false.
		/// </summary>
		private static bool UpdatePossible(Instance instance, IDictionary<string, string> templateList)
		{
			var updatePossible = false;
			//check for the identifier in the dictionary
			if (!templateList.ContainsKey(instance.Template.Identifier))
			{
				//id not found outside search in the DB and add to dictionary
				var latestTemplate = Templatization.Domain.GetLatestTemplate(instance.Template.Identifier);
				if (latestTemplate != null)
				{
					templateList.Add(instance.Template.Identifier, latestTemplate.Version.Format());
				}
			}
			if (templateList.ContainsKey(instance.Template.Identifier))
			{
				var instanceVersion = instance.Template.Version;
				var latestVersion = new Version(templateList[instance.Template.Identifier]);
				updatePossible = latestVersion.CompareTo(instanceVersion) > 0;
			}
			return updatePossible;
		}

		/// <summary>
		/// Lazily yields consecutive ranges of at most 100 items, so 230 items give indexes 0–99,
		/// 100–199 and 200–229; an empty list yields nothing.
		/// </summary>
		private static IEnumerable<IEnumerable<T>> SplitList<T>(List<T> items)
		{
			for (var i = 0; i < items.Count; i += batchCommitSize)
			{
				yield return items.GetRange(i, Math.Min(batchCommitSize, items.Count - i));
			}
		}
	}
}
