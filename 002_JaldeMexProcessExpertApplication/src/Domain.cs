/*
 * Keeps application folders ordered under one parent, carries interface links across a paste, and
 * checks the application size license out against the stored instance count. Reorder picks a
 * target index through one of two helpers that share a canReorder flag, renumbers the
 * GraphicalLocation rows of the siblings, and then moves the folder within its parent.
 * ExternalizeLinks reads links from existing instances into their paste records, and
 * InternalizeLinks reads those records back to link the instances they map to. After a system
 * restore, the instance count is checked out under the feature name and release chosen by
 * GetAppSizeLicenseFeatureNameAndVersion.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using JaldeMex.ProcessExpert.FoundationEssentials.Messaging;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Instantiation;

namespace JaldeMex.ProcessExpert.Application
{
    /// <summary>
    /// Domain class which defines the methods on the Instantiation entities
    /// </summary>
    public static class Domain
    {
        /// <summary>
        /// Moves a folder among its siblings, either into the row of a target folder (createNewRow
        /// false) or as a new row right after the row of the folder named by lastRowIdentifier
        /// (createNewRow true).
        /// </summary>
        public static void Reorder(ApplicationFolder folder, ApplicationFolder newParent, bool addAfter, string lastRowIdentifier, bool createNewRow)
        {
            bool canReorder = true;
            // Each helper changes GraphicalLocation values only on the path where it leaves
            // canReorder true, so row numbers are already updated before the list move below.
            int newIndex = createNewRow
                               ? FindIndexForNewRow(folder, newParent, lastRowIdentifier, ref canReorder)
                               : FindIndex(folder, newParent, addAfter, ref canReorder);
            // A false flag means the target lies under a different parent, or the named row folder
            // was not found among the siblings, so the folder keeps both its place and its row.
            if (!canReorder)
            {
                return;
            }
            // An index one past the last sibling is pulled back to the last valid position; with 5
            // siblings an index of 5 becomes 4.
            if (newIndex == folder.Parent.Folders.Count)
            {
                newIndex--;
            }

            folder.Parent.MoveExistingFolder(folder, newIndex);
        }
        /// <summary>
        /// Computes the list index and row for placing the folder as a new row. An empty
        /// lastRowIdentifier means the first row; otherwise the new row goes directly after the row
        /// of the named sibling.
        /// </summary>
        private static int FindIndexForNewRow(ApplicationFolder folder, ApplicationFolder newParent, string lastRowIdentifier, ref bool canReorder)
        {
            int newIndex = 0;
            if (string.IsNullOrEmpty(lastRowIdentifier))
            {
                // Every sibling with a row of 0 or more, the folder itself included, moves down
                // one row. The folder alone is then put back at row 0 and index 0, so rows 0, 1, 2
                // become 1, 2, 3 with the folder at 0.
                UpdateGraphicalLocationOnReorder(folder, -1);
                folder.GraphicalLocation = 0;
                return newIndex;
            }

            // The row folder is looked up by Identifier only among the moving folder's own
            // siblings; a miss leaves it null and falls to the else branch.
            ApplicationFolder lastRowFolder = folder.Parent.Folders.OfType<ApplicationFolder>().FirstOrDefault(o => o.Identifier == lastRowIdentifier);
            if (lastRowFolder != null && folder.Parent.Identifier == lastRowFolder.Parent.Identifier && folder.Parent.FullPath == lastRowFolder.Parent.FullPath)
            {
                int nextHighGraphicalLocation = lastRowFolder.GraphicalLocation;
                // The last sibling in the target row, other than the moving folder, marks the end
                // of that row in list order. The moving folder is excluded so its own slot is
                // never taken as the row end.
                Folder lastElement = lastRowFolder.Parent.Folders.LastOrDefault(o =>
                  {
                      var applicationFolder = o as ApplicationFolder;
                      return applicationFolder != null
                             && applicationFolder.Identifier != folder.Identifier
                             && applicationFolder.GraphicalLocation == nextHighGraphicalLocation;
                  });
                int currentFolderIndex = folder.Parent.Folders.IndexOf(folder);
                // The index is read from newParent's parent list. If lastElement is null, IndexOf
                // yields -1, which gives newIndex 0 below.
                int lastRowIndex = newParent.Parent.Folders.IndexOf(lastElement);

                // A folder sitting before the row end takes the row end's index, and one sitting
                // after it takes the next index. With the row end at 4, a folder at 1 gets 4 and a
                // folder at 7 gets 5.
                if (currentFolderIndex <= lastRowIndex)
                {
                    newIndex = lastRowIndex;
                }
                else
                {
                    newIndex = lastRowIndex + 1;
                }

                // Rows after the target row shift down by one to open a gap, which the folder then
                // fills. With target row 2, rows 3 and 4 become 4 and 5, and the folder gets 3.
                UpdateGraphicalLocationOnReorder(folder, nextHighGraphicalLocation);
                folder.GraphicalLocation = nextHighGraphicalLocation + 1;
            }
            else
            {
                canReorder = false;
            }

            return newIndex;
        }

        /// <summary>
        /// Increments GraphicalLocation of every ApplicationFolder in the folder's parent, the
        /// folder itself included, whose row is strictly greater than graphicalLocation. Passing -1
        /// therefore shifts all rows that are 0 or more.
        /// </summary>
        private static void UpdateGraphicalLocationOnReorder(ApplicationFolder folder, int graphicalLocation)
        {
            foreach (var applicationFolder in folder.Parent.Folders.ToList().OfType<ApplicationFolder>().Where(applicationFolder => applicationFolder.GraphicalLocation > graphicalLocation))
            {
                applicationFolder.GraphicalLocation++;
            }
        }

        /// <summary>
        /// Computes the list index for dropping the folder before or after targetFolder, and copies
        /// the target's GraphicalLocation so both end up in the same row.
        /// </summary>
        private static int FindIndex(ApplicationFolder folder, ApplicationFolder targetFolder, bool addAfter, ref bool canReorder)
        {
            int newIndex = 0;
            if (folder.Parent.Identifier == targetFolder.Parent.Identifier &&
                folder.Parent.FullPath == targetFolder.Parent.FullPath)
            {
                int currentFolderIndex = folder.Parent.Folders.IndexOf(folder);
                newIndex = targetFolder.Parent.Folders.IndexOf(targetFolder);
                folder.GraphicalLocation = targetFolder.GraphicalLocation;

                // The target index is adjusted by the side of the drop and the direction of the
                // move. With the target at 3, a folder at 5 goes to 4 when added after and to 3
                // when added before, while a folder at 1 goes to 3 when added after and to 2 when
                // added before.
                if (addAfter && currentFolderIndex > newIndex)
                {
                    newIndex++;
                }

                else if (!addAfter && currentFolderIndex < newIndex)
                {
                    newIndex--;
                }
            }
            else
            {
                canReorder = false;
            }

            return newIndex;
        }

        /// <summary>
        /// Set required link information on respective source and destination instances.
        /// </summary>
        /// <param name="linkedInstances">Linked instances which is retained while pasting in a different system</param>
        public static void ExternalizeLinks(Dictionary<ApplicationInstance, Transient.PasteRecords.PasteApplicationInstanceRecord> linkedInstances)
        {
            // A link between two instances in the dictionary is met once from each end, so handled
            // links are kept here to record each one only once.
            List<InterfaceLink> processedLinks = new List<InterfaceLink>();
            foreach (var instance in linkedInstances)
            {
                foreach (var link in instance.Key.InterfaceLinks)
                {
                    if (processedLinks.Contains(link))
                    {
                        continue;
                    }

                    processedLinks.Add(link);
                    Instance opposite = link.SourceInstance == instance.Key ? link.DestinationInstance : link.SourceInstance;
                    // Links to instances outside the dictionary get no record on either side.
                    if (!linkedInstances.ContainsKey((ApplicationInstance)opposite))
                    {
                        continue;
                    }

                    // Each record stores the link together with its own end, so both paste records
                    // describe the same link from their own side.
                    instance.Value.AddLinkRecord(link, instance.Key);
                    linkedInstances[(ApplicationInstance)opposite].AddLinkRecord(link, opposite);
                }
            }
        }

        /// <summary>
        /// Set interface link on instances by using their link information, which is stored in paste records.
        /// </summary>
        /// <param name="listOfInstanceRecords">Paste records corresponding to the pasted instances.</param>
        public static void InternalizeLinks(Dictionary<Transient.PasteRecords.PasteApplicationInstanceRecord, ApplicationInstance> listOfInstanceRecords)
        {
            // Tracks link records already used on both ends, so the mirrored record in the
            // destination cannot create the same link a second time.
            List<Instantiation.Transient.PasteRecords.PasteLinkRecord> processedLinkRecords = new List<Instantiation.Transient.PasteRecords.PasteLinkRecord>();
            foreach (var record in listOfInstanceRecords)
            {
                foreach (var sourceLinkRecord in record.Key.Links)
                {
                    if (processedLinkRecords.Contains(sourceLinkRecord))
                    {
                        continue;
                    }

                    processedLinkRecords.Add(sourceLinkRecord);
                    // The destination is matched on both TemplateIdentifier and Identifier; a link
                    // whose other end is not among these records is skipped.
                    Transient.PasteRecords.PasteApplicationInstanceRecord destinationRecord = listOfInstanceRecords.Keys.FirstOrDefault(p => p.TemplateIdentifier == sourceLinkRecord.DestinationInstanceTemplateIdentifier && p.Identifier == sourceLinkRecord.DestinationInstanceIdentifier);
                    if (destinationRecord == null)
                    {
                        continue;
                    }

                    Instantiation.Transient.PasteRecords.PasteLinkRecord linkRecord = sourceLinkRecord;
                    // Picks the destination's records whose instance identifiers, interface
                    // identifiers and interface paths are the exact swap of this record, i.e. the
                    // same link seen from the other end. The query is deferred and only runs when
                    // the helper enumerates it.
                    var destinationLinkRecords =
                        destinationRecord.Links.Where(
                            i =>
                            i.SourceInstanceIdentifier == linkRecord.DestinationInstanceIdentifier &&
                            i.DestinationInstanceIdentifier == linkRecord.SourceInstanceIdentifier &&
                            i.SourceInterfaceIdentifier == linkRecord.DestinationInterfaceIdentifier &&
                            i.DestinationInterfaceIdentifier == linkRecord.SourceInterfaceIdentifier &&
                            i.SourceInterfacePath == linkRecord.DestinationInterfacePath &&
                            i.DestinationInterfacePath == linkRecord.SourceInterfacePath);

                    GetDestinationLinkRecord(listOfInstanceRecords, destinationLinkRecords, processedLinkRecords, destinationRecord, record, sourceLinkRecord);
                }
            }
        }

        /// <summary>
        /// Gets the destination link record and creates link if applicable
        /// </summary>
        /// <param name="listOfInstanceRecords">List of instances being pasted</param>
        /// <param name="destinationLinkRecords">Link records for the destination instance</param>
        /// <param name="processedLinkRecords">List of records for which links have been already established</param>
        /// <param name="destinationRecord">Destination instance record</param>
        /// <param name="record">Source instance record</param>
        /// <param name="sourceLinkRecord">Source link record</param>
        [SuppressMessage("PESRules.PESStyleRules", "SE4000:MaxMethodParameters", Justification = "Reviewed. Suppression is OK here.")]
        private static void GetDestinationLinkRecord(Dictionary<Transient.PasteRecords.PasteApplicationInstanceRecord, ApplicationInstance> listOfInstanceRecords, IEnumerable<Instantiation.Transient.PasteRecords.PasteLinkRecord> destinationLinkRecords,
                                                     List<Instantiation.Transient.PasteRecords.PasteLinkRecord> processedLinkRecords,
                                                     Transient.PasteRecords.PasteApplicationInstanceRecord destinationRecord,
                                                     KeyValuePair<Transient.PasteRecords.PasteApplicationInstanceRecord, ApplicationInstance> record,
                                                     Instantiation.Transient.PasteRecords.PasteLinkRecord sourceLinkRecord)
        {
            // No link is created when the destination has no mirrored record; otherwise each
            // unprocessed mirror is marked processed and triggers one creation attempt.
            foreach (var destinationLink in destinationLinkRecords)
            {
                if (processedLinkRecords.Contains(destinationLink))
                {
                    continue;
                }

                processedLinkRecords.Add(destinationLink);
                ApplicationInstance destinationInstance = listOfInstanceRecords[destinationRecord];
                // Both interfaces are resolved on the pasted instances by the identifier and full
                // path taken from the source link record; a missing match yields null and is
                // passed on as is.
                InstanceInterface sourceInterface = record.Value.ExposedInterfaces.FirstOrDefault(k => k.Identifier == sourceLinkRecord.SourceInterfaceIdentifier && k.FullPath == sourceLinkRecord.SourceInterfacePath);
                InstanceInterface destinationInterface = destinationInstance.ExposedInterfaces.FirstOrDefault(a => a.Identifier == sourceLinkRecord.DestinationInterfaceIdentifier && a.FullPath == sourceLinkRecord.DestinationInterfacePath);
                TryCreateLink(record.Value, sourceInterface, destinationInstance, destinationInterface);
            }
        }

        /// <summary>
        /// Creates the link only when Instantiation.Domain.CanCreateInterfaceLink allows it,
        /// discarding its notification message, and after creating it calls Unload(false) on both
        /// instances.
        /// </summary>
        private static void TryCreateLink(Instance sourceInstance, InstanceInterface sourceInterface, Instance destinationInstance, InstanceInterface destinationInterface)
        {
            string notificationMessage;
            if (!Instantiation.Domain.CanCreateInterfaceLink(sourceInstance, sourceInterface, destinationInstance, destinationInterface, out notificationMessage, true))
            {
                return;
            }

            Instantiation.Domain.TryCreateInterfaceLink(sourceInstance, sourceInterface, destinationInstance, destinationInterface);
            sourceInstance.Unload(false);
            destinationInstance.Unload(false);
        }

        /// <summary>
        /// Event for updating the instance count in the server.
        /// </summary>
        /// <param name="system">System receiving the event</param>
        /// <param name="notification">Notification delivered to the event receiver</param>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Scope = "member", Justification = "Ok")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "notification", Justification = "notification not required but added because of structure of event subscriber")]
        [Subscribe(Source = typeof(Systems.PeSystem), Message = typeof(Systems.AfterSystemRestore))]
        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", Scope = "member", Justification = "Ok")]
        static void UpdateInstanceCount(Systems.PeSystem system, Systems.AfterSystemRestore notification)
        {
            // The data provider is pointed at the restored system's namespace before counting, so
            // the count covers that system's ApplicationInstance records.
            SvcExecutionContext.Current.DataProvider.Database = system.Namespace;
            int existingInstanceCount = SvcExecutionContext.Current.DataProvider.All<ApplicationInstance>().Count();
            // With no instances, nothing is checked out.
            if (existingInstanceCount > 0)
            {
                List<string> listOfNameAndVersion = Domain.GetAppSizeLicenseFeatureNameAndVersion();
                // The checkout carries the feature name and release from index 0 and 1 of the
                // helper's list, an empty host id, the current count and the server-start checkout
                // type. The result of CheckoutFeature is ignored.
                Application.Licensing.CheckoutApplicationFeatureDescription checkoutDescription = new Application.Licensing.CheckoutApplicationFeatureDescription()
                {
                    FeatureName = listOfNameAndVersion[0],
                    FeatureVersion = listOfNameAndVersion[1],
                    HostId = Guid.Empty,
                    InstanceCount = existingInstanceCount,
                    ExecutionType = Application.Licensing.CheckoutType.InstanceCheckoutOnServerStart
                };
                SvcExecutionContext.Current.ServiceHub.LicenseManager.CheckoutFeature(checkoutDescription);
            }
        }

        /// <summary>
        /// retrieves application size license feature name and version
        /// </summary>
        /// <returns>List containing the name and version of a licensed feature</returns>
        public static List<string> GetAppSizeLicenseFeatureNameAndVersion()
        {
            // Starts from the regular size feature and switches to the trial feature only if a
            // trial license for it is checked out at the same release.
            string featureName = "EUS_APP_Size";
            string currentRelease = "04.70";
            bool trialLicenseAvailable = false;
            // The license manager comes from the current execution context's service hub when one
            // is set, and otherwise from the platform service hub singleton.
            if (SvcExecutionContext.Current.ServiceHub != null)
            {
                trialLicenseAvailable = SvcExecutionContext.Current.ServiceHub.LicenseManager.IsTrialLicenseCheckedoutForFeature("EUS_APP_TRIAL_Size", "04.70");
            }
            else
            {
                trialLicenseAvailable = FoundationServices.PlatformServiceHub.Instance.LicenseManager.IsTrialLicenseCheckedoutForFeature("EUS_APP_TRIAL_Size", "04.70");
            }
            if (trialLicenseAvailable)
            {
                featureName = "EUS_APP_TRIAL_Size";
            }

            // Callers read the feature name at index 0 and the release at index 1.
            List<string> listOfNameAndVersion = new List<string>() { featureName, currentRelease };
            return listOfNameAndVersion;
        }
    }
}
