/*
 * Imports hardware mappings for one executable from a CSV file. ImportHardwareMapping opens and
 * locks the executable and has the database stage the CSV rows under the executable's key. It then
 * checks the header result, loads the staged rows, resolves each row against the mappable hardware
 * interfaces and the target project's facet interfaces, and marks rows invalid or duplicate.
 * UpdateMappings then fails, imports directly, or asks the user first, and ImportMappings turns
 * the surviving rows into create, move, swap and delete operations, with counters shared across
 * the helpers feeding a final summary notification. The fields are filled in call order
 * (executable, project facets, staged rows, hardware list), so the private steps must run in the
 * sequence ImportHardwareMapping uses, and its finally block asks the database to clean the staged
 * rows.
 */
#pragma warning disable 720, 721, 1720, 1721
namespace JaldeMex.ProcessExpert.Executable
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using Commands;
    using Commands.Arguments;
    using Core;
    using Core.Enums;
    using Core.Helper;
    using Data;
    using Data.Sql;
    using FoundationEssentials.DataContracts;
    using FoundationEssentials.Exceptions;
    using FoundationEssentials.Services;
    using Instantiation;
    using Project;
    using Queries;
    using Source.Feedback;
    using Topology;
    using Transient;
    using JaldeMex.ProcessExpert.Executable.Feedback;

    /// <summary>
    /// The import mapping helper.
    /// </summary>
    public class ImportMappingHelper
    {
        /// <summary>
        /// The project facets.
        /// </summary>
        private Dictionary<AssignmentInterface, ProjectFacet> projectFacets;

        /// <summary>
        /// The executable.
        /// </summary>
        private Executable executable;

        /// <summary>
        /// The import hardware mapping data.
        /// </summary>
        private List<ImportHardwareMappingData> importHardwareMappingData;

        /// <summary>
        /// The all hardware devices.
        /// </summary>
        private List<HardwareData> allHardwareDevices;

        /// <summary>
        /// The import hardware mapping args.
        /// </summary>
        private ImportHardwareMappingArgs importHardwareMappingArgs;

        /// <summary>
        /// The updated mappingsCount.
        /// </summary>
        private int updatedMappingsCount;

        /// <summary>
        /// The deleted mappingsCount.
        /// </summary>
        private int deletedMappingsCount;

        /// <summary>
        /// The created mappingsCount.
        /// </summary>
        private int createdMappingsCount;

        /// <summary>
        /// The target.
        /// </summary>
        private object target;

        /// <summary>
        /// Validates if headers are correct for csv.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <returns>Returns boolean.</returns>
        private ImportMappingResult ValidateCsvSchema(Context context)
        {
            // Starts as a success; only a staged row carrying a FailedReason turns it into a
            // failure below.
            var result = new ImportMappingResult { IsSuccess = true, ReasonForFailure = string.Empty };
            // Hands the CSV path and the executable key to the ImportCSV procedure, which stages
            // the rows under that key; GetImportMappingData reads them back with the same key
            // string.
            var importResult = context.Call<string>("System.ImportHardwareMappingCsv", "ImportCSV", this.importHardwareMappingArgs.CsvFilePath, this.executable.Key.ToString());

            // Only a return of "0" leads to inspecting the staged rows for a header failure; any
            // other return leaves the result successful.
            if (importResult == "0")
            {
                List<ImportHardwareMappingData> data = this.GetImportMappingData(this.executable.Key.ToString());
                // GetRecords stops reading at the first row with a FailedReason and keeps it, so
                // this finds that row, which is the last one in the list.
                ImportHardwareMappingData importMappingDataHeader = data.FirstOrDefault(p => !string.IsNullOrEmpty(p.FailedReason));

                string failedReason = string.Empty;

                if (importMappingDataHeader != null)
                {
                    // Each known failure code is turned into a sentence fragment that completes
                    // "Import not successful because ..."; an unrecognised code is left unchanged
                    // on the row and is what the notification below shows.
                    if (importMappingDataHeader.FailedReason == "Headerinvalid")
                    {
                        // For a bad header the message lists each staged column value that differs
                        // from its expected header name, e.g. a header cell "HWInstanc" yields "of
                        // missing or incorrect column header(s). 'HWInstanc', ".
                        failedReason = this.CreateErrorMsgFromHardwareMappingData(data);
                        // Trim removes the trailing space and TrimEnd the comma left by the last
                        // appended value, so the example becomes "... header(s). 'HWInstanc'".
                        failedReason = failedReason.Trim().TrimEnd(',');
                        importMappingDataHeader.FailedReason = failedReason;
                    }
                    else if (importMappingDataHeader.FailedReason == "incorrectnumberofcolumns")
                    {
                        failedReason = "of missing or incorrect column header(s). ";
                        importMappingDataHeader.FailedReason = failedReason;
                    }
                    else if (importMappingDataHeader.FailedReason == "of missing comma separators")
                    {
                        failedReason = "of missing comma separators.";
                        importMappingDataHeader.FailedReason = failedReason;
                    }
                    else if (importMappingDataHeader.FailedReason == "Duplicatecolumns")
                    {
                        failedReason = "of duplicate columns in header(s).";
                        importMappingDataHeader.FailedReason = failedReason;
                    }

                    // The notification uses the fragment stored back on the row, so it reads e.g.
                    // "Import not successful because of duplicate columns in header(s).".
                    var failureMessage = string.Format(CultureInfo.InvariantCulture, "Import not successful because {0}", importMappingDataHeader.FailedReason);
                    NotificationHelper.SendNotification("Import Mappings", this.executable.EntityFullPath, failureMessage, this.executable.EntityType, false);
                    SvcExecutionContext.Current.ServiceHub.Logger.Info(failureMessage);
                    // Ends the long-running audit operation and marks it failed before returning;
                    // ImportHardwareMapping then skips every later import step for this result.
                    SvcExecutionContext.Current.AuditProvider.DisableLongOperation();
                    result.IsSuccess = false;
                    SvcExecutionContext.Current.AuditProvider.Failed("Not successful");
                    result.ReasonForFailure = string.Format(CultureInfo.InvariantCulture, "Import not successful because {0}", failedReason);
                }
            }

            return result;
        }

        /// <summary>
        /// The create error message from hardware mapping data.
        /// </summary>
        /// <param name="hardwareMappingData"> The hardware mapping data.</param>
     /// <returns>Returns error messages.</returns>
        private string CreateErrorMsgFromHardwareMappingData(IEnumerable<ImportHardwareMappingData> hardwareMappingData)
        {
            // isTruePresent records that a row with an empty field cut the scan short, in which
            // case only the generic fragment is returned, without any listed values.
            var isTruePresent = false;
            var stringBuilder = new StringBuilder();
            // The builder starts with the generic fragment; each column value that is not its
            // expected header name is appended after it in the form 'value', .
            stringBuilder.Append("of missing or incorrect column header(s). ");
            var errorMessage = stringBuilder.ToString();
            foreach (var importHardwareMappingData in hardwareMappingData)
            {
                // A row is only inspected when all nine columns hold text; the first row with any
                // empty column stops the loop and the generic fragment is used instead.
                if (IsHardwareMappingDataNotNullOrEmpty(importHardwareMappingData))
                {
                    // Header names are compared case-insensitively, so "hwinstance" is accepted as
                    // the HWInstance column.
                    if (!string.Equals(importHardwareMappingData.HardwareInstance, "HWInstance", StringComparison.OrdinalIgnoreCase))
                    {
                        stringBuilder.AppendFormat("'{0}', ", importHardwareMappingData.HardwareInstance);
                    }

                    if (!string.Equals(importHardwareMappingData.HardwareTemplate, "HWTemplate", StringComparison.OrdinalIgnoreCase))
                    {
                        stringBuilder.AppendFormat("'{0}', ", importHardwareMappingData.HardwareTemplate);
                    }

                    if (!string.Equals(importHardwareMappingData.HardwareMappingIf, "HWMappingInterface", StringComparison.OrdinalIgnoreCase))
                    {
                        stringBuilder.AppendFormat("'{0}', ", importHardwareMappingData.HardwareMappingIf);
                    }

                    if (!string.Equals(importHardwareMappingData.HardwareMappingType, "HWInterfaceType", StringComparison.OrdinalIgnoreCase))
                    {
                        stringBuilder.AppendFormat("'{0}', ", importHardwareMappingData.HardwareMappingType);
                    }

                    if (!string.Equals(importHardwareMappingData.ProjectFacetInstance, "AppInstance", StringComparison.OrdinalIgnoreCase))
                    {
                        stringBuilder.AppendFormat("'{0}', ", importHardwareMappingData.ProjectFacetInstance);
                    }

                    if (!string.Equals(importHardwareMappingData.ProjectFacet, "AppFacet", StringComparison.OrdinalIgnoreCase))
                    {
                        stringBuilder.AppendFormat("'{0}', ", importHardwareMappingData.ProjectFacet);
                    }

                    if (!string.Equals(importHardwareMappingData.ProjectFacetType, "AppTemplate", StringComparison.OrdinalIgnoreCase))
                    {
                        stringBuilder.AppendFormat("'{0}', ", importHardwareMappingData.ProjectFacetType);
                    }

                    if (!string.Equals(importHardwareMappingData.FacetInterface, "AppMappingInterface", StringComparison.OrdinalIgnoreCase))
                    {
                        stringBuilder.AppendFormat("'{0}', ", importHardwareMappingData.FacetInterface);
                    }

                    if (!string.Equals(importHardwareMappingData.FacetInterfaceType, "AppInterfaceType", StringComparison.OrdinalIgnoreCase))
                    {
                        stringBuilder.AppendFormat("'{0}', ", importHardwareMappingData.FacetInterfaceType);
                    }
                }
                else
                {
                    errorMessage = "of missing or incorrect column header(s). ";
                    isTruePresent = true;
                    break;
                }
            }

            if (!isTruePresent)
            {
                errorMessage = stringBuilder.ToString();
            }

            return errorMessage;
        }

        /// <summary>
        /// validates if import mapping data is empty or null.
        /// </summary>
        /// <param name="mappingData">
        /// The import hardware mapping data.
        /// </param>
     /// <returns>Returns true or false.</returns>
        private static bool IsHardwareMappingDataNotNullOrEmpty(ImportHardwareMappingData mappingData)
        {
            // True only when all nine CSV columns are non-empty; a null and an empty value are
            // treated alike.
            return !string.IsNullOrEmpty(mappingData.HardwareInstance) &&
                         !string.IsNullOrEmpty(mappingData.HardwareTemplate) &&
                         !string.IsNullOrEmpty(mappingData.HardwareMappingIf) &&
                         !string.IsNullOrEmpty(mappingData.HardwareMappingType) &&
                         !string.IsNullOrEmpty(mappingData.ProjectFacetInstance) &&
                         !string.IsNullOrEmpty(mappingData.ProjectFacet) &&
                         !string.IsNullOrEmpty(mappingData.ProjectFacetType) &&
                         !string.IsNullOrEmpty(mappingData.FacetInterface) &&
                         !string.IsNullOrEmpty(mappingData.FacetInterfaceType);
        }

        /// <summary>
        /// The validate mappings.
        /// </summary>
        private void ValidateMappings()
        {
            // Rebuilds the hardware interface list on each call from the devices that the
            // GetCompatibleDataForHardwareMapping command reports as mappable for this executable.
            this.allHardwareDevices = new List<HardwareData>();
            IList<Device> mappableDevices = ((ResultObject<HardwareMappingInfoResult>)new GetCompatibleDataForHardwareMapping { Target = this.executable }.Execute()).Result.MappableDevices;
            // Devices are ordered by identifier and then template identifier, so GetHardwareData's
            // FirstOrDefault picks the earliest such device when several interfaces match.
            var deviceByDataIndex = mappableDevices.OrderBy(x => x.ReferenceInstance.Identifier).ThenBy(y => y.ReferenceInstance.TemplateIdentifier);
            this.ProcessMappableDevicesOrderedList(deviceByDataIndex);

            // Each staged row gets classified: the hardware columns are checked first, then the
            // project columns, and duplicates are flagged only after all rows are classified.
            foreach (ImportHardwareMappingData importData in this.importHardwareMappingData)
            {
                // IsCompatible is reset to true here; only ValidateCompatibleTypeAndDuplicates
                // sets it false.
                importData.IsCompatible = true;
                if (IsImportDataAttributesNotNullOrEmpty(importData))
                {
                    // Requires HardwareMappingType to contain a '/', because the lookup reads both
                    // parts of the split.
                    GetHardwareData(importData);
                    if (importData.HardwareData != null)
                    {
                        importData.HardwareExists = true;
                        // All five project columns must be present to resolve the facet; a row
                        // with only some of them filled has ProjectFacetExists set and falls to
                        // the next branch, while a row with all of them empty keeps its current
                        // state.
                        if (IsImportDataProjectAttributesNotNullOrEmpty(importData))
                        {
                            this.ValidateCompatibleTypeAndDuplicates(importData);
                        }
                        else if (importData.ProjectFacetExists)
                        {
                            // Some project columns are filled and some are empty, so the row is
                            // rejected as naming no existing facet.
                            SetImportDataInValidReason(importData, "Project facet record does not exist", ValidOrInvalid.ProjectFacetDoesNotExist);      
                        }
                    }
                    else
                    {
                        // The hardware columns are filled but no mappable interface matches them.
                        SetImportDataInValidReason(importData, "Hardware instance record does not exist", ValidOrInvalid.TopologyDoesNotExist);
                    }
                }
                else
                {
                    // Some hardware column is empty, so the row cannot name a topology interface;
                    // SkipInvalidMappings reports this as a missing topology value.
                    SetImportDataInValidReason(importData, "Hardware instance record does not exist", ValidOrInvalid.InvalidTopology);
                }
            }

            // Runs last so that duplicate marking overrides any earlier classification of the same
            // row.
            this.CheckDuplicates();
        }

        /// <summary>
        /// The process mappable devices ordered list.
        /// </summary>
        /// <param name="orderList">
        /// The order List.
        /// </param>
        private void ProcessMappableDevicesOrderedList(IOrderedEnumerable<Device> orderList)
        {
            foreach (var device in orderList)
            {
                // Only enabled interfaces of the Mapping type can be mapped. Each one becomes its
                // own HardwareData entry, which holds its device.
                this.allHardwareDevices.AddRange(device.ReferenceInstance.ExposedInterfaces
                    .Where(m => m.InterfaceType == InterfaceType.Mapping && m.IsEnabled)
                    .Select(hardwareInterface => new HardwareData { Device = device, InstanceInterface = hardwareInterface }));
            }
        }

        /// <summary>
        /// Updates hardware mappings.
        /// </summary>
        /// <returns>
        /// Returns boolean.
        /// </returns>
        private ImportMappingResult UpdateMappings()
        {
            // Stays successful unless every row is invalid or duplicate, as tested below.
            var result = new ImportMappingResult { IsSuccess = true, ReasonForFailure = string.Empty };

        // Despite the name, this holds the rows that failed validation, excluding duplicates.
        var mappingsToImport = this.importHardwareMappingData.Where(p => p.ValidOrInvalid != ValidOrInvalid.Valid && !p.IsDuplicate).ToList();

            // DuplicateMappings holds one message per duplicate row, so the count check holds when
            // every row is either invalid or duplicate. Example: 5 rows with 3 invalid and 2
            // duplicates give 5 == 3 + 2 and the import fails; a file of only duplicates has no
            // invalid rows and goes to the user prompt instead.
            if (mappingsToImport.Any() && (this.importHardwareMappingData.Count == mappingsToImport.Count + this.DuplicateMappings.Count))
            {
                    // Reports each skipped row and a summary whose created, updated and deleted
                    // counts are still zero, and returns the messages to the caller.
                    result.InvalidMappings = this.SkipInvalidMappings(mappingsToImport);
                SvcExecutionContext.Current.AuditProvider.DisableLongOperation();
                SvcExecutionContext.Current.AuditProvider.Failed("Not successful");
                    result.IsSuccess = false;
                    result.ReasonForFailure = "Import not successful because all mappings are invalid";
                }
            else if (this.importHardwareMappingData.All(p => p.ValidOrInvalid == ValidOrInvalid.Valid))
            {
                // Reached when every row passed validation, so no confirmation is needed.
                this.ImportMappings();
            }
            else
            {
                // Mixed case: the user sees the invalid and duplicate rows and decides whether the
                // valid ones should still be imported.
                var importHardwareMappingFeedback = new ImportHardwareMappingFeedback(new ImportHardwareMappingTask()) { Mappings = mappingsToImport, DuplicateMappings = this.DuplicateMappings };
                // Waits for the client's reply; its Result chooses between importing and aborting.
                var response = (ImportHardwareMappingFeedbackReply)SvcExecutionContext.Current.ServiceHub.ClientFeedbackProvider.GetFeedback(importHardwareMappingFeedback);
                if (response.Result)
                {
                        this.ImportMappings();
                    }
                else
                {
                    // On refusal nothing is changed; the returned result stays successful with an
                    // empty reason, and only the notification and the audit record the abort.
                    NotificationHelper.SendNotification("Import Mappings", this.executable.EntityFullPath, "Import is aborted by user", this.executable.EntityType, true);
                    SvcExecutionContext.Current.AuditProvider.DisableLongOperation();
                    SvcExecutionContext.Current.AuditProvider.Failed("Aborted");
                    }
                }

            return result;
            }

        /// <summary>
        /// The import mappings.
        /// </summary>
        private void ImportMappings()
        {
            // Collections filled by the helper methods and then applied to the executable in a
            // fixed order: deletions, batched moves, pair updates, then creations.
            var newHardwareMappings = new List<MappingItem>();
            var toUpdateHardwareMappings = new List<KeyValuePair<HardwareMapping, MappingItem>>();
            var mappingsToDelete = new List<HardwareData>();
            var updatedMappingItems = new List<UpdateMappingItem>();
          // The query is lazy: the filter runs per row as IterateListAndUpdateMappings enumerates
          // it, so a row that an earlier row marks IsUpdated, such as the partner of a swap, is
          // skipped when reached.
          var mappingsToImport = this.importHardwareMappingData.Where(p => !p.IsUpdated && !p.IsDuplicate && p.IsCompatible && p.ValidOrInvalid == ValidOrInvalid.Valid);
            this.IterateListAndUpdateMappings(mappingsToImport, newHardwareMappings, updatedMappingItems);

            var deleteUnMappedHardware = this.MappingsToDelete(mappingsToDelete, toUpdateHardwareMappings);
            this.DeleteHardwareMapping(deleteUnMappedHardware);

            if (updatedMappingItems.Any())
            {
                // Applies the moves collected by MappingsToCreateAndUpdate and
                // DeleteOrUpdateMapping in one call; swaps were already applied inside
                // MappingsToCreateAndUpdate.
                this.executable.UpdateHardwareMappings(updatedMappingItems);
            }
            
            this.UpdateHardwareMapping(toUpdateHardwareMappings);
            // Creations run after all deletions and moves above.
            this.AddHardwareMapping(newHardwareMappings);

            // Computed after the import with the same filter as in UpdateMappings, so it lists the
            // invalid, non-duplicate rows.
            var invalidMappingsToSkip = this.importHardwareMappingData.Where(p => p.ValidOrInvalid != ValidOrInvalid.Valid && !p.IsDuplicate).ToList();
            // Created is assigned, while Updated and Deleted add to the increments the helper
            // methods made during the loop.
            this.createdMappingsCount = newHardwareMappings.Count;
            this.updatedMappingsCount = toUpdateHardwareMappings.Count + this.updatedMappingsCount;
            this.deletedMappingsCount = deleteUnMappedHardware.Count + this.deletedMappingsCount;

            // Sends one notification per skipped row and then the summary, even when nothing was
            // skipped.
            this.SkipInvalidMappings(invalidMappingsToSkip);
            // Skipped rows turn the audit outcome into a warning instead of a plain completion.
            if (invalidMappingsToSkip.Count > 0 || this.DuplicateMappings.Count > 0)
            {
                ////Marking as complete but with warnings
                SvcExecutionContext.Current.AuditProvider.Warning("Completed with warnings");
            }
        }

        /// <summary>
        /// iterate list and update mappings.
        /// </summary>
        /// <param name="mappingsToImport">mappings to import.</param>
        /// <param name="newHardwareMappings">new hardware mappings.</param>
        /// <param name="updateMappingItems">update the mapping items </param>
        private void IterateListAndUpdateMappings(IEnumerable<ImportHardwareMappingData> mappingsToImport, List<MappingItem> newHardwareMappings, List<UpdateMappingItem> updateMappingItems)
        {
            // Each row is marked processed before its mapping work, so lookups that check
            // IsUpdated treat it as done.
            foreach (var importData in mappingsToImport)
            {
                importData.IsUpdated = true;
                // ProjectFacetDetail.Key is null when GetProjectFacet found no match, because
                // FirstOrDefault returns a default KeyValuePair; such rows, e.g. ones with all
                // project columns empty, go to the delete-or-move branch.
                if (importData.HardwareExists && importData.ProjectFacetDetail.Key != null)
                {
                    // Moves come back to be applied in one batch later; new mappings are added to
                    // newHardwareMappings directly.
                    var updatedMappings = this.MappingsToCreateAndUpdate(importData.HardwareData, importData.ProjectFacetDetail, newHardwareMappings);
                    if (updatedMappings.Any())
                    {
                        updateMappingItems.AddRange(updatedMappings);
                    }
                }
                else if (importData.HardwareData != null)
                {
                    ////Boolean is used to Delete HardwarePort if the ProjectFacet does not exist
                    var updatedMappings = this.DeleteOrUpdateMapping(importData.HardwareData, importData.ValidOrInvalid == ValidOrInvalid.Valid);
                    if (updatedMappings.Any())
                    {
                        updateMappingItems.AddRange(updatedMappings);
                    }
                }
            }
        }

        /// <summary>
        /// create and update the mapping.
        /// </summary>
        /// <param name="topologyInterfaceFromCsv">topology interface from csv.</param>
        /// <param name="projectInterfaceFromCsv">project interface from csv.</param>
        /// <param name="newHardwareMappings">new hardware mappings.</param>
     /// <returns>Returns update mapping.</returns>
        public List<UpdateMappingItem> MappingsToCreateAndUpdate(HardwareData topologyInterfaceFromCsv, KeyValuePair<AssignmentInterface, ProjectFacet> projectInterfaceFromCsv, List<MappingItem> newHardwareMappings)
            {
            // Looks up whether the facet interface named by the row is already mapped; if so that
            // mapping is moved or swapped, otherwise a new mapping is queued and any mapping
            // already on the hardware interface is handled.
            UpdateMappingItem updateMappingItem = null;
            var toCreateHardwareMappings = new List<UpdateMappingItem>();
            HardwareMapping hardwareMappingAvailable = this.GetHardwareMappingAvailable(projectInterfaceFromCsv);
            
            //// Update
            if (hardwareMappingAvailable != null)
            {
                // Nothing is done when the existing mapping already uses the row's device and
                // interface path.
                if (!IsHardwareMappingTopologyMatchesCsvTopology(topologyInterfaceFromCsv, hardwareMappingAvailable))
                {
                    ////Updating Topology
                    ImportHardwareMappingData matchingProjectFacetInCsv = this.GetMatchingProjectFacetInCsv(hardwareMappingAvailable);
                    // The existing mapping's current hardware must itself appear in the CSV; if no
                    // row names it, this row leads to no change.
                    if (matchingProjectFacetInCsv != null)
                    {
                        ////This is to update Master, if you want to update Slave in the Mapping pair.
                        if ((!string.IsNullOrEmpty(matchingProjectFacetInCsv.ProjectFacet)) && !matchingProjectFacetInCsv.IsUpdated)
                        {
                            // Example: M1 maps F1 to H1 and M2 maps F2 to H2, and the CSV asks for
                            // H2-F1 and H1-F2. For row H2-F1 this finds M1, the CSV row H1-F2 and
                            // then M2; M2 sits on H2, so M2 is prepared to move to H1.
                            var hardwareMappingToSwap = this.GetHardwareMappingToSwap(matchingProjectFacetInCsv);

                            // A swap is only built when the partner mapping sits on the interface
                            // this row wants.
                            if ((hardwareMappingToSwap != null) && (hardwareMappingToSwap.MappingInterface.Key == topologyInterfaceFromCsv.InstanceInterface.Key))
                            {
                                updateMappingItem = this.UpdateMappingItem(matchingProjectFacetInCsv.HardwareData?.Device, hardwareMappingToSwap, matchingProjectFacetInCsv.HardwareData?.InstanceInterface);
                            }
                        }

                        // A mapping that occupies the target interface and whose facet no CSV row
                        // names is deleted so the interface is free for the move.
                        var mapping = this.executable.HardwareMappings.FirstOrDefault(p => p.MappingInterface.Key == topologyInterfaceFromCsv.InstanceInterface.Key);
                        if (mapping != null && !this.IsProjectFacetAvailableInCsv(mapping))
                        {
                            this.executable.DeleteHardwareMappingInternal(new List<HardwareMapping> { mapping }, false);
                            this.deletedMappingsCount++;
                        }

                        // Prepares moving the existing mapping onto this row's hardware interface.
                        var updateMapping = this.UpdateMappingItem(topologyInterfaceFromCsv.Device, hardwareMappingAvailable, topologyInterfaceFromCsv.InstanceInterface);

                        if (updateMappingItem != null)
                        {
                            matchingProjectFacetInCsv.IsUpdated = true;
                            // Both halves are applied together, and the partner row is marked
                            // IsUpdated so the lazy filter in ImportMappings skips it; two
                            // mappings count as updated.
                            this.executable.SwapHardwareMapping(updateMapping, updateMappingItem, true);
                            this.updatedMappingsCount = this.updatedMappingsCount + 2;
                        }
                        else
                        {
                            // Without a partner the move is returned for the batch update; the
                            // list holds only this item, so the count rises by one.
                            toCreateHardwareMappings.Add(updateMapping);
                            this.updatedMappingsCount = this.updatedMappingsCount + toCreateHardwareMappings.Count;
                        }
                    }
                }
                }
                else
                {
                //// Delete or Create
                var hardwareMappingOfTopologyFromCsv = this.executable.HardwareMappings.FirstOrDefault(p => p.Device.Key == topologyInterfaceFromCsv.Device.Key && p.MappingInterface.Key == topologyInterfaceFromCsv.InstanceInterface.Key);
                // No mapping exists for this facet interface yet, so a new one is queued; what
                // happens to a mapping already on the row's hardware interface depends on whether
                // a valid CSV row names its facet.
                if (hardwareMappingOfTopologyFromCsv != null)
                    {
                    // Looks for a valid row naming the facet of the mapping now on this interface.
                    var newTopologyInterface = this.GetNewTopologyInterface(hardwareMappingOfTopologyFromCsv);
                    if (newTopologyInterface != null)
                    {
                        if (hardwareMappingAvailable == null)
                        {
                            // That facet is named by another CSV row, so the current mapping is
                            // left for that row and a new mapping is queued.
                            MappingItem newMappingItem = this.MappingItem(topologyInterfaceFromCsv, projectInterfaceFromCsv);
                            newHardwareMappings.Add(newMappingItem);
                        }
                        else
                        {
                            UpdateMappingItem updateMapping = this.UpdateMappingItem(newTopologyInterface.HardwareData?.Device, hardwareMappingOfTopologyFromCsv, newTopologyInterface.HardwareData?.InstanceInterface);
                            var items = new List<UpdateMappingItem> { updateMapping };
                            toCreateHardwareMappings.Add(updateMapping);
                            this.updatedMappingsCount = this.updatedMappingsCount + items.Count;
                            newTopologyInterface.IsUpdated = true;
                        }
                    }
                    else
                    {
                               // No valid row names the facet that currently holds this interface,
                               // so that mapping is deleted at once and counted before the new
                               // mapping is queued.
                               this.executable.DeleteHardwareMappingInternal(new List<HardwareMapping> { hardwareMappingOfTopologyFromCsv }, true);
                               this.deletedMappingsCount++;
                        MappingItem newMappingItem = this.MappingItem(topologyInterfaceFromCsv, projectInterfaceFromCsv);
                        newHardwareMappings.Add(newMappingItem);
                    }
                }
                    else
                    {
                    // The hardware interface has no mapping, so a new one is queued.
                    MappingItem newMappingItem = this.MappingItem(topologyInterfaceFromCsv, projectInterfaceFromCsv);
                    newHardwareMappings.Add(newMappingItem);
                    }
                }
            // Only moves without a swap partner are returned; swaps and deletions were already
            // applied.
            return toCreateHardwareMappings;
        }

        /// <summary>
        /// delete or update the mapping.
        /// </summary>
        /// <param name="topologyInterfaceFromCsv">topology interface from csv.</param>
        /// <param name="isValidProjectFacet">Is valid project facet.</param>
     /// <returns>Returns update mapping items.</returns>
        private List<UpdateMappingItem> DeleteOrUpdateMapping(HardwareData topologyInterfaceFromCsv, bool isValidProjectFacet)
            {
            // Handles a row that names hardware but resolved no facet: the mapping currently on
            // that interface is moved to where the CSV places its facet, or deleted.
            var updatedUnMappedHardwareIf = new List<UpdateMappingItem>();
            var unMappedHardwareIfAvailable = this.executable.HardwareMappings.FirstOrDefault(p => p.Device.Key == topologyInterfaceFromCsv.Device.Key && p.MappingInterface.Key == topologyInterfaceFromCsv.InstanceInterface.Key);
            // Nothing to do when the interface has no mapping.
            if (unMappedHardwareIfAvailable != null)
                {
                // Finds the CSV row naming the same facet and assignment interface as the current
                // mapping, with exact-case comparison.
                var projectFacetInCsv = this.GetProjectFacetFromCsv(unMappedHardwareIfAvailable);
                if (projectFacetInCsv != null)
                    {
                    // Locates the mapping now on that row's hardware interface; the current
                    // mapping is moved onto that interface.
                    HardwareMapping hardwareMappingToUpdate = this.GetHardwareMappingToUpdate(projectFacetInCsv);
                    if (hardwareMappingToUpdate != null)
                        {
                        UpdateMappingItem updateMappingItem = this.UpdateMappingItem(hardwareMappingToUpdate.Device, unMappedHardwareIfAvailable, hardwareMappingToUpdate.MappingInterface);
                            // Matches on interface key alone; a mapping found here whose facet no
                            // CSV row names is deleted, as is the mapping at the destination when
                            // its facet is not in the CSV.
                            var checkExistingMapping = this.executable.HardwareMappings.FirstOrDefault(p => p.MappingInterface.Key == topologyInterfaceFromCsv.InstanceInterface.Key);
                        if (checkExistingMapping != null)
                        {
                            var deletefirst = this.IsProjectFacetAvailableInCsv(checkExistingMapping);
                            var deletesecond = this.IsProjectFacetAvailableInCsvForMappingToUpdate(hardwareMappingToUpdate);
                            if (!deletefirst)
                            {
                                this.executable.DeleteHardwareMappingInternal(new List<HardwareMapping> { checkExistingMapping }, false);
                                this.deletedMappingsCount++;
                            }

                            if (!deletesecond)
                            {
                                this.executable.DeleteHardwareMappingInternal(new List<HardwareMapping> { hardwareMappingToUpdate }, false);
                                this.deletedMappingsCount++;
                            }
                        }

                        // The move counts as one update, and the CSV row is marked IsUpdated so
                        // the lazy filter in ImportMappings does not process it again.
                        updatedUnMappedHardwareIf.Add(updateMappingItem);
                            this.updatedMappingsCount = this.updatedMappingsCount + 1;
                        projectFacetInCsv.IsUpdated = true;
                        }
                    }
                else if (isValidProjectFacet)
                    {
                    // No CSV row places this mapping's facet, so the mapping is deleted and
                    // counted. Example: with an existing F1-H1 mapping, a row naming only H1 ends
                    // here when no row names F1 with that interface.
                    List<HardwareMapping> mappingsToDelete = new List<HardwareMapping> { unMappedHardwareIfAvailable };
                    this.DeleteHardwareMapping(mappingsToDelete);
                    }
               }

            return updatedUnMappedHardwareIf;
        }

        /// <summary>
        /// Validates the compatible type and duplicates.
        /// </summary>
        /// <param name="importData">
        /// The import data.
        /// </param>
        [SuppressMessage("StyleCop.CSharp.CsParser", "SA0102:SyntaxException", Justification = "StyleCop does not support c#6 syntax")]
        private void ValidateCompatibleTypeAndDuplicates(ImportHardwareMappingData importData)
        {
            // Resolves the five project columns to a facet interface of the target project before
            // the types are compared.
            this.GetProjectFacet(importData);
            // A null key means no assignable facet interface matched.
            if (importData.ProjectFacetDetail.Key != null)
            {
            // Both interface types are read as two parts split on '/'.
            var hardwareInterfaceType = importData.HardwareMappingType?.Split('/');
            var facetInterfaceType = importData.FacetInterfaceType?.Split('/');
                // The row is incompatible when either type lacks a second part, the first parts
                // differ, or the second parts are equal, all compared case-insensitively. Example:
                // "A/x" with "A/y" passes; "A/x" with "A/x" or with "B/y" fails. A null type on
                // either side skips the check.
                if (hardwareInterfaceType != null && facetInterfaceType != null && (hardwareInterfaceType.Length < 2 || facetInterfaceType.Length < 2 || !string.Equals(hardwareInterfaceType[0], facetInterfaceType[0], StringComparison.OrdinalIgnoreCase) || string.Equals(hardwareInterfaceType[1], facetInterfaceType[1], StringComparison.OrdinalIgnoreCase)))
            {
                var failedReason = string.Format("Mappingof hardware interface" + importData.ProjectFacetType + "is not compatible with hardware mapping type" + importData.HardwareMappingType);
                importData.FailedReason = failedReason;
                importData.ValidOrInvalid = ValidOrInvalid.Invalid;
                // IsCompatible false makes SkipInvalidMappings report a type mismatch rather than
                // a missing value.
                importData.IsCompatible = false;
            }
            }
            else
            {
                // SkipInvalidMappings reports this state as a value that does not exist.
                importData.FailedReason = "Project facet record does not exist";
                importData.ValidOrInvalid = ValidOrInvalid.InvalidProjectFacet;
            }
        }

        /// <summary>
        /// The update mapping item.
        /// </summary>
        /// <param name="device">
        /// The device.
        /// </param>
        /// <param name="mapping">
        /// The mapping.
        /// </param>
        /// <param name="instanceInterface">
        /// The instance interface.
        /// </param>
        /// <returns>
        /// Update Mapping Item.
        /// </returns>
        private UpdateMappingItem UpdateMappingItem(Device device, HardwareMapping mapping, InstanceInterface instanceInterface)
        {
            // Pairs a mapping with the device and interface it should move to.
            return new UpdateMappingItem { Device = device, HardwareMapping = mapping, MappingInterface = instanceInterface };
        }
 
        /// <summary>
        /// The update hardware mapping.
        /// </summary>
        /// <param name="updateHardwareMappings">The update Hardware Mapping.</param>
        private void UpdateHardwareMapping(List<KeyValuePair<HardwareMapping, MappingItem>> updateHardwareMappings)
                {
            // Builds one update item per pair that has a target MappingItem; pairs with a null
            // value are skipped.
            var updatedUnMappedHardwareIf = new List<UpdateMappingItem>();
            if (updateHardwareMappings.Any())
            {
                foreach (var pair in updateHardwareMappings)
                {
                    if (pair.Value != null)
                    {
                            var updatedUnMappedItem = new UpdateMappingItem
                            {
                                Device = pair.Key.Device,
                                HardwareMapping = pair.Key,
                                MappingInterface = pair.Value.MappingInterface
                            };
                        updatedUnMappedHardwareIf.Add(updatedUnMappedItem);
                    }
                }

                // Called whenever the input is non-empty, even if every pair was skipped and the
                // list is empty.
                this.executable.UpdateHardwareMapping(updatedUnMappedHardwareIf, true);
            }
        }

        /// <summary>
        /// skips the invalid mappings.
        /// </summary>
        /// <param name="invalidMappingsToSkip">invalid mappings to skip.</param>
     /// <returns>Returns valid and invalid mappings.</returns>
        private List<string> SkipInvalidMappings(List<ImportHardwareMappingData> invalidMappingsToSkip)
            {
            // Builds a message per skipped row, notifies and logs it, then does the same for
            // duplicates and finally sends the summary; the returned list holds all per-row
            // messages.
            var invalidMappings = new List<string>();
            if (invalidMappingsToSkip.Any())
                {
                foreach (var mappingData in invalidMappingsToSkip)
                    {
                    string invalidMappingInfo;
                    // Incompatible rows get the type-mismatch message whatever their state;
                    // compatible rows are told apart by their ValidOrInvalid value.
                    if (mappingData.IsCompatible)
                        {
                        if (mappingData.ValidOrInvalid == ValidOrInvalid.InvalidProjectFacet)
                            {
                            invalidMappingInfo = string.Format(CultureInfo.InvariantCulture, "Mapping with {0}_{1} : {2} is skipped because value does not exist.", mappingData.HardwareInstance, mappingData.HardwareMappingIf, mappingData.ProjectFacetInstance);
                            }
                        else if (mappingData.ValidOrInvalid == ValidOrInvalid.InvalidTopology)
                            {
                            invalidMappingInfo = string.Format(CultureInfo.InvariantCulture, "Mapping with {0}_{1} is skipped because topology entity value is missing.", mappingData.HardwareInstance, mappingData.HardwareMappingIf);
                            }
                        else if (mappingData.ValidOrInvalid == ValidOrInvalid.TopologyDoesNotExist)
                            {
                            // Used for rows whose hardware could not be found; the message shows
                            // the facet as ProjectFacet.ProjectFacetInstance.
                            invalidMappingInfo = string.Format(CultureInfo.InvariantCulture, "Mapping with {0}_{1} : {2} is skipped because value does not exist.", mappingData.HardwareInstance, mappingData.HardwareMappingIf, mappingData.ProjectFacet + "." + mappingData.ProjectFacetInstance);
                            }
                        else
                            {
                            // Any other state, such as ProjectFacetDoesNotExist, is reported as a
                            // missing project facet value.
                            invalidMappingInfo = string.Format(CultureInfo.InvariantCulture, "Mapping with {0}_{1} is skipped because project facet value is missing.", mappingData.HardwareInstance, mappingData.HardwareMappingIf);
                        }
                        }
                    else
                    {
                        invalidMappingInfo = string.Format(CultureInfo.InvariantCulture, "Mapping with {0}_{1}:{2} is skipped because HW Mapping Types are not compatible.", mappingData.HardwareInstance, mappingData.HardwareMappingIf, mappingData.ProjectFacet);
                    }

                    invalidMappings.Add(invalidMappingInfo);
                    NotificationHelper.SendNotification("Import Mappings", this.executable.EntityFullPath, invalidMappingInfo, this.executable.EntityType, false);
                    SvcExecutionContext.Current.ServiceHub.Logger.Info(invalidMappingInfo);
                    }
                }

            // The duplicate messages were already written by CheckDuplicates, so here they are
            // only sent, logged and added.
            if (this.DuplicateMappings.Any())
            {
                foreach (var duplicateMapping in this.DuplicateMappings)
            {
                    NotificationHelper.SendNotification("Import Mappings", this.executable.EntityFullPath, duplicateMapping, this.executable.EntityType, false);
                    SvcExecutionContext.Current.ServiceHub.Logger.Info(duplicateMapping);
                    }

                invalidMappings.AddRange(this.DuplicateMappings);
                }

            // Skipped counts invalid rows plus duplicate messages. Example: 2 created, 1 updated,
            // 0 deleted and 3 skipped give "Import Summary: Created(2), Updated(1), Deleted(0),
            // Skipped(3)".
            var summaryCount = invalidMappingsToSkip.Count + this.DuplicateMappings.Count;
            var message = string.Format("Import Summary: Created({0}), Updated({1}), Deleted({2}), Skipped({3})", this.createdMappingsCount, this.updatedMappingsCount, this.deletedMappingsCount, summaryCount);
            NotificationHelper.SendNotification("Import Mappings", this.executable.EntityFullPath, message, this.executable.EntityType, false);
            return invalidMappings;
        }
        
        /// <summary>
        /// To get the list of hardware interface to delete.
        /// </summary>
        /// <param name="mappingsToDelete">hardware interface to delete.</param>
        /// <param name="updateHardwareMappings">hardware mappings to update.</param>
        /// <returns>list of hardware mappings.</returns>
        private List<HardwareMapping> MappingsToDelete(List<HardwareData> mappingsToDelete, List<KeyValuePair<HardwareMapping, MappingItem>> updateHardwareMappings)
        {
            // For each given hardware interface, finds an executable mapping with a facet that
            // matches it on device, template, interface path, port and role, and keeps it unless
            // its key is already in the update list.
            var deleteMappingItems = new List<HardwareMapping>();
            foreach (var topologyInterface in mappingsToDelete)
            {
                var hardwareMapping = this.executable.HardwareMappings.FirstOrDefault(e => e.Device.Identifier == topologyInterface.Device.Identifier &&
                e.MappingInterface.FullPath == topologyInterface.InstanceInterface.FullPath &&
                e.ProjectFacet != null &&
                e.Device.ReferenceInstance.Identifier == topologyInterface.Device.ReferenceInstance.Identifier &&
                e.MappingInterface.Port.Interface.Identifier == topologyInterface.InstanceInterface.Port.Interface.Identifier &&
                e.MappingInterface.Port.Identifier == topologyInterface.InstanceInterface.Port.Identifier &&
                e.Device.ReferenceInstance.TemplateIdentifier == topologyInterface.Device.ReferenceInstance.TemplateIdentifier &&
                e.MappingInterface.TemplateIdentifier == topologyInterface.InstanceInterface.TemplateIdentifier &&
                e.MappingInterface.Role == topologyInterface.InstanceInterface.Role);

                if (hardwareMapping != null && updateHardwareMappings.All(p => p.Key.Key != hardwareMapping.Key))
                {
                    deleteMappingItems.Add(hardwareMapping);
                }
            }

            return deleteMappingItems;
        }

        /// <summary>
        /// The mapping item.
        /// </summary>
        /// <param name="topologyInterface">
        /// The topology interface.
        /// </param>
        /// <param name="projectInterface">
        /// The project interface.
        /// </param>
        /// <returns>
        /// Returns mapping item.
        /// </returns>
        private MappingItem MappingItem(HardwareData topologyInterface, KeyValuePair<AssignmentInterface, ProjectFacet> projectInterface)
            {
            // Builds a new mapping that links the CSV's hardware interface to the resolved facet
            // interface and its facet.
            return new MappingItem { AssignmentInterface = projectInterface.Key, Device = topologyInterface.Device, MappingInterface = topologyInterface.InstanceInterface, ProjectFacet = projectInterface.Value };
            }
        
        /// <summary>
        /// The initialize.
        /// </summary>
        private void Initialize()
        {
            // Must run after the executable is opened, since the project facets come from its
            // target project.
            this.GetProjectInformation();
            // Starts the duplicate message list empty; CheckDuplicates and the reporting code rely
            // on it being set here.
            this.DuplicateMappings = new List<string>();
            // Rows with no ProjectFacet sort first (true sorts above false in descending order,
            // and the sort is stable), so rows that only name hardware are processed before rows
            // that map a facet.
            this.importHardwareMappingData = this.GetImportMappingData(this.executable.Key.ToString()).OrderByDescending(p => string.IsNullOrEmpty(p.ProjectFacet)).ToList();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImportMappingHelper" /> class.
        /// </summary>
        /// <param name="importHardwareMappingArgs">The import hardware mapping args.</param>
        /// <param name="target">The target.</param>
        public ImportMappingHelper(ImportHardwareMappingArgs importHardwareMappingArgs, object target)
        {
            // Only stores the arguments; all work happens in ImportHardwareMapping.
            this.importHardwareMappingArgs = importHardwareMappingArgs;
            this.target = target;
        }

        /// <summary>
        /// Gets or sets the duplicate mappings in CSV.
        /// </summary>
        public List<string> DuplicateMappings { get; set; }

        /// <summary>
        /// Imports the hardware mapping.
        /// </summary>
        /// <returns>Returns result.</returns>
        public FoundationEssentials.DataContracts.Result ImportHardwareMapping()
        {
            Context context;
            // Replaced by the validation or update result on the normal path.
            var result = new ImportMappingResult { IsSuccess = true, ReasonForFailure = string.Empty };
            context = (Context)SvcExecutionContext.Current.DataProvider;
            var executableId = this.importHardwareMappingArgs.ExecutableId;
            SvcExecutionContext.Current.AuditProvider.QueueNotifications = false;
            // The executable id from the arguments is converted to a long key to open the
            // executable, which is then locked for modification.
            this.executable = SvcExecutionContext.Current.DataProvider.Open<Executable>(executableId.ToLong());
            this.executable.LockForModification(this.executable.Identifier);

            // All changes are recorded under one transaction record; Complete is set on the normal
            // and abort paths.
            using (var transaction = new TransactionRecord("Import Mappings", this.executable.EntityFullPath, "Import Mappings", this.executable.EntityType, true))
            {
                    SvcExecutionContext.Current.AuditProvider.Progress("In-Progress");
                try
                {
                    // The header check has to pass before any staged row is loaded or applied.
                    ImportMappingResult validationResult = this.ValidateCsvSchema(context);

                    if (validationResult.IsSuccess)
                    {
                        NotificationHelper.SendNotification("Import Mappings", this.executable.EntityFullPath, "Data validation for import in progress", this.executable.EntityType, false);
                        // Initialize, ValidateMappings and UpdateMappings depend on the fields
                        // filled by the step before, so this order is required.
                        this.Initialize();
                        this.ValidateMappings();
                        NotificationHelper.SendNotification("Import Mappings", this.executable.EntityFullPath, "Data validation for import completed", this.executable.EntityType, false);
                        SvcExecutionContext.Current.AuditProvider.DisableLongOperation();
                        result = this.UpdateMappings();
                    }
                    else
                    {
                        result = validationResult;
                    }

                    transaction.Complete = true;
                    SvcExecutionContext.Current.AuditProvider.DisableLongOperation();
                }
                catch (AbortException)
                {
                    // An abort still marks the transaction complete; the exception is rethrown, so
                    // the caller receives it instead of a result.
                    transaction.Complete = true;
                    result.IsSuccess = false;
                    result.ReasonForFailure = "Import is aborted by user";
                    throw;
                }
                finally
                {
                    // The finally block calls CleanImportData for this executable's key on every
                    // exit path, after success, failure or abort.
                    context = ((Context)SvcExecutionContext.Current.DataProvider);
                    context.Call<string>("System.ImportHardwareMappingCsv", "CleanImportData", this.executable.Key.ToString());
                }                
            }

            return result;
        }

        /// <summary>
        /// Gets records.
        /// </summary>
        /// <param name="result">
        /// The result.
        /// </param>
        /// <param name="data">
        /// The data.
        /// </param>
        /// <returns>
        /// Returns import mapping data.
        /// </returns>
        private List<ImportHardwareMappingData> GetRecords(Data.Sql.Result result, List<ImportHardwareMappingData> data)
     {
            // Columns are read by position, so they must come back in the order KeyID,
            // ExecutableId, FacetInterface, FacetInterfaceType, FailedReason, HardwareInstance,
            // HardwareMappingIf, HardwareMappingType, HardwareTemplate, ProjectFacet,
            // ProjectFacetInstance, ProjectFacetType.
            while (result.Next())
            {
                var record = new ImportHardwareMappingData
                {
                    KeyID = Convert.ToInt32(result.Get(0)),
                    ExecutableId = result.Get(1).ToString(),
                    FacetInterface = result.Get(2).ToString(),
                    FacetInterfaceType = result.Get(3).ToString(),
                    FailedReason = result.Get(4).ToString(),
                    HardwareInstance = result.Get(5).ToString(),
                    HardwareMappingIf = result.Get(6).ToString(),
                    HardwareMappingType = result.Get(7).ToString(),
                    HardwareTemplate = result.Get(8).ToString(),
                    ProjectFacet = result.Get(9).ToString(),
                    ProjectFacetInstance = result.Get(10).ToString(),
                    ProjectFacetType = result.Get(11).ToString()
                };

                // A row with a FailedReason is kept and ends the read, so it is the last row
                // returned and no later rows are loaded.
                if (!string.IsNullOrEmpty(record.FailedReason))
                {
                    data.Add(record);
                    break;
                }
                else if (string.IsNullOrEmpty(record.ProjectFacet) && string.IsNullOrEmpty(record.ProjectFacetInstance) && string.IsNullOrEmpty(record.ProjectFacetType) && string.IsNullOrEmpty(record.FacetInterface) && string.IsNullOrEmpty(record.FacetInterfaceType))
                {
                    // All five project columns empty means the row only names hardware;
                    // ProjectFacetExists is false here and true for any row with at least one
                    // project column filled.
                    record.ProjectFacetExists = false;
                    // Such a row is kept only when the executable already maps that hardware
                    // interface, matched by device, template, path and both parts of the type;
                    // HardwareMappingIf uses '.' where FullPath uses '|', so "a.b" becomes "a|b".
                    // The type needs a '/' once the earlier conditions match.
                    bool existtopology = executable.HardwareMappings.Any(p => p.Device.Identifier == record.HardwareInstance && p.Device.ReferenceInstance.TemplateIdentifier == record.HardwareTemplate &&
                     p.MappingInterface.FullPath == record.HardwareMappingIf.Replace('.', '|') && p.MappingInterface.TemplateIdentifier == record.HardwareMappingType.Split('/')[0] && p.MappingInterface.Port.Identifier == record.HardwareMappingType.Split('/')[1]);
                    if (!existtopology)
                    {
                        // A hardware-only row for an interface with no mapping has nothing to
                        // clear, so it is dropped.
                        continue;
                    }
                }
                else
                {
                    record.ProjectFacetExists = true;
                }

                data.Add(record);
            }

            return data;
        }

        /// <summary>
        /// Gets the project information.
        /// </summary>
        private void GetProjectInformation()
        {
            // Rebuilt on each call; keys are the enabled Mapping interfaces and values their
            // owning facets.
            this.projectFacets = new Dictionary<AssignmentInterface, ProjectFacet>();
            // Only facets of the target project that are Assigned or OutOfDate can be mapped.
            foreach (var projContent in SvcExecutionContext.Current.DataProvider.All<ProjectFacet>().Where(p => p.ProjectKey == this.executable.TargetProject.Key).Where(p => p.AssignmentState == AssignmentState.Assigned || p.AssignmentState == AssignmentState.OutOfDate))
            {
                foreach (var mapInterface in projContent.MappingInterfaces.Where(p => p.IsEnabled && p.Type == InterfaceType.Mapping))
                {
                    // Dictionary.Add throws if the same interface key is added twice.
                    this.projectFacets.Add(mapInterface, projContent);
                }
            }
        }

        /// <summary>
        /// Gets the mapping data of CSV file and sets the IsUpdated, ProjectFacet .
        /// </summary>
        /// <param name="importData">
        /// The import data.
        /// </param>
        private void GetProjectFacet(ImportHardwareMappingData importData)
        {
            // Matches all five project columns case-insensitively, comparing the facet interface
            // type only through its part before '/'. With no match the default pair with a null
            // key is stored.
            var projectFacet = this.projectFacets.FirstOrDefault(p => string.Equals(p.Value.Identifier, importData.ProjectFacet, StringComparison.OrdinalIgnoreCase)
                                                                && string.Equals(p.Value.InstanceIdentifier, importData.ProjectFacetInstance, StringComparison.OrdinalIgnoreCase)
                                                                && string.Equals(p.Value.InstanceTemplateIdentifier, importData.ProjectFacetType, StringComparison.OrdinalIgnoreCase)
                                                                && string.Equals(p.Key.Identifier, importData.FacetInterface, StringComparison.OrdinalIgnoreCase)
                                                                && string.Equals(p.Key.TemplateIdentifier, importData.FacetInterfaceType.Split('/')[0], StringComparison.OrdinalIgnoreCase));
            importData.ProjectFacetDetail = projectFacet;
        }

        /// <summary>
        /// Gets import mapping data for the csv file.
        /// </summary>
        /// <param name="executableId">The executable id.</param>
        /// <returns>Returns result set.</returns>
     private List<ImportHardwareMappingData> GetImportMappingData(string executableId)
     {
            var data = new List<ImportHardwareMappingData>();
            try
            {
                using (Statement statement = ((Context)SvcExecutionContext.Current.DataProvider).CreateStatement())
                {
                    // The key sits inside a SQL string literal with each single quote doubled; a
                    // null key becomes an empty literal.
                    var query = @"SELECT * FROM ImportHardwareMappingData WHERE ExecutableId = '" + (executableId ?? string.Empty).Replace("'", "''") + "'";
                    statement.Prepare(query);
                    using (Data.Sql.Result result = statement.Execute())
                    {
                        data = this.GetRecords(result, data);
                    }
                }
            }
            catch (Exception exception)
            {
                // Any failure is rethrown as a plain Exception that carries only the original
                // message.
                throw new Exception(exception.Message);
            }

            return data;
        }

        /// <summary>
        /// gets the hardware data.
        /// </summary>
        /// <param name="importData">.
        /// The import data.
        /// </param>
        private void GetHardwareData(ImportHardwareMappingData importData)
        {
            // Matches instance and template with case-sensitive Equals, the interface path after
            // turning '|' into '.', and the interface and port identifiers case-insensitively
            // against the two parts of HardwareMappingType. Example: FullPath "a|b" matches
            // HardwareMappingIf "a.b".
            var hardwareData = this.allHardwareDevices.FirstOrDefault(p =>
                p.InstanceInterface.Instance.Identifier.Equals(importData.HardwareInstance) &&
                p.InstanceInterface.Instance.TemplateIdentifier.Equals(importData.HardwareTemplate) &&
                p.InstanceInterface.FullPath.Replace("|", ".").Equals(importData.HardwareMappingIf) &&
                p.InstanceInterface.Port.Interface.Identifier.Equals(importData.HardwareMappingType.Split('/')[0], StringComparison.OrdinalIgnoreCase) &&
                p.InstanceInterface.Port.Identifier.Equals(importData.HardwareMappingType.Split('/')[1], StringComparison.OrdinalIgnoreCase));

            // Null when no mappable interface matches; ValidateMappings treats that as missing
            // hardware.
            importData.HardwareData = hardwareData;
            }

        /// <summary>
        /// Returns if ProjectFacet mapping in Csv for HardwareMapping.
        /// </summary>
        /// <param name="hardwareMappingToUpdate">
        /// The hardware Mapping To Update.
        /// </param>
        /// <returns>True if ProjectFacet mapping is available in ImportData else False.</returns>
        private bool IsProjectFacetAvailableInCsvForMappingToUpdate(HardwareMapping hardwareMappingToUpdate)
        {
            // Same test as IsProjectFacetAvailableInCsv: any staged row, valid or not, naming the
            // facet's identifier and instance with exact case.
            return this.importHardwareMappingData.Any(p => p.ProjectFacet == hardwareMappingToUpdate.ProjectFacet.Identifier && p.ProjectFacetInstance == hardwareMappingToUpdate.ProjectFacet.InstanceIdentifier);
        }

        /// <summary>
        /// Checks ProjectFacet exists in Csv.
        /// </summary>
        /// <param name="hardwareMappingOfTopologyFromCsv">
        /// The hardware Mapping of topology from Csv.
        /// </param>
        /// <returns>True if mapping is available in ImportData else False.</returns>
        private bool IsProjectFacetAvailableInCsv(HardwareMapping hardwareMappingOfTopologyFromCsv)
        {
            // Tells whether any CSV row names this mapping's facet; callers delete a mapping in
            // the way when none does. Compared by facet identifier and instance with exact case.
            return this.importHardwareMappingData.Any(p => p.ProjectFacet == hardwareMappingOfTopologyFromCsv.ProjectFacet.Identifier && p.ProjectFacetInstance == hardwareMappingOfTopologyFromCsv.ProjectFacet.InstanceIdentifier);
        }

        /// <summary>
        /// The method to get the hardware mapping to update.
        /// </summary>
        /// <param name="projectFacetFromCsv">Available ProjectFacet from Csv.</param>
        /// <returns>Returns Hardware Mapping.</returns>
        private HardwareMapping GetHardwareMappingToUpdate(ImportHardwareMappingData projectFacetFromCsv)
        {
            // Finds the mapping on the hardware named by the CSV row, by device identifier and
            // interface path with '.' turned into '|'.
            return this.executable.HardwareMappings.FirstOrDefault(p => p.Device.Identifier == projectFacetFromCsv.HardwareInstance && p.MappingInterface.FullPath == projectFacetFromCsv.HardwareMappingIf.Replace('.', '|'));
        }

        /// <summary>
        /// Gets projectfacet from Csv of the HardwareMapping. 
        /// </summary>
        /// <param name="hardwareMapping">The hardware Mapping.</param>
        /// <returns>Returns if ProjectFacet mapping in Csv for HardwareMapping.</returns>
        private ImportHardwareMappingData GetProjectFacetFromCsv(HardwareMapping hardwareMapping)
        {
            // Exact-case match on all five facet columns; the interface type compares only its
            // part before '/', and a null type gives null, which matches only a null template
            // identifier.
            ImportHardwareMappingData projectFacetInCsv = this.importHardwareMappingData.FirstOrDefault(p =>
                    p.ProjectFacetInstance == hardwareMapping.ProjectFacet.InstanceIdentifier && p.ProjectFacet == hardwareMapping.ProjectFacet.Identifier && p.ProjectFacetType == hardwareMapping.ProjectFacet.InstanceTemplateIdentifier
                    && p.FacetInterface == hardwareMapping.AssignmentInterface.Identifier && p.FacetInterfaceType?.Split('/')[0] == hardwareMapping.AssignmentInterface.TemplateIdentifier);
            return projectFacetInCsv;
        }

        /// <summary>
        /// Method to check if hardware mappingTopologyMatches ImportData Topologies.
        /// </summary>
        /// <param name="topologyInterfaceFromCsv">The topology interface from CSV.</param>
        /// <param name="hardwareMappingAvailable">The hardware mapping available.</param>
        /// <returns>Indicates whether the mapping TopologyMatches ImportData Topologies.</returns>
        private static bool IsHardwareMappingTopologyMatchesCsvTopology(HardwareData topologyInterfaceFromCsv, HardwareMapping hardwareMappingAvailable)
        {
            // Compares device identifier and interface full path only, not port or template.
            return hardwareMappingAvailable.Device.Identifier == topologyInterfaceFromCsv.Device.Identifier && hardwareMappingAvailable.MappingInterface.FullPath == topologyInterfaceFromCsv.InstanceInterface.FullPath;
        }

        /// <summary>
        /// Gets the mapping which exists for the combination of AssignmentInterface and ProjectFacet  that user is trying to map.
        /// </summary>
        /// <param name="projectInterfaceFromCsv">
        /// The project Interface From Csv.
        /// </param>
        /// <returns>
        /// Returns HardwaremappingAvailable.
        /// </returns>
        private HardwareMapping GetHardwareMappingAvailable(KeyValuePair<AssignmentInterface, ProjectFacet> projectInterfaceFromCsv)
        {
            // Compared by keys rather than identifiers, so only the exact facet interface and
            // facet resolved for the row count.
            return this.executable.HardwareMappings.FirstOrDefault(p => p.AssignmentInterface.Key == projectInterfaceFromCsv.Key.Key && p.ProjectFacet.Key == projectInterfaceFromCsv.Value.Key);
        }

        /// <summary>
        /// Gets new topology interface from the Available HardwareMapping.
        /// </summary>
        /// <param name="hardwareMappingTopologyAvailable">
        /// The hardware Mapping topology Available.
        /// </param>
        /// <returns>
        /// Returns new hardware interface data.
        /// </returns>
        private ImportHardwareMappingData GetNewTopologyInterface(HardwareMapping hardwareMappingTopologyAvailable)
        {
            // Only rows still marked Valid count, so an invalid or duplicate row naming the facet
            // does not keep the current mapping in place.
            ImportHardwareMappingData newTopologyInterface = this.importHardwareMappingData.FirstOrDefault(p => p.ProjectFacet == hardwareMappingTopologyAvailable.ProjectFacet.Identifier && p.ProjectFacetInstance == hardwareMappingTopologyAvailable.ProjectFacet.InstanceIdentifier && p.ValidOrInvalid == ValidOrInvalid.Valid);
            return newTopologyInterface;
        }

        /// <summary>
        /// Gets the best matching ProjectFacetFromCsv.
        /// </summary>
        /// <param name="hardwareMappingAvailable">
        /// The hardware Mapping Available.
        /// </param>
        /// <returns>
        /// Returns ProjectFacetInCsv .
        /// </returns>
        private ImportHardwareMappingData GetMatchingProjectFacetInCsv(HardwareMapping hardwareMappingAvailable)
        {
            // Finds the first CSV row naming the hardware of an existing mapping, converting the
            // row's '.' path to the '|' form.
            ImportHardwareMappingData projectFacetInCsv = this.importHardwareMappingData.FirstOrDefault(p => p.HardwareInstance == hardwareMappingAvailable.Device.Identifier && p.HardwareMappingIf.Replace('.', '|') == hardwareMappingAvailable.MappingInterface.FullPath);
            return projectFacetInCsv;
        }

        /// <summary>
        /// gets the hardware mapping to swap.
        /// </summary>
        /// <param name="matchingProjectFacetInCsv">
        /// The available ProjectFacet from csv.
        /// </param>
        /// <returns>Returns hardware mapping.</returns>
        private HardwareMapping GetHardwareMappingToSwap(ImportHardwareMappingData matchingProjectFacetInCsv)
                {
            // Finds the mapping that currently holds the facet named by the given CSV row,
            // compared by facet identifier and instance.
            HardwareMapping hardwareMappingToSwap = this.executable.HardwareMappings.FirstOrDefault(p => p.ProjectFacet.InstanceIdentifier == matchingProjectFacetInCsv.ProjectFacetInstance && p.ProjectFacet.Identifier == matchingProjectFacetInCsv.ProjectFacet);
            return hardwareMappingToSwap;
        }

        /// <summary>
        /// Update the invalid reason and validorInvalid enum value.
        /// </summary>
        /// <param name="importData">The import data.</param>
        /// <param name="failedReason">The failed reason.</param>
        /// <param name="enumValue">The enum value.</param>
        private static void SetImportDataInValidReason(ImportHardwareMappingData importData, string failedReason, ValidOrInvalid enumValue)
        {
            // Sets both the text and the state that SkipInvalidMappings later reports.
            importData.FailedReason = failedReason;
            importData.ValidOrInvalid = enumValue;
        }

        /// <summary>
        /// Validates if project facet attributes in Csv are null or empty.
        /// </summary>
        /// <param name="importData">
        /// The import data.
        /// </param>
        /// <returns>Returns true or false.</returns>
        private static bool IsImportDataProjectAttributesNotNullOrEmpty(ImportHardwareMappingData importData)
        {
            // True only when all five project columns are filled.
            return !string.IsNullOrEmpty(importData.ProjectFacetInstance) &&
                        !string.IsNullOrEmpty(importData.ProjectFacet) &&
                        !string.IsNullOrEmpty(importData.ProjectFacetType) &&
                        !string.IsNullOrEmpty(importData.FacetInterface) &&
                        !string.IsNullOrEmpty(importData.FacetInterfaceType);
        }

        /// <summary>
        /// Validates if import data is empty or null.
        /// </summary>
        /// <param name="importData">
        /// The import data.
        /// </param>
     /// <returns>Returns true or false.</returns>
        private static bool IsImportDataAttributesNotNullOrEmpty(ImportHardwareMappingData importData)
        {
            // True only when all four hardware columns are filled; the type must also contain '/'
            // for the later lookup.
            return !string.IsNullOrEmpty(importData.HardwareInstance) && !string.IsNullOrEmpty(importData.HardwareTemplate) && !string.IsNullOrEmpty(importData.HardwareMappingIf) && !string.IsNullOrEmpty(importData.HardwareMappingType);
        }

        /// <summary>
        /// The check duplicates.
        /// </summary>
        private void CheckDuplicates()
        {
            // Groups rows by the four hardware columns and files each group under "duplicate" when
            // it has more than one row, else "unique". Example: two rows on the same interface are
            // both flagged, giving two messages.
            var duplicatesCheckForTopology = this.importHardwareMappingData.GroupBy(p => new { p.HardwareInstance, p.HardwareTemplate, p.HardwareMappingIf, p.HardwareMappingType }).ToLookup(g => g.Skip(1).Any() ? "duplicate" : "unique");

            foreach (var row in duplicatesCheckForTopology.Where(p => p.Key == "duplicate"))
            {
                // Each lookup entry contains groups, so SelectMany flattens them to rows.
                foreach (var data in row.SelectMany(g => g))
                {
                    data.IsDuplicate = true;
                    data.ValidOrInvalid = ValidOrInvalid.Invalid;
                    // Each row gets at most one message, because the second pass skips rows
                    // flagged here; UpdateMappings relies on the message count matching the
                    // duplicate rows.
                    var duplicateMapping = string.Format(CultureInfo.InvariantCulture, "Mapping with {0}_{1}_{2} is skipped because it is duplicate.", data.HardwareInstance, data.HardwareMappingIf, data.ProjectFacet);
                    this.DuplicateMappings.Add(duplicateMapping);
                }
            }

            // The second pass groups by the five project columns; in groups of two or more only
            // rows with all five filled are flagged, so rows that only name hardware are never
            // duplicates of each other.
            var duplicatesCheckForProjectFacets = from mappingData in this.importHardwareMappingData
                                                  group mappingData by new { mappingData.ProjectFacet, mappingData.ProjectFacetInstance, mappingData.ProjectFacetType, mappingData.FacetInterface, mappingData.FacetInterfaceType }
                                                      into mappingDataGroup
                                                      where mappingDataGroup.Skip(1).Any()
                                                      select mappingDataGroup.Where(a => !(string.IsNullOrEmpty(a.ProjectFacet) || string.IsNullOrEmpty(a.ProjectFacetInstance) || string.IsNullOrEmpty(a.ProjectFacetType) || string.IsNullOrEmpty(a.FacetInterface) || string.IsNullOrEmpty(a.FacetInterfaceType)));

            foreach (var mapping in duplicatesCheckForProjectFacets)
            {
                foreach (var data in mapping)
                {
                    // Rows already flagged by the hardware pass, matched by KeyID, are not flagged
                    // or reported again.
                    if (duplicatesCheckForTopology.Where(p => p.Key == "duplicate").Any(p => p.SelectMany(g => g).Any(a => a.KeyID == data.KeyID)))
                    {
                        continue;
                    }

                    data.IsDuplicate = true;
                    data.ValidOrInvalid = ValidOrInvalid.Invalid;
                    var duplicateMapping = string.Format(CultureInfo.InvariantCulture, "Mapping with {0}_{1}_{2} is skipped because it is duplicate.", data.HardwareInstance, data.HardwareMappingIf, data.ProjectFacet);
                    this.DuplicateMappings.Add(duplicateMapping);
                }
            }
        }
        
        /// <summary>
        /// The delete hardware mapping.
        /// </summary>
        /// <param name="mappingsToDelete">
        /// The mappings to delete.
        /// </param>
        private void DeleteHardwareMapping(List<HardwareMapping> mappingsToDelete)
        {
            // Null or empty lists are ignored; otherwise the whole list is deleted in one call and
            // added to the deleted count.
            if (mappingsToDelete != null && mappingsToDelete.Any())
            {
                this.executable.DeleteHardwareMappingInternal(mappingsToDelete, true);
                this.deletedMappingsCount = mappingsToDelete.Count + this.deletedMappingsCount; 
            }
        }
        
        /// <summary>
        /// The add hardware mapping.
        /// </summary>
        /// <param name="newHardwareMappings">
        /// The new hardware mappings.
        /// </param>
        private void AddHardwareMapping(List<MappingItem> newHardwareMappings)
        {
            // Creates all queued mappings in one call, only when there is at least one.
            if (newHardwareMappings.Any())
            {
                var createHardwareMappings = new List<MappingItem>();
                foreach (var mappingItem in newHardwareMappings)
                {
                    createHardwareMappings.Add(mappingItem);
                }

                this.executable.CreateHardwareMapping(createHardwareMappings, true);
            }
        }
    }
}
