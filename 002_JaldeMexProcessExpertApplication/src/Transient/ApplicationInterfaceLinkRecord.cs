/*
 * Imports interface links between application instances from CSV or compact XML rows and applies
 * them to the opened instances. Import matches a record against the caller's dictionary of
 * imported instance records and their stored keys, and opens the first suitable destination
 * through the data provider. The record's Action then decides whether a link is created,
 * re-pointed to a new destination or removed; a blank action is treated as Create. A
 * processedLinkRecords list owned by the caller is read and extended along the way, so that the
 * same record, or for null interfaces its mirror image, is not applied twice. Each outcome is sent
 * through NotificationHelper and counted in one ImportSummary counter: Created, Updated, Deleted,
 * Skipped or Failed.
 */
namespace JaldeMex.ProcessExpert.Application.Transient
{
    using JaldeMex.ProcessExpert.Core;
    using JaldeMex.ProcessExpert.Data.Externalization;
    using JaldeMex.ProcessExpert.FoundationEssentials.Services;
    using JaldeMex.ProcessExpert.Instantiation;
    using JaldeMex.ProcessExpert.Instantiation.Transient;
    using JaldeMex.ProcessExpert.Templatization;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using Domain = JaldeMex.ProcessExpert.Instantiation.Domain;

    /// <summary>
    /// Contains members to maintain interface link information for import service.
    /// </summary>
    public class ApplicationInterfaceLinkRecord : InterfaceLinkRecord
    {
        /// <summary>
        /// Gets or sets a value indicating whether this instance is row item not matching.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is row item matching; otherwise, <c>false</c>.
        /// </value>
        public bool IsRowItemNotMatching { get; set; }

