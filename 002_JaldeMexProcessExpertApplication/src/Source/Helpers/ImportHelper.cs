/*
 * Static helpers for an import run. ResolveConflicts sends every instance and workspace conflict
 * to the client in one feedback request, then applies the chosen actions inside one
 * ExecuteTransaction call, importing confirmed records and sending skip notices for the rest. The
 * instanceToWorkSpaceMap, keyed by instance identifier plus template identifier, is also walked by
 * AddExistingInstancesToImportedWorkspaces, which attaches existing instances to workspaces with
 * their saved positions; ResolveConflicts removes the entries it has already imported. The other
 * members send lock, header and abort notifications, check action names, and turn formatter
 * failures into InvalidXmlFileException.
 */
namespace JaldeMex.ProcessExpert.Application.Source.Helpers
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Xml;

    using Commands.Feedbacks;

    using Core;
    using Core.Exceptions;

    using Data;
    using Data.Events.Entity;
    using Data.Externalization;
    using Data.Operators;
    using Data.Search;

    using FoundationEssentials.Exceptions;
    using FoundationEssentials.Services;
    using FoundationServices;

    using Instantiation;
    using Instantiation.Transient;
    using Templatization;

    using Application.Transient;

    /// <summary>
    /// Has only static members and keeps no state, so all shared state travels through the scope,
    /// ImportResult and map arguments.
    /// </summary>
    public class ImportHelper
    {
        /// <summary>
        /// Case-insensitive match against the three accepted actions: "create" and "DELETE" pass,
        /// while "Skip" and null fail, because string.Equals returns false for a null argument.
        /// </summary>
        public static bool IsValidAction(string action)
        {
            return (string.Equals(action, "Update", StringComparison.OrdinalIgnoreCase) ||
                   string.Equals(action, "Create", StringComparison.OrdinalIgnoreCase) ||
                   string.Equals(action, "Delete", StringComparison.OrdinalIgnoreCase)) && !string.IsNullOrWhiteSpace(action);
        }

        /// <summary>
        /// Resolver method to resolves all the conflicts also if resolved instance is linked then also link that instance  
        /// </summary>
        /// <param name="scope">scope is instance of Multicontext scope to perform the operatorions in transaction</param>
        /// <param name="listOfConflictInstances">list of conflicting instance need to resolve</param>
        /// <param name="listOfLinkedInstances">List of linked instance</param>
        /// <param name="importResult">importResult</param>
        /// <returns>list of modified instance</returns>
        public static List<ApplicationInstance> ResolveConflicts(IMultiCommitContextScope scope, List<ConflictWorkSpaceRecordInfo> conflictWorkSpaces, ICollection<ConflictInstanceRecordInfo> listOfConflictInstances, Dictionary<ApplicationInstanceRecord, long> listOfLinkedInstances, ImportResult importResult, Dictionary<KeyValuePair<string, string>, List<AssetWorkspaceInstanceRecord>> instanceToWorkSpaceMap)
        {
            // Holds only instances that the import updated and that are assigned; workspaces and
            // skipped instances never appear here.
            var modifiedInstances = new List<ApplicationInstance>();

            ImportConflictObjectInfo conflictObjectInfo = new ImportConflictObjectInfo();
            // Instance conflicts are added before workspace conflicts, so the first entries of the
            // reply's ResolvedList line up by index with listOfConflictInstances, and the instance
            // loop below relies on that.
            foreach (ConflictInstanceRecordInfo conflictInstance in listOfConflictInstances)
            {
                conflictObjectInfo.ConflictInstanceRecords.Add(conflictInstance.ImportConflictInstanceInfo);
            }

            foreach (ConflictWorkSpaceRecordInfo conflictWorkSpace in conflictWorkSpaces)
            {
                conflictObjectInfo.ConflictInstanceRecords.Add(conflictWorkSpace.ImportConflictWorkSpaceInfo);

            }

            ImportConflictFeedback conflictFeedback = new ImportConflictFeedback
            {
                ImportConflictObjectInfo = conflictObjectInfo
            };

            try
            {
                // Waits for the client's answer. If none arrives in time, the
                // OperationTimedOutException handler below reports every conflicting instance as
                // skipped.
                var conflictFeedbackReply = (ImportConflictFeedbackReply)SvcExecutionContext.Current.ServiceHub.ClientFeedbackProvider.GetFeedback(conflictFeedback);

                // Copied to a list because ICollection has no indexer, and the loop below reads
                // entries by position.
                var listOfConflictingInstances = listOfConflictInstances.ToList();

                // Workspace conflicts are applied first, then instance conflicts, all within this
                // single ExecuteTransaction call.
                scope.ExecuteTransaction(
                   () =>
                   {
                       for (int counter = 0; counter < conflictWorkSpaces.Count; counter++)
                       {
                           AssetWorkSpaceRecord workSpaceRecord = conflictWorkSpaces[counter].WorkSpaceRecord;
                           ConflictInfo conflictInfo = conflictWorkSpaces[counter].ImportConflictWorkSpaceInfo;
                           // When the reply is not confirmed, workspace conflicts are left as they
                           // are and no notice is sent for them.
                           if (conflictFeedbackReply.Confirmed)
                           {
                               // Workspace answers are matched by NewInstanceName rather than by
                               // position in ResolvedList.
                               var resolvedInfo = conflictFeedbackReply.ResolvedList.FirstOrDefault(item => item.NewInstanceName == conflictInfo.NewInstanceName);
                               workSpaceRecord.Action = resolvedInfo.Action;

                               if (resolvedInfo.Action != "Skip")
                               {
                                   // For Create, the workspace is imported under the new name
                                   // given in its conflict info.
                                   if (workSpaceRecord.Action == "Create")
                                   {
                                       workSpaceRecord.WorkspaceIdentifier = conflictWorkSpaces[counter].ImportConflictWorkSpaceInfo.NewInstanceName;
                                   }

                                   workSpaceRecord.Import(importResult, instanceToWorkSpaceMap);
                               }
                           }
                       }
                       var interfaceRecordsArePendingToProcess = new List<ApplicationInterfaceLinkRecord>();

                       for (int counter = 0; counter < listOfConflictInstances.Count; counter++)
                       {
                           var conflictInstanceRecord = listOfConflictingInstances[counter].ApplicationInstanceRecord;
                           // An unconfirmed reply or a Skip answer sends the instance to the skip
                           // branch; ResolvedList[counter] assumes the reply keeps the request
                           // order.
                           if (conflictFeedbackReply.Confirmed && conflictFeedbackReply.ResolvedList[counter].Action != "Skip")
                           {
                               conflictInstanceRecord.InstanceAction = conflictFeedbackReply.ResolvedList[counter].Action;

                               // The parent folder is opened by the key stored with the conflict
                               // and becomes the target folder for Import.
                               var instanceFolder = SvcExecutionContext.Current.DataProvider.Open<ApplicationFolder>(listOfConflictingInstances[counter].ParentKey);

                               //after resolving of conflict we need to create new instance. if this instance is linked to interface also then we need to link interface so need to define some flag
                               conflictInstanceRecord.IsImportAfterConflict = true;

                               string oldInstanceIdentifier = listOfConflictingInstances[counter].ImportConflictInstanceInfo.OldInstanceIdentifier;
                               var pair = new KeyValuePair<string, string>(oldInstanceIdentifier, conflictInstanceRecord.RootRecord.TemplateIdentifier);
                               List<AssetWorkspaceInstanceRecord> assetWorkspaceInstanceRecords;
                               // TryGetValue leaves the list null when the old identifier and
                               // template pair has no workspace entries.
                               instanceToWorkSpaceMap.TryGetValue(pair, out assetWorkspaceInstanceRecords);
                               // The workspace records found above go into Import, so the instance
                               // is handled together with its workspace entries in this call.
                               conflictInstanceRecord.Import(instanceFolder, listOfLinkedInstances, importResult, null, null, assetWorkspaceInstanceRecords, false);

                               if (conflictInstanceRecord.InstanceUpdated)
                               {
                                   // Only assigned instances are reported back to the caller as
                                   // modified.
                                   if (conflictInstanceRecord.ApplicationInstance.IsAssigned)
                                   {
                                       modifiedInstances.Add(conflictInstanceRecord.ApplicationInstance);
                                   }
                               }

                               // we need to prevent sharing of assets to AssetWorkspace from both import conflicting instance path and CreateAssetWorkSpace method.
                               instanceToWorkSpaceMap.Remove(pair);
                           }
                           else
                           {
                               // Increments the Skipped counter and sends a skip notice for this
                               // instance.
                               SendSkipNotification(importResult, conflictInstanceRecord);

                               foreach (var interfaceLinkRecord in conflictInstanceRecord.InterfaceLinkRecords)
                               {
                                   // An interface link shared by several skipped instances is
                                   // reported once, tracked through
                                   // interfaceRecordsArePendingToProcess.
                                   if (!interfaceRecordsArePendingToProcess.Contains(interfaceLinkRecord))
                                   {
                                       // The source is named by path and instance, e.g. SourcePath
                                       // "Plant\Area1" and SourceInstanceName "Pump1" give
                                       // "Plant\Area1\Pump1".
                                       interfaceLinkRecord.NotifyLinkCreationSkipped(interfaceLinkRecord.SourcePath + "\\" + interfaceLinkRecord.SourceInstanceName, importResult.LinksSummaryInfo, "Update", string.Empty);
                                       interfaceRecordsArePendingToProcess.Add(interfaceLinkRecord);
                                   }
                               }
                           }
                       }
                        //Disable Audit Activity if import operation is lengthy 
                        SvcExecutionContext.Current.AuditProvider.DisableLongOperation();
                   });
            }
            catch (OperationTimedOutException)
            {
                // Each timeout skip notice runs in its own transaction. Workspace conflicts get no
                // notice here, and modifiedInstances is returned empty.
                for (int counter = 0; counter < listOfConflictInstances.Count; counter++)
                {
                    scope.ExecuteTransaction(
                       () => SendSkipNotification(importResult, listOfConflictInstances.ElementAt(counter).ApplicationInstanceRecord));
                }
            }

            return modifiedInstances;
        }

        public static void SendItemLockedNotification(IMultiCommitContextScope scope, string identifier, string fullPath, string entityType)
        {
            // The message names the locked item, and the notification is sent in its own
            // transaction through the scope.
            string message = string.Format(CultureInfo.InvariantCulture, "Import is not successful - {0} locked for modification", identifier);
            scope.ExecuteTransaction(() => NotificationHelper.SendNotification("Import", fullPath, message, entityType, false));
        }

        public static void SendHeaderRowNotification(IMultiCommitContextScope scope, string fullPath, string entityType)
        {
            string message = "Import";
            // Sends the start notification and sets the audit progress to In-Progress in one
            // transaction.
            scope.ExecuteTransaction(() =>
           {
               NotificationHelper.SendNotification("Import", fullPath, message, entityType, true);
               SvcExecutionContext.Current.AuditProvider.Progress("In-Progress");
           });

            message = string.Format(CultureInfo.InvariantCulture, "The action {0} for {1} has been aborted.", "Import", entityType);
            // AbortAction is only stored here. The lambda captures the message variable, which now
            // holds the aborted text, so that text is what gets sent if the scope aborts.
            scope.AbortAction = () => NotificationHelper.SendNotification("Import", fullPath, message, entityType, false);
        }

        private static void SendSkipNotification(ImportResult importResult, ApplicationInstanceRecord conflictInstanceRecord)
        {
            importResult.InstancesSummaryInfo.Skipped++;
            // Builds the skip text, e.g. identifier Pump1, template PumpTemplate and version 3
            // give "Pump1 (PumpTemplate [3]) is skipped", sent under ParentPath\Pump1.
            string instRecord = string.Format(CultureInfo.InvariantCulture, "{0} ({1} [{2}])", conflictInstanceRecord.RootRecord.Identifier, conflictInstanceRecord.RootRecord.TemplateIdentifier, conflictInstanceRecord.RootRecord.TemplateVersion);
            string message = string.Format(CultureInfo.InvariantCulture, "{0} is skipped", instRecord);
            NotificationHelper.SendNotification("Create", conflictInstanceRecord.ParentPath + "\\" + conflictInstanceRecord.RootRecord.Identifier, message, "Instance", false);
        }

        public static void AddExistingInstancesToImportedWorkspaces(IMultiCommitContextScope scope, Dictionary<KeyValuePair<string, string>, List<AssetWorkspaceInstanceRecord>> instanceToWorkSpaceMap, ImportResult importResult)
        {
            scope.ExecuteTransaction(
                    () =>
                    {
                        // Every remaining map entry is handled in the one transaction opened
                        // above.
                        foreach (var record in instanceToWorkSpaceMap)
                        {
                            // Scans all instances for the first one matching both the identifier
                            // and the template identifier; with no match, the entry's records go
                            // to the warning branch.
                            var applicationInstance = SvcExecutionContext.Current.DataProvider.All<ApplicationInstance>().FirstOrDefault(item => item.Identifier == record.Key.Key && item.TemplateIdentifier == record.Key.Value);
                            if (applicationInstance != null)
                            {
                                foreach (AssetWorkspaceInstanceRecord workSpaceInstanceRecord in record.Value)
                                {
                                    var workSpaces = SvcExecutionContext.Current.DataProvider.Open<AssetWorkSpace>(workSpaceInstanceRecord.WorkspaceKey);
                                    // A workspace key that no longer opens is passed over without
                                    // any notice.
                                    if (workSpaces != null)
                                    {
                                        // The Contains check keeps the instance from being listed
                                        // twice in the same workspace.
                                        if (!workSpaces.ApplicationInstances.Contains(applicationInstance))
                                        {
                                            workSpaces.ApplicationInstances.Add(applicationInstance);
                                        }
                                        // Position is an optionally quoted "x,y" pair, e.g.
                                        // "\"12.5,40\"" trims to 12.5,40 and splits into "12.5"
                                        // and "40".
                                        string[] position = workSpaceInstanceRecord.Position?.Trim('"')?.Split(',');
                                        double x;
                                        double y;
                                        Position newPosition = new Position(0.0, 0.0);
                                        // Anything other than exactly two parsable numbers,
                                        // including a null Position, keeps the (0, 0) default.
                                        if (position != null && position.Length == 2 && double.TryParse(position[0], out x) && double.TryParse(position[1], out y))
                                        {
                                            newPosition = new Position(x, y);
                                        }
                                        // Stores the instance key with its position and the
                                        // disabled and unlinked filter flags from the record.
                                        workSpaces.InstancesPostionData.Add(new LinkedInstancePosition(applicationInstance.Key, newPosition, workSpaceInstanceRecord.IsDisabledFiltered, workSpaceInstanceRecord.IsUnlinkedFiltered));
                                    }
                                }
                            }
                            else
                            {
                                foreach (var workSpaceRecord in record.Value)
                                {
                                    if (workSpaceRecord != null)
                                    {
                                        // A missing instance adds one warning for each workspace
                                        // record and notifies under InstanceLocation combined with
                                        // the identifier.
                                        importResult.InstancesSummaryInfo.Warnings++;
                                        string instRecord = string.Format(CultureInfo.InvariantCulture, "{0} ({1})", workSpaceRecord.InstanceIdentifier, workSpaceRecord.TemplateIdentifier);
                                        string message = string.Format(CultureInfo.InvariantCulture, "{0} is not added to Workspace {1}", instRecord, workSpaceRecord.WorkspaceIdentifier);
                                        NotificationHelper.SendNotification("Add to Workspace", Path.Combine(workSpaceRecord.InstanceLocation, workSpaceRecord.InstanceIdentifier), message, "Instance", false);
                                    }
                                }
                            }
                        }
                    });
        }

        /// <summary>
        /// Keeps only the Value part of each deserialized entry, in the order the formatter returns
        /// them.
        /// </summary>
        public static IList<IExternalizable> Deserialize(IFormatter formatter)
        {
            try
            {
                return formatter.DeserializeAll().Select(d => d.Value).ToList();
            }
            catch (XmlException e)
            {
                // XML parse errors keep their line and position in the message. This catch must
                // come before the general one to be reached, and any other failure is wrapped with
                // its own message, so callers only need to catch InvalidXmlFileException.
                throw new InvalidXmlFileException(string.Format(CultureInfo.InvariantCulture, "Unable to process the xml file at the following location \nLine: {0}\nPosition: {1}", e.LineNumber, e.LinePosition));
            }
            catch (Exception e)
            {
                //Note: If file is invalid , Desearlize will fail
                throw new InvalidXmlFileException(e.Message);
            }
        }
    }
}