        /// <summary>
        /// Gets or sets the row item count
        /// </summary>
        public int RowItemCount { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is np orphan entry.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is row orphan entry; otherwise, <c>false</c>.
        /// </value>
        public bool IsNotOrphanEntry { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ApplicationInterfaceLinkRecord"/> class.
        /// </summary>
        /// <param name="interfaceLink">The interface link.</param>
        /// <param name="sourceInstance">The source instance.</param>
        public ApplicationInterfaceLinkRecord(InterfaceLink interfaceLink, Instance sourceInstance)
            : base(interfaceLink, sourceInstance)
        {
            // Orients the two hierarchical flags relative to the instance this record is built
            // for, not the link's stored direction. For a link A→B built for B,
            // IsSourceInstanceHierarchical takes B's flag and IsDestinationInstanceHierarchical
            // takes A's. Both ends must be ApplicationInstance objects, or the casts throw
            // InvalidCastException.
            if (interfaceLink.SourceInstance == sourceInstance)
            {
                this.IsSourceInstanceHierarchical = ((ApplicationInstance)interfaceLink.SourceInstance).IsHierarchical;
                this.IsDestinationInstanceHierarchical = ((ApplicationInstance)interfaceLink.DestinationInstance).IsHierarchical;
            }
            else
            {
                this.IsSourceInstanceHierarchical = ((ApplicationInstance)interfaceLink.DestinationInstance).IsHierarchical;
                this.IsDestinationInstanceHierarchical = ((ApplicationInstance)interfaceLink.SourceInstance).IsHierarchical;
            }
        }

        #region ISerializable
        /// <summary>
        /// Read a collection of <see cref="ApplicationInstanceRecord" /> objects.
        /// </summary>
        /// <param name="reader">IReader object for reading.</param>
        public override void Read(IReader reader)
        {
            // Two reader kinds are handled. A CompactXmlDeserializer restores the base fields plus
            // both hierarchical flags by name. Any other reader is cast to CsvDeserializer, so a
            // different IReader throws InvalidCastException.
            if (reader is CompactXmlDeserializer)
            {
                base.Read(reader);
                this.IsSourceInstanceHierarchical = reader.Read<bool>("IsSourceInstanceHierarchical", ValueMode.Independent);
                this.IsDestinationInstanceHierarchical = reader.Read<bool>("IsDestinationInstanceHierarchical", ValueMode.Independent);
            }
            else
            {
                string[] header = ((CsvDeserializer)reader).Headers;

                // Set on every CSV read, so the flag reflects only the current row. It turns true
                // when the row's cell count differs from the header count, for example 8 headers
                // and 7 cells.
                this.IsRowItemNotMatching = false;

                if (((CsvDeserializer)reader).Headers.Length != ((CsvDeserializer)reader).RowItem.Length)
                {
                    this.IsRowItemNotMatching = true;
                }

                // RowItemCount mirrors the deserializer's RowCount at the moment this row is read.
                this.RowItemCount = ((CsvDeserializer)reader).RowCount;

                if (header != null)
                {
                    // Each header name is passed in header order to the base class's ReadContents,
                    // together with the same reader.
                    foreach (string headerLine in header)
                    {
                        base.ReadContents(reader, headerLine);
                    }
                }
            }
        }

        /// <summary>
        /// Writes the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public override void Write(IWriter writer)
        {
            // Writing is delegated entirely to the base class, and the properties declared in this
            // class are not written here.
            base.Write(writer);
        }
        #endregion

        /// <summary>
        /// Import interface Link
        /// </summary>
        /// <param name="listOfRecords">List of application instance records.</param>
        /// <param name="sourceInstance">Source Instance</param>
        /// <param name="processedLinkRecords">Processed link records.</param>
        /// <param name="linkSummary">Link Summary</param>
        /// <param name="isFirstNullInterfaceLinkForInstance">Indicates whether it is link between same instance with Null interface or not</param>
        /// <param name="instanceRecord">Application Instance record</param>
        /// <returns>True if import is successful, otherwise false.</returns>
        public bool Import(
            Dictionary<ApplicationInstanceRecord, long> listOfRecords,
            Instance sourceInstance,
            List<InterfaceLinkRecord> processedLinkRecords,
            ImportSummary linkSummary,
            bool isFirstNullInterfaceLinkForInstance,
            ApplicationInstanceRecord instanceRecord)
        {
            // Stays false unless a destination is opened and ProcessLinkRecord succeeds for it;
            // every failure path below only notifies and counts.
            bool isSuccess = false;

            // Missing names, template identifier or paths are reported as failures, but the import
            // is not stopped. A record with an empty DestinationInstanceName is therefore counted
            // as failed here and is still tried below.
            this.PrepareForImport(sourceInstance, linkSummary);

            // Candidates match this link on either end, so the source instance's own record
            // normally appears in the list too; the loop below skips it.
            List<ApplicationInstanceRecord> destinationRecord = this.GetDestinationRecords(listOfRecords);

            ApplicationInstanceRecord newDestinationInstanceRecord;
            // The result is false only when the new-destination fields are partly filled.
            // newDestinationInstanceRecord stays null unless a record with the same name, template
            // and location is found.
            bool isNewDestinationValid = this.GetNewDestinationRecord(listOfRecords, out newDestinationInstanceRecord);

            // Only Update uses the new-destination fields, so an inconsistent set blocks only an
            // Update; a Create or Delete with the same fields proceeds. The record is added to
            // processedLinkRecords before notifying, so a second call finds it there and does not
            // report the failure again.
            if (!isNewDestinationValid && string.Equals(this.Action, "Update", StringComparison.OrdinalIgnoreCase))
            {
                if (!processedLinkRecords.Contains(this))
                {
                    processedLinkRecords.Add(this);
                    this.NotifyLinkFailure(sourceInstance, linkSummary, this.Action, "new destination link information is not present.");
                }
            }
            else
            {
                ApplicationInstance newDestinationInstance = null;

                if (destinationRecord.Count > 0)
                {
                    foreach (ApplicationInstanceRecord record in destinationRecord)
                    {
                        // Looks up the stored key for this record. FirstOrDefault over the
                        // dictionary yields a default pair whose Value is 0 when nothing matches,
                        // and the check below treats that as missing.
                        long destinationInstanceKey = listOfRecords.FirstOrDefault(r => r.Key == record).Value;

                        // Only positive keys are opened. A key of 0 or less falls through to the
                        // failure notice at the end of the loop body, and the loop moves on to the
                        // next candidate.
                        if (destinationInstanceKey > 0)
                        {
                            ApplicationInstance destinationInstance = SvcExecutionContext.Current.DataProvider.Open<ApplicationInstance>(destinationInstanceKey);

                            // Resolved before the self-check on every pass, so it is also set on a
                            // pass that is skipped just below.
                            newDestinationInstance = SetNewDestinationInstance(newDestinationInstanceRecord, isNewDestinationValid, newDestinationInstance, record, destinationInstance);
                            // Used only for its Action in ProcessLinkRecord.
                            // GetDestinationLinkRecord also reports a failure when the opened
                            // instance is the source and no link record points back to the
                            // importing record.
                            ApplicationInterfaceLinkRecord destinationLinkRecord = this.GetDestinationLinkRecord(sourceInstance, linkSummary, record, processedLinkRecords, instanceRecord, destinationInstance);

                            // The candidate list includes the source's own record, and no link
                            // from an instance to itself is attempted. continue skips both the
                            // processing and the failure notice at the end of the loop body.
                            if (destinationInstance == sourceInstance)
                            {
                                continue;
                            }

                            // ProcessLinkRecord and the methods it calls rely on this order: index
                            // 0 is the source and index 1 the destination.
                            List<Instance> sourceDestInstanceList = new List<Instance> { sourceInstance, destinationInstance };

                            bool currentIsSuccess = this.ProcessLinkRecord(
                                                                           sourceDestInstanceList,
                                                                           processedLinkRecords,
                                                                           destinationLinkRecord,
                                                                           linkSummary,
                                                                           isFirstNullInterfaceLinkForInstance,
                                                                           newDestinationInstance);

                            // Either way the loop ends after the first opened destination that
                            // differs from the source. At most one link is processed per call, and
                            // later candidates are ignored even when this one fails.
                            if (!currentIsSuccess)
                            {
                                break;
                            }

                            isSuccess = currentIsSuccess;
                            break;
                        }

                        // Reached only when the stored key is 0 or negative; one failure is
                        // counted for each such candidate.
                        this.NotifyLinkFailure(sourceInstance, linkSummary, this.Action, "destination instance does not have link information.");
                    }
                }
                else
                {
                    // No instance record matched this link's names, template identifiers,
                    // locations and identifiers on either end.
                    this.NotifyLinkFailure(sourceInstance, linkSummary, this.Action, "destination instance or destination link information is not present.");
                }
            }

            return isSuccess;
        }

        /// <summary>
        /// Sets the new destination instance.
        /// </summary>
        /// <param name="newDestinationInstanceRecord">The new destination instance record.</param>
        /// <param name="isNewDestinationValid">if set to <c>true</c> [is new destination valid].</param>
        /// <param name="newDestinationInstance">The new destination instance.</param>
        /// <param name="destinationRecord">The destination record.</param>
        /// <param name="destinationInstance">The destination instance.</param>
        /// <returns>Instance of application instance</returns>
        private static ApplicationInstance SetNewDestinationInstance(
            ApplicationInstanceRecord newDestinationInstanceRecord,
            bool isNewDestinationValid,
            ApplicationInstance newDestinationInstance,
            ApplicationInstanceRecord destinationRecord,
            ApplicationInstance destinationInstance)
        {
            // Returns the incoming value unchanged when the new-destination fields were
            // inconsistent or matched no record. In Import that value is then null, since only
            // this method ever assigns it.
            if (isNewDestinationValid && newDestinationInstanceRecord != null)
            {
                // When the new destination is the same record as the destination being processed,
                // the instance already opened is reused instead of opening the same key a second
                // time.
                if (newDestinationInstanceRecord == destinationRecord)
                {
                    newDestinationInstance = destinationInstance;
                }
                else
                {
                    // Otherwise the new destination is opened by the key of the instance held on
                    // its record, independently of the keys stored in the dictionary.
                    newDestinationInstance = SvcExecutionContext.Current.DataProvider.Open<ApplicationInstance>(newDestinationInstanceRecord.ApplicationInstance.Key);
                }
            }

            return newDestinationInstance;
        }

        /// <summary>
        /// Prepares for import.
        /// </summary>
        /// <param name="sourceInstance">The source instance.</param>
        /// <param name="linkSummary">The link summary.</param>
        private void PrepareForImport(Instance sourceInstance, ImportSummary linkSummary)
        {
            // The two checks are independent. A record missing both its destination name and its
            // source path is counted twice, raising linkSummary.Failed by 2.
            if (string.IsNullOrEmpty(this.DestinationInstanceName))
            {
                this.NotifyLinkFailure(sourceInstance, linkSummary, this.Action, "destination instance does not have link information.");
            }

            // A null or empty source template identifier, source name or source path triggers the
            // second failure. The destination template, the interface fields and the destination
            // path are not checked here.
            if (string.IsNullOrEmpty(this.SourceInstanceTemplateIdentifier) || string.IsNullOrEmpty(this.SourceInstanceName) || string.IsNullOrEmpty(this.SourcePath))
            {
                this.NotifyLinkFailure(sourceInstance, linkSummary, this.Action, "destination instance does not have link information.");
            }
        }

        /// <summary>
        /// Gets the link record for the destination.
        /// </summary>
        /// <param name="sourceInstance">Source Instance</param>
        /// <param name="linkSummary">Link Summary</param>
        /// <param name="destinationRecord">Destination Application Instance record</param>
        /// <param name="processedLinkRecords">Processed Link Records</param>
        /// <param name="instanceRecord">Application Instance record</param>
        /// <param name="destinationInstance">Destination Instance</param>
        /// <returns>Returns Application Interface link record for the destination.</returns>
        private ApplicationInterfaceLinkRecord GetDestinationLinkRecord(
            Instance sourceInstance,
            ImportSummary linkSummary,
            ApplicationInstanceRecord destinationRecord,
            List<InterfaceLinkRecord> processedLinkRecords,
            ApplicationInstanceRecord instanceRecord,
            ApplicationInstance destinationInstance)
        {
            // Collects the destination record's link records that name the importing instance's
            // root identifier on either end.
            List<ApplicationInterfaceLinkRecord> destinationLinkRecords = new List<ApplicationInterfaceLinkRecord>();

            foreach (ApplicationInterfaceLinkRecord linkRecord in destinationRecord.InterfaceLinkRecords)
            {
                if (instanceRecord.RootRecord.Identifier == linkRecord.DestinationInstanceIdentifier || instanceRecord.RootRecord.Identifier == linkRecord.SourceInstanceIdentifier)
                {
                    destinationLinkRecords.Add(linkRecord);
                }
            }

            ApplicationInterfaceLinkRecord destinationLinkRecord = null;

            if (destinationLinkRecords.Any())
            {
                // Leaves the last matching link record: with matches [L1, L2] the result is L2.
                foreach (ApplicationInterfaceLinkRecord linkRecord in destinationLinkRecords)
                {
                    destinationLinkRecord = linkRecord;
                }
            }
            else if (destinationInstance == sourceInstance)
            {
                // A missing back-link is reported only for a self-link. For any other destination
                // null is returned silently, and ProcessLinkRecord then sees a null Action for it.
                this.NotifyLinkFailure(sourceInstance, linkSummary, this.Action, "destination link information is not present or it is incorrect.");
            }

            return destinationLinkRecord;
        }

        /// <summary>
        /// Verifies the source and destination link information.
        /// </summary>
        /// <param name="linkRecord">The link record.</param>
        /// <returns>True is link is successful</returns>
        private bool VerifySourceAndDestinationLinkInfo(ApplicationInterfaceLinkRecord linkRecord)
        {
            // True when linkRecord describes the same link seen from the other end. Each of its
            // source fields must equal this record's destination field and each destination field
            // this record's source field, with the hierarchical flags swapped too. For this A→B, a
            // record B→A with matching interfaces, paths, names and templates passes; a second A→B
            // record fails.
            return linkRecord.SourceInterfaceIdentifier == this.DestinationInterfaceIdentifier
                && linkRecord.SourceInterfacePath == this.DestinationInterfacePath
                && linkRecord.DestinationInterfaceIdentifier == this.SourceInterfaceIdentifier
                && linkRecord.DestinationInterfacePath == this.SourceInterfacePath
                && linkRecord.SourceInstanceName == this.DestinationInstanceName
                && linkRecord.DestinationInstanceName == this.SourceInstanceName
                && linkRecord.IsSourceInstanceHierarchical == this.IsDestinationInstanceHierarchical
                && linkRecord.IsDestinationInstanceHierarchical == this.IsSourceInstanceHierarchical
                && linkRecord.SourcePath == this.DestinationPath
                && linkRecord.DestinationPath == this.SourcePath
                && linkRecord.SourceInstanceTemplateIdentifier == this.DestinationInstanceTemplateIdentifier
                && linkRecord.DestinationInstanceTemplateIdentifier == this.SourceInstanceTemplateIdentifier;
        }

        /// <summary>
        /// Verifies whether the link is unique or not
        /// </summary>
        /// <param name="link">Interface link record</param>
        /// <returns>True if instance is unique in the application, otherwise false.</returns>
        public bool IsLinkUnique(ApplicationInterfaceLinkRecord link)
        {
            // Returns false only when all eight fields are equal in the same direction; one
            // differing field makes the link unique, so a mirrored record with source and
            // destination swapped counts as unique. Equals is called on this record's values, so
            // each must be non-null.
            return !this.SourceInstanceName.Equals(link.SourceInstanceName)
                || !this.SourceInstanceTemplateIdentifier.Equals(link.SourceInstanceTemplateIdentifier)
                || !this.SourceInterfaceIdentifier.Equals(link.SourceInterfaceIdentifier)
                || !this.SourceInstanceIdentifier.Equals(link.SourceInstanceIdentifier)
                || !this.DestinationInstanceName.Equals(link.DestinationInstanceName)
                || !this.DestinationInstanceTemplateIdentifier.Equals(link.DestinationInstanceTemplateIdentifier)
                || !this.DestinationInterfaceIdentifier.Equals(link.DestinationInterfaceIdentifier)
                || !this.DestinationInstanceIdentifier.Equals(link.DestinationInstanceIdentifier);
        }

        /// <summary>
        /// Notify for the link failure.
        /// </summary>
        /// <param name="sourceInstance">The source instance.</param>
        /// <param name="linkSummary">The link summary.</param>
        /// <param name="action">The action.</param>
        /// <param name="reason">Reason for link failure.</param>
        private void NotifyLinkFailure(Instance sourceInstance, ImportSummary linkSummary, string action, string reason)
        {
            // The verb follows action, ignoring case. Delete gives "not deleted" and Create gives
            // "not created"; anything else, Update or an unrecognised action, gives "not updated".
            string message = string.Equals(action, "Delete", StringComparison.OrdinalIgnoreCase) ? "Link is not deleted between {0}[{1}] and {2}[{3}]" : string.Equals(action, "Create", StringComparison.OrdinalIgnoreCase) ? "Link is not created between {0}[{1}] and {2}[{3}]" : "Link is not updated between {0}[{1}] and {2}[{3}]";
            // With action Update and reason "x" the template becomes "Link is not updated between
            // {0}[{1}] and {2}[{3}] - x". A null or empty reason leaves the template unchanged.
            message = string.IsNullOrEmpty(reason) ? message : message + " - " + reason;
            // The notification category has only two values: "Delete Link" for Delete, and "Create
            // Link" for every other action, Update included.
            action = string.Equals(action, "Delete", StringComparison.OrdinalIgnoreCase) ? "Delete Link" : "Create Link";
            // Placeholders are filled from this record's identifiers in the order source instance,
            // source interface, destination instance, destination interface, regardless of which
            // instance is passed in.
            string result = string.Format(CultureInfo.InvariantCulture, message, this.SourceInstanceIdentifier, this.SourceInterfaceIdentifier, this.DestinationInstanceIdentifier, this.DestinationInterfaceIdentifier, reason);

            // Sent against sourceInstance.FullPath, so sourceInstance must be non-null. Failed
            // goes up once per call, whatever the reason.
            NotificationHelper.SendNotification(action, sourceInstance.FullPath, result, "Instance", false);
            linkSummary.Failed++;
        }

        /// <summary>
        /// Notify for the link failure.
        /// </summary>
        /// <param name="sourceInstanceFullPath">The source instance full path.</param>
        /// <param name="linkSummary">The link summary.</param>
        /// <param name="action">The action.</param>
        /// <param name="reason">Reason for link skipping.</param>
        public void NotifyLinkCreationSkipped(string sourceInstanceFullPath, ImportSummary linkSummary, string action, string reason)
        {
            // Built in two steps: for identifiers A, i1, B, i2 the final text is "Link between
            // A[i1] and B[i2] is skipped". The action argument is used as the notification
            // category, and callers in this class pass "Update".
            string message = string.Format(CultureInfo.InvariantCulture, "Link between {0}[{1}] and {2}[{3}]", this.SourceInstanceIdentifier, this.SourceInterfaceIdentifier, this.DestinationInstanceIdentifier, this.DestinationInterfaceIdentifier);
            message = string.Format(CultureInfo.InvariantCulture, "{0} is skipped", message);

            NotificationHelper.SendNotification(action, sourceInstanceFullPath, message, "Instance", false);
            // Counted as Skipped rather than Failed; CreateLink uses this when the link already
            // exists.
            linkSummary.Skipped++;
        }

        /// <summary>
        /// Gets the destination application instance record.
        /// </summary>
        /// <param name="listOfRecords">Dictionary of instance record and their key</param>
        /// <returns>Application Instance record matching the importing record.</returns>
        private List<ApplicationInstanceRecord> GetDestinationRecords(Dictionary<ApplicationInstanceRecord, long> listOfRecords)
        {
            // Builds the list Import walks through to find a destination instance for this link.
            List<ApplicationInstanceRecord> destinationRecord = new List<ApplicationInstanceRecord>();

            foreach (KeyValuePair<ApplicationInstanceRecord, long> record in listOfRecords)
            {
                // The instance name is read from the "$Name" parameter of the "$System" category
                // on each record's root. A record lacking either is never a candidate.
                CategorizedParameters parameters = record.Key.RootRecord.Parameters.Categories.FirstOrDefault(i => i.Category == "$System");
                if (parameters != null)
                {
                    var nameParameter = parameters.ParameterRecords.FirstOrDefault(p => p.Identifier == "$Name");
                    if (nameParameter != null)
                    {
                        // Each test accepts the destination or the source value on its own, so a
                        // record passes when, for example, its name matches the source while its
                        // identifier matches the destination. The source instance's own record
                        // passes too, and Import skips it.
                        if (nameParameter.Value == this.DestinationInstanceName || nameParameter.Value == this.SourceInstanceName)
                        {
                            if (record.Key.RootRecord.TemplateIdentifier == this.DestinationInstanceTemplateIdentifier || record.Key.RootRecord.TemplateIdentifier == this.SourceInstanceTemplateIdentifier)
                            {
                                if (record.Key.Location == this.DestinationPath || record.Key.Location == this.SourcePath)
                                {
                                    if (record.Key.RootRecord.Identifier == this.DestinationInstanceIdentifier
                                        || record.Key.RootRecord.Identifier == this.SourceInstanceIdentifier)
                                    {
                                        destinationRecord.Add(record.Key);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Order follows the dictionary's enumeration. Import processes only the first
            // candidate that opens to an instance other than the source.
            return destinationRecord;
        }

        /// <summary>
        /// Gets the application instance record whose information is available in this record
        /// </summary>
        /// <param name="listOfRecords">Dictionary of instance record and their key</param>
        /// <param name="newRecord">out parameter to get application instance record</param>
        /// <returns>Returns true if new record info is valid, otherwise false.</returns>
        private bool GetNewDestinationRecord(Dictionary<ApplicationInstanceRecord, long> listOfRecords, out ApplicationInstanceRecord newRecord)
        {
            newRecord = null;
            bool isValid = true;
            // A NewDestinationInterfaceIdentifier starting with "NullInterfaceRole" marks a null
            // interface, and for it NewDestinationInterfacePath is left out of both checks below.
            bool isNullInterface = !string.IsNullOrEmpty(this.NewDestinationInterfaceIdentifier) && this.NewDestinationInterfaceIdentifier.StartsWith("NullInterfaceRole");
            // Together the two flags detect a partly filled set: all fields empty gives (true,
            // false), all filled gives (false, true), and a mix gives (true, true).
            bool isAnyEmpty = this.IsAnyNewDestinationEmpty(isNullInterface);
            bool isAnyNotEmpty = this.IsAnyNewDestinationNotEmpty(isNullInterface);

            // Only a mix is invalid. When every field is empty the search below still runs,
            // comparing against those empty values.
            if (isAnyEmpty && isAnyNotEmpty)
            {
                isValid = false;
            }
            else
            {
                foreach (KeyValuePair<ApplicationInstanceRecord, long> record in listOfRecords)
                {
                    CategorizedParameters parameters = record.Key.RootRecord.Parameters.Categories.FirstOrDefault(i => i.Category == "$System");
                    if (parameters != null)
                    {
                        var nameParameter = parameters.ParameterRecords.FirstOrDefault(p => p.Identifier == "$Name");
                        if (nameParameter != null)
                        {
                            // Unlike GetDestinationRecords, only name, template identifier and
                            // location are compared here, not the instance identifier, and the
                            // first match wins.
                            if (nameParameter.Value == this.NewDestinationInstanceName)
                            {
                                if (record.Key.RootRecord.TemplateIdentifier == this.NewDestinationInstanceTemplateIdentifier)
                                {
                                    if (record.Key.Location == this.NewDestinationPath)
                                    {
                                        newRecord = record.Key;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return isValid;
        }

        /// <summary>
        /// Verifies wether any member in the new destination is not empty
        /// </summary>
        /// <param name="isNullInterface">returns true if interface passed for any attribute is null interface, otherwise false</param>
        /// <returns>bool stating any property is empty or not</returns>
        private bool IsAnyNewDestinationNotEmpty(bool isNullInterface)
        {
            // The null-interface variant leaves out NewDestinationInterfacePath; otherwise the
            // same four fields and the path are tested.
            if (isNullInterface)
            {
                return !string.IsNullOrEmpty(this.NewDestinationPath) ||
                !string.IsNullOrEmpty(this.NewDestinationInstanceName) ||
                !string.IsNullOrEmpty(this.NewDestinationInstanceTemplateIdentifier) ||
                !string.IsNullOrEmpty(this.NewDestinationInterfaceIdentifier);
            }
            else
            {
                return !string.IsNullOrEmpty(this.NewDestinationPath) ||
                !string.IsNullOrEmpty(this.NewDestinationInstanceName) ||
                !string.IsNullOrEmpty(this.NewDestinationInstanceTemplateIdentifier) ||
                !string.IsNullOrEmpty(this.NewDestinationInterfaceIdentifier) ||
                !string.IsNullOrEmpty(this.NewDestinationInterfacePath);
            }
        }

        /// <summary>
        /// Verifies wether any member in the new destination is empty
        /// </summary>
        /// <param name="isNullInterface">returns true if interface passed for any attribute is null interface, otherwise false</param>
        /// <returns>bool stating any property is empty or not</returns>
        private bool IsAnyNewDestinationEmpty(bool isNullInterface)
        {
            // The exact complement of IsAnyNewDestinationNotEmpty over the same fields: true as
            // soon as one of them is null or empty.
            if (isNullInterface)
            {
                return string.IsNullOrEmpty(this.NewDestinationPath) ||
                            string.IsNullOrEmpty(this.NewDestinationInstanceName) ||
                            string.IsNullOrEmpty(this.NewDestinationInstanceTemplateIdentifier) ||
                            string.IsNullOrEmpty(this.NewDestinationInterfaceIdentifier);
            }
            else
            {
                return string.IsNullOrEmpty(this.NewDestinationPath) ||
                            string.IsNullOrEmpty(this.NewDestinationInstanceName) ||
                            string.IsNullOrEmpty(this.NewDestinationInstanceTemplateIdentifier) ||
                            string.IsNullOrEmpty(this.NewDestinationInterfaceIdentifier) ||
                            string.IsNullOrEmpty(this.NewDestinationInterfacePath);
            }
        }

        /// <summary>
        /// Creates the link record.
        /// </summary>
        /// <param name="sourceDestInstanceList">List of source and destination instance</param>
        /// <param name="processedLinkRecords">Processed link records.</param>
        /// <param name="linkSummary">The link summary.</param>
        /// <param name="isFirstNullInterfaceLinkForInstance">Indicates whether it is link between same instance with Null interface or not</param>
        /// <returns>True if the link record is processed.</returns>
        private bool ProcessLinkRecordCreate(List<Instance> sourceDestInstanceList, List<InterfaceLinkRecord> processedLinkRecords, ImportSummary linkSummary, bool isFirstNullInterfaceLinkForInstance)
        {
            // shouldProcessLink records whether this is the first null-interface link, either
            // because nothing has been processed yet or because the caller says so.
            bool shouldProcessLink = false;
            bool isSuccess = false;

            // A null-interface link is recognised on either end. Contains is called on the
            // identifiers, so they must be non-null.
            if (this.SourceInterfaceIdentifier.Contains("NullInterface") || this.DestinationInterfaceIdentifier.Contains("NullInterface"))
            {
                if (processedLinkRecords.Count == 0 || isFirstNullInterfaceLinkForInstance)
                {
                    shouldProcessLink = true;
                }

                // Check whether the link involving null interface is already processed or not, if processed then no need to process this link
                this.ProcessLinkRecord(ref processedLinkRecords);
            }

            // When the ref overload has just added this record because an equivalent link was
            // already processed, creation is skipped here and false is returned.
            if (!processedLinkRecords.Contains(this))
            {
                // CreateLink does not receive the list, so the test below is always true at this
                // point. The record is added after every creation attempt, successful or not.
                isSuccess = this.CreateLink(sourceDestInstanceList, linkSummary);

                if (shouldProcessLink || !processedLinkRecords.Contains(this))
                {
                    processedLinkRecords.Add(this);
                }
            }

            // Both instances are unloaded whether or not a link was created or attempted.
            sourceDestInstanceList[0].Unload(false);
            sourceDestInstanceList[1].Unload(false);

            return isSuccess;
        }

        /// <summary>
        /// Processes the link record.
        /// </summary>
        /// <param name="processedLinkRecords">Processed link records.</param>
        private void ProcessLinkRecord(ref List<InterfaceLinkRecord> processedLinkRecords)
        {
            // Adds this record when any processed record describes the same link in either
            // direction, for example a processed B[i2]→A[i1] for this A[i1]→B[i2].
            foreach (InterfaceLinkRecord linkRecord in processedLinkRecords)
            {
                if (this.IsLinkRecordValid(linkRecord))
                {
                    if (processedLinkRecords.Contains(this))
                    {
                        break;
                    }

                    // The break right after Add matters: continuing the foreach after changing the
                    // list would make the enumerator throw InvalidOperationException.
                    processedLinkRecords.Add(this);
                    break;
                }
            }
        }

        /// <summary>
        /// To check the link is valid or not
        /// </summary>
        /// <param name="linkrecord">Iterface linkrecord</param>
        /// <returns>True if Source instance, destination instance, source interface, destination interface are matching, otherwise false.</returns>
        private bool IsLinkRecordValid(InterfaceLinkRecord linkrecord)
        {
            // && binds tighter than ||, so this reads as all four identifiers equal in the same
            // direction, or all four equal with source and destination swapped.
            return (linkrecord.SourceInstanceIdentifier == this.SourceInstanceIdentifier) &&
                   (linkrecord.DestinationInstanceIdentifier == this.DestinationInstanceIdentifier) &&
                   (linkrecord.SourceInterfaceIdentifier == this.SourceInterfaceIdentifier) &&
                   (linkrecord.DestinationInterfaceIdentifier == this.DestinationInterfaceIdentifier) ||
                   (linkrecord.SourceInstanceIdentifier == this.DestinationInstanceIdentifier) &&
                   (linkrecord.DestinationInstanceIdentifier == this.SourceInstanceIdentifier) &&
                   (linkrecord.SourceInterfaceIdentifier == this.DestinationInterfaceIdentifier) &&
                   (linkrecord.DestinationInterfaceIdentifier == this.SourceInterfaceIdentifier);
        }

        /// <summary>
        /// Processes the link record.
        /// </summary>
        /// <param name="sourceDestInstanceList">List of source and destination instance</param>
        /// <param name="processedLinkRecords">Processed link records.</param>
        /// <param name="destinationLinkRecord">Destination link record to compare.</param>
        /// <param name="linkSummary">The link summary.</param>
        /// <param name="isFirstNullInterfaceLinkForInstance">Indicates whether it is link between same instance with Null interface or not</param>
        /// <param name="newDestinationInstance">New destination instance</param>
        /// <returns>True if import process is successful, otherwise false.</returns>
        private bool ProcessLinkRecord(
            List<Instance> sourceDestInstanceList,
            List<InterfaceLinkRecord> processedLinkRecords,
            ApplicationInterfaceLinkRecord destinationLinkRecord,
            ImportSummary linkSummary,
            bool isFirstNullInterfaceLinkForInstance,
            ApplicationInstance newDestinationInstance)
        {
            bool isValid = false;

            // this is just a precaution we ensure that action is not left empty in the file
            if (string.IsNullOrWhiteSpace(this.Action))
            {
                // Written back to this.Action, so every later notification for this record reports
                // Create.
                this.Action = "Create";
            }

            // Create and Update are handled by the first two branches. In the final else this flag
            // is therefore false, and the message there reports this.Action.
            bool isAction1Available = IsCreate(this.Action);

            if (string.Equals(this.Action, "Create", StringComparison.OrdinalIgnoreCase))
            {
                // Create runs through the duplicate and null-interface checks of
                // ProcessLinkRecordCreate before CreateLink is tried.
                isValid = this.ProcessLinkRecordCreate(sourceDestInstanceList, processedLinkRecords, linkSummary, isFirstNullInterfaceLinkForInstance);
            }
            else if (string.Equals(this.Action, "Update", StringComparison.OrdinalIgnoreCase))
            {
                // Update becomes a plain creation when no new destination instance was resolved,
                // and otherwise re-points the existing link to the new destination.
                isValid = this.CreateOrUpdateLinkRecord(sourceDestInstanceList, processedLinkRecords, linkSummary, isFirstNullInterfaceLinkForInstance, newDestinationInstance);
            }
            else if (string.Equals(this.Action, "Delete", StringComparison.OrdinalIgnoreCase) || string.Equals(destinationLinkRecord?.Action, "Delete", StringComparison.OrdinalIgnoreCase))
            {
                // Delete is also chosen when this record's action is unrecognised but the matching
                // destination link record's action is Delete, for example this.Action "Remove"
                // with destination "delete". A null destinationLinkRecord yields a null action
                // that matches nothing. A record already processed is not deleted again and
                // returns false.
                if (!processedLinkRecords.Contains(this))
                {
                    isValid = this.DeleteLink(sourceDestInstanceList[0], sourceDestInstanceList[1], linkSummary);
                    processedLinkRecords.Add(this);
                }
            }
            else
            {
                string action = !isAction1Available ? this.Action : destinationLinkRecord?.Action;
                // A failure for an unknown action is reported with the Create verb and category
                // whatever action was given; the bad value is quoted in the reason.
                this.NotifyLinkFailure(sourceDestInstanceList[0], linkSummary, "Create", string.Format(CultureInfo.InvariantCulture, "action {0} provided was incorrect.", action));
            }

            return isValid;
        }

        /// <summary>
        /// Verifies whether given action is Create or Update
        /// </summary>
        /// <param name="action">Action value in the link record</param>
        /// <returns>True if action is update or create, otherwise false.</returns>
        private static bool IsCreate(string action)
        {
            // The comparison ignores case, so "update" and "CREATE" both count.
            return string.Equals(action, "Update", StringComparison.OrdinalIgnoreCase) || string.Equals(action, "Create", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Creates Or Updates the link record.
        /// </summary>
        /// <param name="sourceDestInstanceList">List of source and destination instance</param>
        /// <param name="processedLinkRecords">Processed link records.</param>
        /// <param name="linkSummary">The link summary.</param>
        /// <param name="isFirstNullInterfaceLinkForInstance">Indicates whether it is link between same instance with Null interface or not</param>
        /// <param name="newDestinationInstance">New destination instance</param>
        /// <returns>True if the link record is processed.</returns>
        private bool CreateOrUpdateLinkRecord(List<Instance> sourceDestInstanceList, List<InterfaceLinkRecord> processedLinkRecords, ImportSummary linkSummary, bool isFirstNullInterfaceLinkForInstance, ApplicationInstance newDestinationInstance)
        {
            bool isValid = false;

            // newDestinationInstance is null when the new-destination fields were all empty or
            // matched no record, and the link is then created as for Create.
            if (newDestinationInstance == null)
            {
                isValid = this.ProcessLinkRecordCreate(sourceDestInstanceList, processedLinkRecords, linkSummary, isFirstNullInterfaceLinkForInstance);
            }
            else
            {
                // A record already in processedLinkRecords is not updated again; false is returned
                // without any notification.
                if (!processedLinkRecords.Contains(this))
                {
                    isValid = this.UpdateLink(sourceDestInstanceList, processedLinkRecords, newDestinationInstance, linkSummary);
                }
            }

            return isValid;
        }

        /// <summary>
        /// Creates the link between source and destination instances.
        /// </summary>
        /// <param name="sourceDestInstanceList">List of source and destination instance</param>
        /// <param name="linkSummary">The link summary.</param>
        /// <returns>True if the link is created, otherwise false.</returns>
        private bool CreateLink(List<Instance> sourceDestInstanceList, ImportSummary linkSummary)
        {
            bool isValid = false;
            Instance sourceInstance = sourceDestInstanceList[0];
            Instance destinationInstance = sourceDestInstanceList[1];

            // The first lookup ignores case, and backslashes in the record's path become "|"
            // before the comparison with ParentPath. A SourceInterfacePath of "Root\Sub" therefore
            // matches a ParentPath of "root|sub".
            InstanceInterface sourceInterface = sourceInstance.ExposedInterfaces.FirstOrDefault(k => k.Identifier.ToLower() == this.SourceInterfaceIdentifier.ToLower() && k.ParentPath.ToLower() == this.SourceInterfacePath.Replace(@"\", @"|").ToLower());
            if (sourceInterface == null)
            {
                // Fallback for a record written from the other end: the source instance is
                // searched for the destination interface fields, compared with exact case.
                sourceInterface = sourceInstance.ExposedInterfaces.FirstOrDefault(a => a.Identifier == this.DestinationInterfaceIdentifier && a.ParentPath == this.DestinationInterfacePath.Replace(@"\", @"|"));
            }

            // Same lookup on the destination instance, with the source interface fields as the
            // exact-case fallback.
            InstanceInterface destinationInterface = destinationInstance.ExposedInterfaces.FirstOrDefault(a => a.Identifier.ToLower() == this.DestinationInterfaceIdentifier.ToLower() && a.ParentPath.ToLower() == this.DestinationInterfacePath.Replace(@"\", @"|").ToLower());
            if (destinationInterface == null)
            {
                destinationInterface = destinationInstance.ExposedInterfaces.FirstOrDefault(k => k.Identifier == this.SourceInterfaceIdentifier && k.ParentPath == this.SourceInterfacePath.Replace(@"\", @"|"));
            }

            if (sourceInterface != null && destinationInterface != null)
            {
                string reason;
                // A link is created only after Domain.CanCreateInterfaceLink agrees. On refusal,
                // its reason decides between a skip and a failure.
                if (Domain.CanCreateInterfaceLink(sourceInstance, sourceInterface, destinationInstance, destinationInterface, out reason, true))
                {
                    // set binding type
                    InterfaceLink interfaceLink = Domain.CreateInterfaceLink(sourceInstance, sourceInterface, destinationInstance, destinationInterface);

                    if (interfaceLink != null)
                    {
                        BindingType result;
                        // BindingType is parsed ignoring case. An empty or unparsable value leaves
                        // the binding type CreateInterfaceLink gave the link, and the property is
                        // written only when it differs.
                        if (Enum.TryParse(this.BindingType, true, out result))
                        {
                            if (interfaceLink.InterfaceLinkBindingType != result)
                            {
                                interfaceLink.InterfaceLinkBindingType = result;
                            }
                        }

                        // The message uses the identifiers of the resolved instances and
                        // interfaces, not the strings stored on the record.
                        string message = string.Format(CultureInfo.InvariantCulture, "Link is created between {0}[{1}] and {2}[{3}]", sourceInstance.Identifier, sourceInterface.Identifier, destinationInstance.Identifier, destinationInterface.Identifier);
                        NotificationHelper.SendNotification("Create Link", sourceInstance.FullPath, message, "Instance", false);
                        linkSummary.Created++;
                        isValid = true;
                    }
                    else
                    {
                        // A null link with Domain.IsInterfaceLinkExist set counts as a skip; any
                        // other null result is a failure without reason text.
                        if (Domain.IsInterfaceLinkExist)
                        {
                            this.NotifyLinkCreationSkipped(sourceInstance.FullPath, linkSummary, "Update", string.Empty);
                        }
                        else
                        {
                            this.NotifyLinkFailure(sourceInstance, linkSummary, this.Action, string.Empty);
                        }
                    }
                }
                else if (reason == "Link already exists.")
                {
                    // The reason is compared exactly, so any other wording falls to the failure
                    // branch below. The existing link, searched in both orientations, still takes
                    // the record's binding type when it parses, and the record is counted as
                    // skipped, not created.
                    if (sourceInterface != null && destinationInterface != null)
                    {
                        InterfaceLink interfaceLink = sourceInstance.InterfaceLinks.FirstOrDefault(i => i.SourceInstance == sourceInstance && i.DestinationInstance == destinationInstance && i.SourceInterface == sourceInterface && i.DestinationInterface == destinationInterface)
                                                      ?? sourceInstance.InterfaceLinks.FirstOrDefault(i => i.SourceInstance == destinationInstance && i.DestinationInstance == sourceInstance && i.SourceInterface == destinationInterface && i.DestinationInterface == sourceInterface);

                        BindingType result;
                        if (Enum.TryParse(this.BindingType, true, out result) && interfaceLink != null)
                        {
                            if (interfaceLink.InterfaceLinkBindingType != result)
                            {
                                interfaceLink.InterfaceLinkBindingType = result;
                            }
                        }
                    }

                    this.NotifyLinkCreationSkipped(sourceInstance.FullPath, linkSummary, "Update", string.Empty);
                }
                else
                {
                    // Any other refusal is a failure carrying the reason from
                    // CanCreateInterfaceLink.
                    this.NotifyLinkFailure(sourceInstance, linkSummary, this.Action, reason);
                }
            }
            else
            {
                // Either interface missing on its instance after both lookups fails the record.
                this.NotifyLinkFailure(sourceInstance, linkSummary, this.Action, "source interface or destination interface is not present.");
            }

            return isValid;
        }

        /// <summary>
        /// Updates the link.
        /// </summary>
        /// <param name="sourceDestInstanceList">List of source and destination instance</param>
        /// <param name="processedLinkRecords">Processed link records.</param>
        /// <param name="newDestinationInstance">New destination instance</param>
        /// <param name="linkSummary">The link summary.</param>
        /// <returns>True if update is successful, otherwise false.</returns>
        private bool UpdateLink(
            List<Instance> sourceDestInstanceList,
            List<InterfaceLinkRecord> processedLinkRecords,
            Instance newDestinationInstance,
            ImportSummary linkSummary)
        {
            bool isValid = false;

            // Marked processed before any lookup, so a failed update is not retried by a later
            // call sharing the same processedLinkRecords.
            if (!processedLinkRecords.Contains(this))
            {
                processedLinkRecords.Add(this);
            }

            Instance sourceInstance = sourceDestInstanceList[0];
            Instance destinationInstance = sourceDestInstanceList[1];

            // Unlike CreateLink, these lookups compare case exactly; paths still have "\" replaced
            // by "|".
            InstanceInterface sourceInterface = sourceInstance.ExposedInterfaces.FirstOrDefault(k => k.Identifier == this.SourceInterfaceIdentifier && k.ParentPath == this.SourceInterfacePath.Replace(@"\", @"|"));
            InstanceInterface destinationInterface = destinationInstance.ExposedInterfaces.FirstOrDefault(a => a.Identifier == this.DestinationInterfaceIdentifier && a.ParentPath == this.DestinationInterfacePath.Replace(@"\", @"|"));

            // The mirrored lookup runs only when neither interface was found. If exactly one was
            // found, the update fails below.
            if (sourceInterface == null && destinationInterface == null)
            {
                sourceInterface = sourceInstance.ExposedInterfaces.FirstOrDefault(k => k.Identifier == this.DestinationInterfaceIdentifier && k.ParentPath == this.DestinationInterfacePath.Replace(@"\", @"|"));
                destinationInterface = destinationInstance.ExposedInterfaces.FirstOrDefault(a => a.Identifier == this.SourceInterfaceIdentifier && a.ParentPath == this.SourceInterfacePath.Replace(@"\", @"|"));
            }

            // The new destination interface is found only through the record's NewDestination
            // fields on the new destination instance, with no mirrored fallback.
            InstanceInterface newDestinationInterface = newDestinationInstance.ExposedInterfaces.FirstOrDefault(a => a.Identifier == this.NewDestinationInterfaceIdentifier && a.ParentPath == this.NewDestinationInterfacePath.Replace(@"\", @"|"));

            if (sourceInterface != null && destinationInterface != null && newDestinationInterface != null)
            {
                // The existing link may be stored from either end, so both orientations are tried.
                // A null result is reported as a failure by NotifyLinkUpdate.
                InterfaceLink interfaceLink = sourceInstance.InterfaceLinks.FirstOrDefault(i => i.SourceInstance == sourceInstance && i.DestinationInstance == destinationInstance && i.SourceInterface == sourceInterface && i.DestinationInterface == destinationInterface)
                                              ?? sourceInstance.InterfaceLinks.FirstOrDefault(i => i.SourceInstance == destinationInstance && i.DestinationInstance == sourceInstance && i.SourceInterface == destinationInterface && i.DestinationInterface == sourceInterface);

                isValid = this.NotifyLinkUpdate(sourceInstance, newDestinationInstance, linkSummary, sourceInterface, newDestinationInterface, interfaceLink);
            }
            else
            {
                this.NotifyLinkFailure(sourceInstance, linkSummary, "Update", "source interface or destination interface is not present.");
            }

            return isValid;
        }

        /// <summary>
        /// Notifies for link update.
        /// </summary>
        /// <param name="sourceInstance">The source instance.</param>
        /// <param name="newDestinationInstance">New destination instance</param>
        /// <param name="linkSummary">The link summary.</param>
        /// <param name="sourceInterface">The source interface.</param>
        /// <param name="newDestinationInterface">The destination interface.</param>
        /// <param name="interfaceLink">The interface link.</param>
        /// <returns>True if notification is successful, otherwise false.</returns>
        private bool NotifyLinkUpdate(Instance sourceInstance, Instance newDestinationInstance, ImportSummary linkSummary, InstanceInterface sourceInterface, InstanceInterface newDestinationInterface, InterfaceLink interfaceLink)
        {
            bool isValid = false;
            if (interfaceLink != null)
            {
                string reason;
                // The new link is checked before the old one is removed, so a refusal leaves the
                // existing link untouched.
                if (Domain.CanCreateInterfaceLink(sourceInstance, sourceInterface, newDestinationInstance, newDestinationInterface, out reason, true))
                {
                    // Order matters: the old link is deleted before the new one is created. The
                    // new link always runs from sourceInstance and sourceInterface to the new
                    // destination, whatever direction the old link was stored in.
                    Domain.DeleteInterfaceLink(interfaceLink);
                    InterfaceLink newCreatedInterfaceLink = Domain.CreateInterfaceLink(sourceInstance, sourceInterface, newDestinationInstance, newDestinationInterface);

                    // When the new link is not created, the old link is put back and the update fails.
                    if (newCreatedInterfaceLink == null)
                    {
                        // Rollback re-creates the old link from the endpoints of the deleted link
                        // object. It copies the old binding type back when the re-created link has
                        // a different one.
                        InterfaceLink restoredLink = Domain.CreateInterfaceLink(interfaceLink.SourceInstance, interfaceLink.SourceInterface, interfaceLink.DestinationInstance, interfaceLink.DestinationInterface);
                        if (restoredLink != null && restoredLink.InterfaceLinkBindingType != interfaceLink.InterfaceLinkBindingType)
                        {
                            restoredLink.InterfaceLinkBindingType = interfaceLink.InterfaceLinkBindingType;
                        }

                        this.NotifyLinkFailure(sourceInstance, linkSummary, "Update", string.Empty);
                        return false;
                    }

                    BindingType result;
                    // A parsed BindingType overrides the binding of the new link; otherwise the
                    // link keeps what CreateInterfaceLink gave it.
                    if (Enum.TryParse(this.BindingType, true, out result) && newCreatedInterfaceLink != null)
                    {
                        if (newCreatedInterfaceLink.InterfaceLinkBindingType != result)
                        {
                            newCreatedInterfaceLink.InterfaceLinkBindingType = result;
                        }
                    }

                    // Placeholders {0} and {1} repeat: for A[i1]→B[i2] updated to C[i3] the text
                    // reads "Link is updated between A[i1] and B[i2] to A[i1] and C[i3]".
                    string message = string.Format(CultureInfo.InvariantCulture, "Link is updated between {0}[{1}] and {2}[{3}] to {0}[{1}] and {4}[{5}]", interfaceLink.SourceInstance.Identifier, interfaceLink.SourceInterface.Identifier, interfaceLink.DestinationInstance.Identifier, interfaceLink.DestinationInterface.Identifier, newDestinationInstance.Identifier, newDestinationInterface.Identifier);
                    NotificationHelper.SendNotification("Update Link", interfaceLink.SourceInstance.FullPath, message, "Instance", false);

                    linkSummary.Updated++;
                    isValid = true;
                }
                else
                {
                    this.NotifyLinkFailure(sourceInstance, linkSummary, "Update", reason);
                }
            }
            else
            {
                // Both interfaces were found, but no link joins them in either direction.
                this.NotifyLinkFailure(sourceInstance, linkSummary, "Update", "link was not available for Updation.");
            }

            return isValid;
        }

        /// <summary>
        /// Deletes the link between the source instance and destination instance.
        /// </summary>
        /// <param name="sourceInstance">The source instance.</param>
        /// <param name="destinationInstance">The destination instance.</param>
        /// <param name="linkSummary">The link summary.</param>
        /// <returns>True if link deletion is successful, otherwise false.</returns>
        private bool DeleteLink(Instance sourceInstance, Instance destinationInstance, ImportSummary linkSummary)
        {
            bool isValid = false;

            // Exact-case lookups, with the mirrored fallback only when neither interface was
            // found, as in UpdateLink.
            InstanceInterface sourceInterface = sourceInstance.ExposedInterfaces.FirstOrDefault(k => k.Identifier == this.SourceInterfaceIdentifier && k.ParentPath == this.SourceInterfacePath.Replace(@"\", @"|"));
            InstanceInterface destinationInterface = destinationInstance.ExposedInterfaces.FirstOrDefault(a => a.Identifier == this.DestinationInterfaceIdentifier && a.ParentPath == this.DestinationInterfacePath.Replace(@"\", @"|"));

            if (sourceInterface == null && destinationInterface == null)
            {
                sourceInterface = sourceInstance.ExposedInterfaces.FirstOrDefault(k => k.Identifier == this.DestinationInterfaceIdentifier && k.ParentPath == this.DestinationInterfacePath.Replace(@"\", @"|"));
                destinationInterface = destinationInstance.ExposedInterfaces.FirstOrDefault(a => a.Identifier == this.SourceInterfaceIdentifier && a.ParentPath == this.SourceInterfacePath.Replace(@"\", @"|"));
            }

            if (sourceInterface != null && destinationInterface != null)
            {
                // The link is searched in both orientations. A null result becomes the "link was
                // not available for deletion" failure.
                InterfaceLink interfaceLink = sourceInstance.InterfaceLinks.FirstOrDefault(i => i.SourceInstance == sourceInstance && i.DestinationInstance == destinationInstance && i.SourceInterface == sourceInterface && i.DestinationInterface == destinationInterface)
                                              ?? sourceInstance.InterfaceLinks.FirstOrDefault(i => i.SourceInstance == destinationInstance && i.DestinationInstance == sourceInstance && i.SourceInterface == destinationInterface && i.DestinationInterface == sourceInterface);

                isValid = this.SendNotificationForLinkDeletion(sourceInstance, linkSummary, interfaceLink);
            }
            else
            {
                this.NotifyLinkFailure(sourceInstance, linkSummary, "Delete", "source interface or destination interface is not present.");
            }

            return isValid;
        }

        /// <summary>
        /// Sends the notification for link deletion.
        /// </summary>
        /// <param name="sourceInstance">The source instance.</param>
        /// <param name="linkSummary">The link summary.</param>
        /// <param name="interfaceLink">The interface link.</param>
        /// <returns>True if notification is successful, otherwise false.</returns>
        private bool SendNotificationForLinkDeletion(Instance sourceInstance, ImportSummary linkSummary, InterfaceLink interfaceLink)
        {
            bool isValid = false;
            if (interfaceLink != null)
            {
                // The deleted link object is still read afterwards for the identifiers and
                // FullPath used in the notification.
                Domain.DeleteInterfaceLink(interfaceLink);
                string message = string.Format(CultureInfo.InvariantCulture, "Link is deleted between {0}[{1}] and {2}[{3}]", interfaceLink.SourceInstance.Identifier, interfaceLink.SourceInterface.Identifier, interfaceLink.DestinationInstance.Identifier, interfaceLink.DestinationInterface.Identifier);

                NotificationHelper.SendNotification("Delete Link", interfaceLink.SourceInstance.FullPath, message, "Instance", false);

                // One Deleted count per removed link; the caller also adds the record to
                // processedLinkRecords, so the same record is not deleted twice.
                linkSummary.Deleted++;
                isValid = true;
            }
            else
            {
                this.NotifyLinkFailure(sourceInstance, linkSummary, "Delete", "link was not available for deletion.");
            }

            return isValid;
        }
    }
}
