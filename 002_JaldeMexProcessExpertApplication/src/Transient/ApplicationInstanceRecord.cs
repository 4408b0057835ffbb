/*
 * Holds one instance read from an XML or CSV import and applies it to the application model; it
 * also writes an existing instance back out for export. Import checks the row and the parent
 * folder, then ImportAction runs the normalized action. Create validates the template and the
 * hierarchical text, resolves or builds the parent path, and either creates the instance or queues
 * a naming conflict. Update finds the instance by identifier, template and version, locks it, and
 * applies name, hierarchical and parameter values. Delete removes it. The fields instanceName,
 * version, hierarchical, hierarchicalErrorMessage, newInstanceIdentifier and existingInstanceKey
 * carry state between these steps and into a later import-after-conflict pass on the same record,
 * while Read and Write pick CSV or XML handling from the runtime type of the reader or writer.
 */
namespace JaldeMex.ProcessExpert.Application.Transient
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using Core;
    using Core.Exceptions;
    using Data;
    using Data.Externalization;
    using DataTypeUtils;
    using FoundationEssentials.Exceptions;
    using FoundationEssentials.Services;
    using FoundationUtils;
    using Instantiation;
    using Instantiation.Transient;
    using Templatization;
    using Folder = JaldeMex.ProcessExpert.Instantiation.Folder;
    using Domain = JaldeMex.ProcessExpert.Templatization.Domain;
    using InstanceHelper = JaldeMex.ProcessExpert.Application.InstanceHelper;

    /// <summary>
    ///     Transient entity that represent instance record.
    /// </summary>
    public class ApplicationInstanceRecord : InstanceRecord
    {
        /// <summary>
        ///     The constant for InterfaceLinks.
        /// </summary>
        private const string InterfaceLinksLabel = "InterfaceLinks";

        /// <summary>
        ///     The constant for interfacelinks.
        /// </summary>
        private const string InterfaceLinksLabelLower = "interfacelinks";

        /// <summary>
        /// The message for instance identifier for name.
        /// </summary>
        private const string DonotModifyIdentifier = "Please do not modify 'Identifier' as these are system generated.\nIf your intention is to change name of the instance Do it by changing Parameter $Name value below";

        /// <summary>
        /// The Version
        /// </summary>
        private string version = string.Empty;

        /// <summary>
        ///     The hierarchical value error message
        /// </summary>
        private string hierarchicalErrorMessage;

        /// <summary>
        ///     The existing instance key.
        /// </summary>
        private long existingInstanceKey;

        /// <summary>
        /// The new instance identifier
        /// </summary>
        private string newInstanceIdentifier;

        /// <summary>
        /// The hierarchical flag used when creating the instance.
        /// </summary>
        private bool hierarchical;

        #region Properties

        /// <summary>
        /// Read-only view of the instanceName field. Read fills it from a "$InstanceName" column or
        /// element (trimmed), and CreateInstance fills it from GetName on the root record. A
        /// conflict replaces it with the unique name chosen by IdentifierManager. It may still be
        /// null when Import builds its display identifier.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.CsParser", "SA0102:SyntaxException", Justification = "StyleCop does not support c#6 syntax")]
        public string InstanceName
        {
            get { return instanceName; }
        }

        /// <summary>
        ///     Gets a value indicating whether [first level instance import].
        /// </summary>
        /// <value><c>true</c> if [first level instance import]; otherwise, <c>false</c>.</value>
        public bool FirstLevelInstanceImport { get; set; }

        /// <summary>
        ///     Gets or sets a value indicating whether this record is CSV and is not matching with other records.
        /// </summary>
        /// <value><c>true</c> if record has more item then others; otherwise, <c>false</c>.</value>
        public bool IsRowItemNotMatching { get; set; }

        /// <summary>
        ///     Gets or sets a value indicating whether Parent folder exists.
        /// </summary>
        /// <value><c>true</c> if parent folder exists; otherwise, <c>false</c>.</value>
        public bool ParentFolderNotExists { get; set; }

        /// <summary>
        ///     Gets or sets a value indicating whether Parent folder exists in system.
        /// </summary>
        /// <value><c>true</c> if parent folder exists; otherwise, <c>false</c>.</value>
        public bool ParentFolderNotExistsInSystem { get; set; }

        /// <summary>
        ///     Gets or sets the row item count - used for error notification.
        /// </summary>
        /// <value>Row count.</value>
        public int RowItemCount { get; set; }

        /// <summary>
        /// Gets or sets the state of the template.
        /// </summary>
        /// <value>
        /// The state of the template.
        /// </value>
        public string TemplateState { get; set; }

        /// <summary>
        ///     Gets or sets the Exported Parent path.
        /// </summary>
        /// <value>
        ///     The parent path.
        /// </value>
        public string ParentPath { get; set; }

        /// <summary>
        ///     Gets or sets the unique id for each Instance Record.
        /// </summary>
        public Guid UniqueId { get; set; }

        /// <summary>
        ///     Gets the Label for Hierarchical Value
        /// </summary>
        public string Hierarchical { get; private set; }

        /// <summary>
        /// Gets a value indicating whether [instance updated].
        /// </summary>
        /// <value><c>true</c> if [instance updated]; otherwise, <c>false</c>.</value>
        public bool InstanceUpdated { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is import after conflict.
        /// </summary>
        /// <value><c>true</c> if this instance is import after conflict; otherwise, <c>false</c>.</value>
        public bool IsImportAfterConflict { get; set; }

        /// <summary>
        ///     Gets or sets Application Instance.
        /// </summary>
        /// <value>
        ///     Application Instance.
        /// </value>
        public ApplicationInstance ApplicationInstance { get; set; }

        /// <summary>
        ///     Gets or sets the root record.
        /// </summary>
        /// <value>
        ///     The record.
        /// </value>
        public ApplicationElementRecord RootRecord { get; set; }

        /// <summary>
        /// Gets or sets the interface link records.
        /// </summary>
        /// <value>The interface link records.</value>
        public IList<ApplicationInterfaceLinkRecord> InterfaceLinkRecords { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is link importable.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is link importable; otherwise, <c>false</c>.
        /// </value>
        public bool IsLinkImportable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="ApplicationInstanceRecord"/> is notified.
        /// </summary>
        /// <value>
        ///   <c>true</c> if notified; otherwise, <c>false</c>.
        /// </value>
        public bool Notified { get; set; }

        /// <summary>
        ///     Gets or sets Application Interface Link Records.
        /// </summary>
        /// <value>
        ///     Application Interface Link Records
        /// </value>
        public IList<ApplicationInterfaceLinkRecord> OldInterfaceLinkRecords { get; set; }

        /// <summary>
        ///     Gets or sets a value indicating whether to show progress indiacotr or not for this instcne.
        /// </summary>
        /// <value>
        ///     <c>true</c> if true, it shows; otherwise, <c>false</c>.
        /// </value>
        public bool ShowProgressIndicator { get; set; }

        /// <summary>
        /// Only the compact XML attribute writer reads this flag. When it is set, a UID attribute
        /// with the key of ApplicationInstance is written, so ApplicationInstance must be non-null
        /// on that export path. CSV output ignores it.
        /// </summary>
        public bool IncludeUidAttribute { get; set; }

        #endregion Properties

        #region Constructor
        /// <summary>
        /// The Name of instance
        /// </summary>
        private string instanceName;

        /// <summary>
        /// Initializes a new instance of the <see cref="ApplicationInstanceRecord" /> class.
        /// </summary>
        /// <param name="appInstance">The app instance.</param>
        public ApplicationInstanceRecord(ApplicationInstance appInstance, bool includeAllElements = false) : base(appInstance)
        {
            // Progress notifications are on by default. WriteXml checks this flag before sending
            // its "is exported" notice, but the instance counter is raised either way.
            this.ShowProgressIndicator = true;
            // The root element record is built from the given instance with no parent element, and
            // includeAllElements is passed through unchanged. Read later replaces this root record
            // with an empty one before filling it from the input.
            this.RootRecord = new ApplicationElementRecord(appInstance, null, includeAllElements);
            // The flag is kept as text, for example "True", because import fills the same property
            // from file input. ValidateIsHierarchicalValue parses and checks that text only when
            // an instance is created or updated.
            this.Hierarchical = appInstance.IsHierarchical.ToString();
            this.InterfaceLinkRecords = new List<ApplicationInterfaceLinkRecord>();
            this.ApplicationInstance = appInstance;
            // Write hands every writer to this wrapper, which receives this record so it can call
            // back into the XML or CSV writing members.
            this.ApplicationInstanceRecordExternalizable = new ApplicationInstanceRecordExternalizable(this);
        }
        #endregion Constructor

        #region Methods

        /// <summary>
        /// Adds the link record.
        /// </summary>
        /// <param name="link">The link.</param>
        /// <param name="instance">The instance.</param>
        public void AddLinkRecord(InterfaceLink link, Instantiation.Instance instance)
        {
            // Each call appends a new link record built from the link and the instance. Nothing
            // checks for duplicates, so the same link added twice appears twice in
            // InterfaceLinkRecords.
            var record = new ApplicationInterfaceLinkRecord(link, instance);
            this.InterfaceLinkRecords.Add(record);
        }

        #region Import

        #region Instance Create
        /// <summary>
        ///     Validates the and create instance.
        /// </summary>
        /// <param name="parentFolder">The parent folder.</param>
        /// <param name="importResult">The import result.</param>
        /// <returns>Application Instance.</returns>
        private ApplicationInstance ValidateAndCreateInstance(ApplicationFolder parentFolder, ImportResult importResult, ICollection<ConflictInstanceRecordInfo> listOfConflictInstances)
        {
            // A folder passed in by the caller is used as is; otherwise ParentPath is resolved,
            // with missing folders created under the root. A null parent means a path failure has
            // already been notified and counted in the folder summary, so the method returns null
            // without any instance notification.
            var parent = (ApplicationFolder)this.GetParentFolderByHierarchy(parentFolder, importResult);
            ApplicationInstance createdInstance = null;
            if (parent != null)
            {
                var isInstanceCreatable = true;
                // On the retry after a conflict, template and hierarchical validation are skipped.
                // The version, hierarchical and hierarchicalErrorMessage fields keep the values
                // stored on this record during the first pass.
                if (!this.IsImportAfterConflict)
                {
                    string errorMessage;
                    // VerifyTemplateExists writes the normalized template version straight into
                    // the version field, which TryCreateInstance and CreateInstance use later.
                    // When the check fails, it is set to empty and a failure is counted.
                    if (!VerifyTemplateExists(this, out this.version, out errorMessage))
                    {
                        this.NotifyTemplateNotAvailable(parent, importResult, errorMessage, this);
                        isInstanceCreatable = false;
                    }
                    else
                    {
                        // The boolean result of ValidateIsHierarchicalValue is not used. A missing
                        // or unreadable value still yields true for hierarchical. An unreadable
                        // value also leaves error text in hierarchicalErrorMessage, which
                        // CreateInstance reports as a warning after the creation attempt.
                        this.hierarchical = false;
                        ValidateIsHierarchicalValue(this, out this.hierarchical, out this.hierarchicalErrorMessage);
                    }
                }

                if (isInstanceCreatable)
                {
                    createdInstance = CreateInstance(parent, importResult, listOfConflictInstances);
                }
            }

            return createdInstance;
        }

        /// <summary>
        /// Creates the instance.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="importResult">The import result.</param>
        /// <param name="listOfConflictInstances">The list of conflict instances.</param>
        /// <returns>Application instance.</returns>
        private ApplicationInstance CreateInstance(ApplicationFolder parent, ImportResult importResult, ICollection<ConflictInstanceRecordInfo> listOfConflictInstances)
        {
            ApplicationInstance instance = null;
            var sendNotification = true;
            if (!this.IsImportAfterConflict)
            {
                // On the first pass the name comes from the root record. On a retry, instanceName
                // already holds the unique name chosen when the conflict was recorded.
                this.instanceName = GetName(this.RootRecord);
            }

            // An empty or null name skips creation entirely. The instance stays null, and
            // SendNotification then reports and counts a failed creation.
            if (!string.IsNullOrEmpty(this.instanceName))
            {
                // The parent folder derives the candidate identifier from the name and the
                // hierarchical flag. That identifier is then checked for uniqueness together with
                // the template identifier before anything is created.
                var instanceKey = parent.CreateInstanceIdentifier(this.instanceName, this.hierarchical);
                if (IdentifierManager.IsInstanceIdentifierUnique(instanceKey, this.RootRecord.TemplateIdentifier, -1L))
                {
                    // When TryCreateInstance returns false, a uniqueness warning is counted here,
                    // and because instance stays null SendNotification also counts a failure. One
                    // record can therefore raise Warnings and Failed by one each.
                    if (!parent.TryCreateInstance(this.RootRecord.TemplateIdentifier, this.version, this.instanceName, this.hierarchical, out instance))
                    {
                        NotifyInstanceElementIdentifierNotUnique(instance, importResult);
                    }

                    // A hierarchical text that failed to parse during validation is reported only
                    // now, after the creation attempt, as a warning with the action label
                    // "Create". The instance is created with hierarchical true in that case.
                    if (!string.IsNullOrEmpty(this.hierarchicalErrorMessage))
                    {
                        this.NotifyHierarchicalValueIsIncorrectForCreate(importResult, this.hierarchicalErrorMessage, "Create");
                    }
                }
                else if (this.IsImportAfterConflict)
                {
                    // On the retry, a unique name and identifier are generated again from the root
                    // record's name. They replace the pair chosen when the conflict was queued,
                    // and newInstanceIdentifier is overwritten as well.
                    this.instanceName = IdentifierManager.GetInstanceUniqueNameForImportConflict(parent, GetName(this.RootRecord), this.hierarchical, out this.newInstanceIdentifier);
                    try
                    {
                        // Here a clash surfaces as IdentifierNotValidException rather than a false
                        // return. It is turned into a warning, and the null instance later counts
                        // as a failure.
                        instance = parent.CreateInstance(this.RootRecord.TemplateIdentifier, this.version, this.instanceName, this.hierarchical);
                    }
                    catch (IdentifierNotValidException)
                    {
                        NotifyInstanceElementIdentifierNotUnique(instance, importResult);
                    }
                }
                else
                {
                    // First pass with an identifier clash: the record is queued in
                    // listOfConflictInstances with a proposed name and action, and nothing is
                    // created. Because sendNotification is cleared, neither Created nor Failed is
                    // counted for this record now.
                    this.AddConflictingItems(parent, listOfConflictInstances, instanceKey, this.hierarchical);
                    instance = null;
                    sendNotification = false;
                }
            }

            if (sendNotification)
            {
                this.SendNotification(importResult, instance);
            }

            return instance;
        }
        /// <summary>
        ///     Sends the notification.
        /// </summary>
        /// <param name="importResult">
        ///     The import result.
        /// </param>
        /// <param name="appInstance">
        ///     The app instance.
        /// </param>
        private void SendNotification(ImportResult importResult, ApplicationInstance appInstance)
        {
            // A non-null instance counts as created and gets its values from the record. A null
            // instance counts as failed under the current InstanceAction.
            if (appInstance != null)
            {
                this.SetInstanceDataValues(importResult, appInstance);
            }
            else
            {
                this.NotifyInstanceCreationNotSuccessful(importResult);
            }
        }

        /// <summary>
        ///     Sets the data value of Instance.
        /// </summary>
        /// <param name="importResult">
        ///     The import result.
        /// </param>
        /// <param name="appInstance">
        ///     The app instance.
        /// </param>
        private void SetInstanceDataValues(ImportResult importResult, ApplicationInstance appInstance)
        {
            // Created is counted before any parameter value is applied, so it stays counted even
            // when applying values later adds warnings.
            importResult.InstancesSummaryInfo.Created++;
            var exposedParameters = this.GetExposedParameters(appInstance).Values;
            // Only exposed parameters with identifier "$Selection" whose expression equals "True"
            // exactly are reset to "False". The comparison is ordinal against Boolean.TrueString,
            // so an expression "true" in lower case is left as it is.
            foreach (var parameter in exposedParameters.Where(parameter => parameter.Identifier == "$Selection"))
            {
                if (parameter.Expression == Boolean.TrueString)
                {
                    parameter.Expression = Boolean.FalseString;
                    try
                    {
                        appInstance.SetParameterValue(parameter);
                    }
                    catch (IdentifierNotValidException e)
                    {
                        // If resetting the selection causes an identifier clash, the expression is
                        // restored to "True" and applied again. A warning then names the
                        // parameter's full path and the value that could not be set.
                        parameter.Expression = Boolean.TrueString;
                        appInstance.SetParameterValue(parameter);
                        var reason = string.Format(
                            CultureInfo.InvariantCulture,
                            "{0} parameter value is not set to {1} - " + e.Message,
                            parameter.FullPath,
                            Boolean.FalseString);
                        NotificationHelper.SendNotification("Update", appInstance.FullPath, reason, "Instance", false);
                        importResult.InstancesSummaryInfo.Warnings++;
                    }
                }
            }

            // The rest of the record's values are applied through the element record tree with
            // createAction true. The result is ignored here because the instance has already been
            // counted as created.
            this.SetValues(appInstance, importResult, true);
        }

        /// <summary>
        /// Notifies the instance creation not successful.
        /// </summary>
        /// <param name="importResult">The import result.</param>
        private void NotifyInstanceCreationNotSuccessful(ImportResult importResult)
        {
            // The display identifier comes from the root record's identifier, template identifier
            // and version text. The notice goes to ParentPath under the current InstanceAction and
            // counts one failure.
            var notificationDisplayInstanceIdentifier = InstanceHelper.GetNotificationDisplayInstanceIdentifier(this.RootRecord.Identifier, this.RootRecord.TemplateIdentifier, this.RootRecord.TemplateVersion);
            var reason = string.Format(CultureInfo.InvariantCulture, "{0} is not created", notificationDisplayInstanceIdentifier);
            NotificationHelper.SendNotification(this.InstanceAction, this.ParentPath, reason, "Instance", false);
            importResult.InstancesSummaryInfo.Failed++;
        }

        /// <summary>
        ///     Notifies the template not available.
        /// </summary>
        /// <param name="parentFolder">
        ///     The parent folder.
        /// </param>
        /// <param name="importResult">
        ///     The import result.
        /// </param>
        /// <param name="reason">
        ///     The reason.
        /// </param>
        /// <param name="applicationInstanceRecord">
        ///     The instance record.
        /// </param>
        private void NotifyTemplateNotAvailable(
            ApplicationFolder parentFolder,
            ImportResult importResult,
            string reason,
            ApplicationInstanceRecord applicationInstanceRecord)
        {
#pragma warning disable ASP0005 // Replace StringFormat with CompositeFormat
            // For a CSV row whose field count did not match the headers, instanceName is shown;
            // otherwise the root record's Identifier is shown. The reason text from
            // VerifyTemplateExists is appended after "is not created - ".
            var reasonMessage = string.Format(CultureInfo.InvariantCulture, "{0} is not created - " + reason, applicationInstanceRecord.IsRowItemNotMatching ? applicationInstanceRecord.instanceName : this.RootRecord.Identifier);
#pragma warning restore ASP0005 // Replace StringFormat with CompositeFormat
            NotificationHelper.SendNotification(this.InstanceAction, parentFolder.FullPath, reasonMessage, "Instance", false);
            importResult.InstancesSummaryInfo.Failed++;
        }

        /// <summary>
        /// Notifies the instance Hierarchical name is not changed.
        /// </summary>
        /// <param name="instance">The instance.</param>
        /// <param name="importResult">The import result.</param>
        /// <param name="reason">The reason.</param>
        /// <param name="action">The action.</param>
        private static void NotifyHierarchicalValueIsIncorrect(Instantiation.Instance instance, ImportResult importResult, string reason, string action)
        {
            // This variant takes a loaded instance, so identifier, template version and path come
            // from the live instance. It counts one warning and leaves the instance unchanged.
            var notificationDisplayInstanceIdentifier = InstanceHelper.GetNotificationDisplayInstanceIdentifier(instance.Identifier, instance.TemplateIdentifier, instance.Template.Version.ToString());
            var notificationReason = string.Format(CultureInfo.InvariantCulture, "{0} Hierarchical Name has not been changed because {1}.", notificationDisplayInstanceIdentifier, reason);
            NotificationHelper.SendNotification(action, instance.FullPath, notificationReason, "Instance", false);
            importResult.InstancesSummaryInfo.Warnings++;
        }

        /// <summary>
        /// This is the create-path counterpart of NotifyHierarchicalValueIsIncorrect. Identifier,
        /// template, version and path are read from the root record instead of a loaded instance.
        /// </summary>
        private void NotifyHierarchicalValueIsIncorrectForCreate(ImportResult importResult, string reason, string action)
        {
            var notificationDisplayInstanceIdentifier = InstanceHelper.GetNotificationDisplayInstanceIdentifier(this.RootRecord.Identifier, this.RootRecord.TemplateIdentifier, this.RootRecord.TemplateVersion);
            var notificationReason = string.Format(CultureInfo.InvariantCulture, "{0} Hierarchical Name has not been changed because {1}.", notificationDisplayInstanceIdentifier, reason);
            NotificationHelper.SendNotification(action, this.RootRecord.FullPath, notificationReason, "Instance", false);
            importResult.InstancesSummaryInfo.Warnings++;
        }

        /// <summary>
        /// Notifies the instance element identifier is not unique.
        /// </summary>
        /// <param name="instance">The instance.</param>
        /// <param name="importResult">The import result.</param>
        private static void NotifyInstanceElementIdentifierNotUnique(Instantiation.Instance instance, ImportResult importResult)
        {
            // The uniqueness violation is reported through InstanceHelper, and one warning is
            // added to the instance summary.
            InstanceHelper.NotifyUniquenessViolation(instance);
            importResult.InstancesSummaryInfo.Warnings++;
        }

        #endregion Create

        #region Instance Update
        /// <summary>
        /// Gets the existing instance key.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="existingInstanceIdentifier">The existing instance identifier.</param>
        /// <returns>Existing instance key.</returns>
        public long GetExistingInstanceKey(ApplicationFolder parent, string existingInstanceIdentifier)
        {
            // The returned key is the existingInstanceKey field. CheckExistanceOfInstance
            // overwrites it only when a matching instance is found, so otherwise the value already
            // held is returned, which is 0 on a fresh record.
            this.CheckExistanceOfInstance(parent, existingInstanceIdentifier);
            return this.existingInstanceKey;
        }

        /// <summary>
        /// Checks the existance of parent and instance.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="existingInstanceIdentifier">The existing instance identifier.</param>
        /// <returns>
        ///   <c>true</c> if instance exists, <c>false</c> otherwise.
        /// </returns>
        private bool CheckExistanceOfInstance(Folder parent, string existingInstanceIdentifier)
        {
            // Candidates are matched by exact identifier in the given folder and then narrowed by
            // GetInstanceByTemplateInfo to the one whose template identifier and version equal the
            // root record's.
            var existingInstances = parent.Instances.Where(i => i.Identifier == existingInstanceIdentifier).ToList();
            if (existingInstances.Count > 0)
            {
                var instance = this.GetInstanceByTemplateInfo(existingInstances);
                if (instance != null)
                {
                    this.existingInstanceKey = instance.Key;
                }
            }

            // Existence is judged by the stored key, not by the search just made. A nonzero key
            // stored earlier on this record also makes the method return true.
            return this.existingInstanceKey != 0;
        }

        /// <summary>
        /// Updates the instance.
        /// </summary>
        /// <param name="parentFolder">The parent folder.</param>
        /// <param name="importResult">The import result.</param>
        /// <returns>ApplicationInstance.</returns>
        private ApplicationInstance UpdateInstance(Folder parentFolder, ImportResult importResult)
        {
            // For nested imports, the exported Location must equal the target ParentPath. A
            // mismatch only adds one warning, and the update still goes ahead.
            if (!this.FirstLevelInstanceImport && this.ParentPath != this.Location)
            {
                var reason = string.Format(CultureInfo.InvariantCulture, "{0} ({1} [{2}]) cannot be updated in the specified location [{3}].", this.RootRecord.Identifier, this.RootRecord.TemplateIdentifier, this.RootRecord.TemplateVersion, this.Location);
                // parentFolder may be null at this point. In that case ParentPath is used to build
                // the notification path, followed by a backslash and the root identifier.
                NotificationHelper.SendNotification("Update", (parentFolder?.FullPath ?? this.ParentPath) + @"\" + this.RootRecord.Identifier, reason, "Instance", false);
                ++importResult.InstancesSummaryInfo.Warnings;
            }

            ApplicationInstance existingInstance = null;
            // Key 0 means no conflict pass stored a target. The instance is then searched by path
            // and identifier, and its name and hierarchical flag are updated from the record. With
            // a stored key, the instance is opened directly, the name and flag are left alone, and
            // only a stored hierarchical error is reported.
            if (this.existingInstanceKey == 0)
            {
                this.FindInstance(ref parentFolder, importResult, ref existingInstance);
                if (existingInstance != null)
                {
                    // The instance is locked by identifier before any change. A
                    // ConcurrentUsageException raised during the update is caught in ImportAction
                    // and reported as locked for modification.
                    existingInstance.LockForModification(existingInstance.Identifier);
                }

                this.UpdateInstanceNameAndHierarchical(importResult, existingInstance);
            }
            else
            {
                existingInstance = SvcExecutionContext.Current.DataProvider.Open<ApplicationInstance>(this.existingInstanceKey);
                if (existingInstance != null)
                {
                    existingInstance.LockForModification(existingInstance.Identifier);
                }

                if (!string.IsNullOrEmpty(this.hierarchicalErrorMessage))
                {
                    // The error text reported here is the one stored by ValidateAndCreateInstance
                    // on the first pass. It is not checked again on this path.
                    NotifyHierarchicalValueIsIncorrect(existingInstance, importResult, this.hierarchicalErrorMessage, "Update");
                }
            }

            if (existingInstance != null)
            {
                // SetValues returns true when a parameter value changed. Then progress is synced,
                // an assigned instance's key is added to ModifiedItems, and the linked and
                // assigned instances are added to LinkedItems.
                if (this.SetValues(existingInstance, importResult, false))
                {
                    this.InstanceUpdated = true;
                    existingInstance.SyncProgressOnInstanceUpdate();
                    if (existingInstance.IsAssigned)
                    {
                        importResult.ModifiedItems.Add(existingInstance.Key);
                    }

                    var linkedAndAssignedInstances = InstanceHelper.GetLinkedAndAssignedInstances(existingInstance);
                    importResult.LinkedItems.AddRange(linkedAndAssignedInstances);
                }

                // The notification depends on InstanceUpdated, which can already be true from a
                // name or hierarchical change even when SetValues found no parameter change.
                this.SendInstanceUpdateNotification(importResult, existingInstance);
            }

            return existingInstance;
        }

        /// <summary>
        /// Sends the instance update notification.
        /// </summary>
        /// <param name="importResult">The import result.</param>
        /// <param name="existingInstance">The existing instance.</param>
        private void SendInstanceUpdateNotification(ImportResult importResult, Instantiation.Instance existingInstance)
        {
            var notificationDisplayInstanceIdentifier = InstanceHelper.GetNotificationDisplayInstanceIdentifier(existingInstance.Identifier, existingInstance.TemplateIdentifier, existingInstance.Template.Version.ToString());
            // Each call counts exactly one of Updated or Skipped, and the reason text differs to
            // match.
            if (this.InstanceUpdated)
            {
                var reason = string.Format(CultureInfo.InvariantCulture, "{0} is updated", notificationDisplayInstanceIdentifier);
                NotificationHelper.SendNotification("Update", existingInstance.FullPath, reason, "Instance", false);
                importResult.InstancesSummaryInfo.Updated++;
            }
            else
            {
                var reason = string.Format(CultureInfo.InvariantCulture, "{0} was not updated because no changes were found", notificationDisplayInstanceIdentifier);
                NotificationHelper.SendNotification("Update", existingInstance.FullPath, reason, "Instance", false);
                importResult.InstancesSummaryInfo.Skipped++;
            }
        }

        /// <summary>
        /// Finds the instance.
        /// </summary>
        /// <param name="parentFolder">The parent folder.</param>
        /// <param name="importResult">The import result.</param>
        /// <param name="existingInstance">The existing instance.</param>
        /// <param name="skipNotification">if set checks for instance always, but skips the instance delete/update/notification.</param>
        private void FindInstance(ref Folder parentFolder, ImportResult importResult, ref ApplicationInstance existingInstance, bool skipNotification = false)
        {
            // Without a folder, ParentPath is matched case-insensitively against full paths across
            // the whole application tree. A miss counts a failure with wording chosen from
            // InstanceAction, and this happens even when skipNotification is set.
            if (parentFolder == null)
            {
                var newParent = GetAppFolderFromFullPath(ApplicationRoot.Instance, this.ParentPath);
                if (newParent == null)
                {
                    var reasonFormat = string.Equals(this.InstanceAction, "Delete", StringComparison.OrdinalIgnoreCase) ? "{0} is not deleted - parent folder does not exist at specified path [{1}]." : "{0} is not updated - parent folder does not exist at specified path [{1}].";
                    var notificationDisplayInstanceIdentifier = InstanceHelper.GetNotificationDisplayInstanceIdentifier(this.RootRecord.Identifier, this.RootRecord.TemplateIdentifier, this.RootRecord.TemplateVersion);
                    var reason = string.Format(CultureInfo.InvariantCulture, reasonFormat, notificationDisplayInstanceIdentifier, this.ParentPath);
                    NotificationHelper.SendNotification(this.InstanceAction, this.ParentPath + @"\" + this.RootRecord.Identifier, reason, "Instance", false);
                    importResult.InstancesSummaryInfo.Failed++;
                }
                else
                {
                    // The resolved folder goes back to the caller through the ref parameter, so
                    // DeleteInstance deletes from the same folder that was searched.
                    parentFolder = newParent;
                }
            }

            if (parentFolder != null)
            {
                var existingInstances = parentFolder.Instances.Where(i => i.Identifier == this.RootRecord.Identifier).ToList();
                if (existingInstances.Count > 0)
                {
                    // If identifiers match but no candidate matches the template and version,
                    // existingInstance stays null and no notification is sent from here.
                    existingInstance = this.GetInstanceByTemplateInfo(existingInstances);
                }
                else if (!skipNotification)
                {
                    var notificationDisplayInstanceIdentifier = InstanceHelper.GetNotificationDisplayInstanceIdentifier(this.RootRecord.Identifier, this.RootRecord.TemplateIdentifier, this.RootRecord.TemplateVersion);
                    importResult.InstancesSummaryInfo.Failed++;
                    var reasonFormat = string.Equals(this.InstanceAction, "Delete", StringComparison.OrdinalIgnoreCase) ? "{0} is not deleted - does not exist at specified path [{1}]." : "{0} is not updated - does not exist at specified path [{1}].";
                    var reason = string.Format(CultureInfo.InvariantCulture, reasonFormat, notificationDisplayInstanceIdentifier, this.ParentPath);
                    NotificationHelper.SendNotification(this.InstanceAction, this.ParentPath + @"\" + this.RootRecord.Identifier, reason, "Instance", false);
                }
            }
        }

        /// <summary>
        /// Gets the instance with specified template identifier  and  and version mentioned in the xml.
        /// </summary>
        /// <param name="instances">The instances.</param>
        /// <returns>Instance with specified template identifier and version.</returns>
        private ApplicationInstance GetInstanceByTemplateInfo(IEnumerable<Instantiation.Instance> instances)
        {
            // Only ApplicationInstance items are considered, and the first match wins. The version
            // is compared as text, so a record version "1.0" matches a template version that
            // prints as "1.0" but not one that prints as "1.0.0".
            return instances.OfType<ApplicationInstance>().
                FirstOrDefault(instance => instance.TemplateIdentifier == this.RootRecord.TemplateIdentifier && instance.Template.Version.ToString() == this.RootRecord.TemplateVersion);
        }

        /// <summary>
        /// Updates the instance name and hierarchical.
        /// </summary>
        /// <param name="importResult">The import result.</param>
        /// <param name="existingInstance">The existing instance.</param>
        private void UpdateInstanceNameAndHierarchical(ImportResult importResult, ApplicationInstance existingInstance)
        {
            var updateHierarchical = true;
            var updateName = true;
            var name = string.Empty;
            if (existingInstance != null)
            {
                bool hierarchicalValue;
                string hierarchicalValueErrorMessage;
                // A missing or unreadable hierarchical text keeps the instance's current flag and
                // blocks the change. A warning is sent only when there is error text, so a missing
                // value is silent.
                if (!ValidateIsHierarchicalValue(this, out hierarchicalValue, out hierarchicalValueErrorMessage))
                {
                    if (!string.IsNullOrEmpty(hierarchicalValueErrorMessage))
                    {
                        NotifyHierarchicalValueIsIncorrect(existingInstance, importResult, hierarchicalValueErrorMessage, "Update");
                    }

                    hierarchicalValue = existingInstance.IsHierarchical;
                    updateHierarchical = false;
                }

                // A flag equal to the instance's current value is not written either, so no
                // property-change notice is sent for it.
                if (updateHierarchical && hierarchicalValue == existingInstance.IsHierarchical)
                {
                    updateHierarchical = false;
                }

                // VerifyName fills name from the record and may clear updateName. It returns the
                // instance's own "$Name" parameter, which SetName then modifies.
                var nameParameter = this.VerifyName(importResult, existingInstance, ref name, ref updateName);
                // One ActionData is shared by both property-change notifications. Attribute,
                // OldValue and NewValue are overwritten before the second send.
                var actionData = new ActionData() { Entity = existingInstance.FullPath, EntityType = "Instance" };
                if (updateHierarchical)
                {
                    var instanceIsHierarchical = existingInstance.IsHierarchical;
                    // InstanceUpdated is assigned here, not combined with an earlier value. A
                    // failed hierarchical change can set it back to false, and only the name step
                    // below can set it to true again.
                    this.InstanceUpdated = SetHierarchical(importResult, existingInstance, hierarchicalValue);

                    if (this.InstanceUpdated)
                    {
                        actionData.Attribute = "Hierarchical";
                        actionData.OldValue = instanceIsHierarchical.ToString(CultureInfo.InvariantCulture);
                        actionData.NewValue = existingInstance.IsHierarchical.ToString(CultureInfo.InvariantCulture);
                        NotificationHelper.SendPropertyChangeNotificationWithAttribute(actionData, existingInstance.Identifier);
                    }
                }

                if (updateName)
                {
                    // The old expression is captured before SetName changes it, so the
                    // property-change notice can report both values.
                    var oldValue = nameParameter.Expression;
                    if (SetName(importResult, existingInstance, nameParameter, name))
                    {
                        this.InstanceUpdated = true;
                        actionData.Attribute = nameParameter.Identifier;
                        actionData.OldValue = oldValue;
                        actionData.NewValue = nameParameter.Expression;
                        NotificationHelper.SendPropertyChangeNotificationWithAttribute(actionData, existingInstance.Identifier);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the hierarchical value for the instance.
        /// </summary>
        /// <param name="importResult">The import result.</param>
        /// <param name="existingInstance">The existing instance.</param>
        /// <param name="hierarchical">if set to <c>true</c> hierarchical is used.</param>
        /// <returns>true if hierarchical value updated, false otherwise.</returns>
        private static bool SetHierarchical(ImportResult importResult, ApplicationInstance existingInstance, bool hierarchical)
        {
            // The result tells whether the new flag was kept. On an identifier clash the previous
            // flag is put back, a warning is sent, and false is returned.
            var hierarchicalUpdated = false;
            var previousHierarchicalValue = existingInstance.IsHierarchical;
            try
            {
                existingInstance.SetHierarchical(hierarchical);
                hierarchicalUpdated = true;
            }
            catch (IdentifierNotValidException)
            {
                existingInstance.SetHierarchical(previousHierarchicalValue);
#pragma warning disable ASP0005 // Replace StringFormat with CompositeFormat
                // The message reads, for example, "Hierarchical value is not updated - setting the
                // value to True resulted in instance identifier uniqueness violation."
                var reason = string.Format(CultureInfo.InvariantCulture, "{0} is not updated - setting the value to {1} resulted in instance identifier uniqueness violation.", "Hierarchical value", hierarchical);
#pragma warning restore ASP0005 // Replace StringFormat with CompositeFormat
                NotificationHelper.SendNotification("Update", existingInstance.FullPath, reason, "Instance", false);
                importResult.InstancesSummaryInfo.Warnings++;
                hierarchicalUpdated = false;
            }

            return hierarchicalUpdated;
        }

        /// <summary>
        /// Sets the name value for the instance.
        /// </summary>
        /// <param name="importResult">The import result.</param>
        /// <param name="existingInstance">The existing instance.</param>
        /// <param name="nameParameter">The name parameter.</param>
        /// <param name="name">The name.</param>
        /// <returns>true if name value retained, false otherwise.</returns>
        private static bool SetName(ImportResult importResult, ApplicationInstance existingInstance, InstanceParameter nameParameter, string name)
        {
            // The old expression is kept so it can be restored when the new name clashes with
            // another identifier.
            var oldName = nameParameter.Expression;
            try
            {
                nameParameter.Expression = name;
                existingInstance.SetParameterValue(nameParameter);
                return true;
            }
            catch (IdentifierNotValidException)
            {
                // After a clash, the old name is set back on the instance, a warning naming the
                // parameter and the rejected name is sent, and false is returned.
                nameParameter.Expression = oldName;
                existingInstance.SetParameterValue(nameParameter);
                var reason = string.Format(CultureInfo.InvariantCulture, "{0} is not updated - setting the value to {1} resulted in instance identifier uniqueness violation.", nameParameter.Identifier, name);
                NotificationHelper.SendNotification("Update", existingInstance.FullPath, reason, "Instance", false);
                importResult.InstancesSummaryInfo.Warnings++;
                return false;
            }
        }

        /// <summary>
        /// Verifies the name provided in the input for instance.
        /// </summary>
        /// <param name="importResult">The import result.</param>
        /// <param name="existingInstance">The existing instance.</param>
        /// <param name="name">The name.</param>
        /// <param name="updateName">if set to <c>true</c> [update name].</param>
        /// <returns>Parameter value for existing instance.</returns>
        private InstanceParameter VerifyName(ImportResult importResult, ApplicationInstance existingInstance, ref string name, ref bool updateName)
        {
            ParameterRecord parameterRecord = null;
            // The instance's "$Name" is looked up by exact identifier among its exposed
            // parameters. The record's value must sit in the "$System" category under the
            // identifier "$Name".
            var nameParameter = existingInstance.ExposedParameters.FirstOrDefault(t => t.Identifier == "$Name");
            var categories = this.RootRecord.Parameters.Categories.FirstOrDefault(i => i.Category == "$System");
            if (categories != null)
            {
                parameterRecord = categories.ParameterRecords.FirstOrDefault(p => p.Identifier == "$Name");
                if (parameterRecord != null)
                {
                    name = parameterRecord.Value;
                    // A name equal to the current expression, or an empty one, turns the update
                    // off. An empty name also gets the warning below.
                    if (name == nameParameter.Expression || string.IsNullOrEmpty(name))
                    {
                        updateName = false;
                    }
                }
            }

            var notificationDisplayInstanceIdentifier = InstanceHelper.GetNotificationDisplayInstanceIdentifier(existingInstance.Identifier, existingInstance.TemplateIdentifier, existingInstance.Template.Version.ToString());
            // A missing "$System" category or "$Name" record sends one warning and falls back to
            // the current name. The empty check below then fires only if the current name itself
            // is empty.
            if (categories == null || parameterRecord == null)
            {
                var reason = string.Format(CultureInfo.InvariantCulture, "{0} is not updated - instance name is not provided.", notificationDisplayInstanceIdentifier);
                NotificationHelper.SendNotification("Update", existingInstance.FullPath, reason, "Instance", false);
                importResult.InstancesSummaryInfo.Warnings++;
                name = nameParameter.Expression;
                updateName = false;
            }

            // An explicitly empty value adds its own warning. For example, a "$Name" record with
            // value "" gives one warning here and no rename.
            if (string.IsNullOrEmpty(name))
            {
                var reason = string.Format(CultureInfo.InvariantCulture, "{0} is not updated - instance name provided is empty.", notificationDisplayInstanceIdentifier);
                NotificationHelper.SendNotification("Update", existingInstance.FullPath, reason, "Instance", false);
                importResult.InstancesSummaryInfo.Warnings++;
                updateName = false;
            }

            return nameParameter;
        }
        #endregion Update
        #region Validations
        /// <summary>
        /// Gets the parent folder for the instance based on the hierarchy provided in the xml.
        /// </summary>
        /// <param name="parentFolder">The parent folder.</param>
        /// <param name="importResult">The import result.</param>
        /// <returns>Parent folder.</returns>
        private Folder GetParentFolderByHierarchy(Folder parentFolder, ImportResult importResult)
        {
            Folder parent = parentFolder;
#pragma warning disable ASP0005 // Replace StringFormat with CompositeFormat
            var notificationDisplayName = InstanceHelper.GetNotificationDisplayInstanceIdentifier(this.RootRecord.Identifier, this.RootRecord.TemplateIdentifier, this.RootRecord.TemplateVersion);
#pragma warning restore ASP0005 // Replace StringFormat with CompositeFormat
            // A supplied folder is used as is. Otherwise ParentPath decides: exactly "Root"
            // (case-sensitive) means the application root, a path with backslashes must start with
            // "Root\" and is walked and created below the root, and anything else fails. For
            // example, "root" is not equal to "Root", enters the second branch, does not start
            // with "Root\", and fails.
            if (parentFolder != null)
            {
                parent = parentFolder;
            }
            else if (string.Equals(this.ParentPath, "Root"))
            {
                parent = ApplicationRoot.Instance;
            }
            else if (this.ParentPath.Contains(@"\") || this.ParentPath.Equals("Root", StringComparison.OrdinalIgnoreCase))
            {
                if (this.ParentPath.StartsWith(@"Root\", StringComparison.OrdinalIgnoreCase))
                {
                    var notificationDisplayInstanceIdentifier = InstanceHelper.GetNotificationDisplayInstanceIdentifier(this.RootRecord.Identifier, this.RootRecord.TemplateIdentifier, this.RootRecord.TemplateVersion);
                    // For "Root\A\B", the prefix is stripped to leave "A\B", and GetParentFolder
                    // finds or creates A and then B under the application root.
                    parentFolder = GetParentFolder(ApplicationRoot.Instance, this.ParentPath.Remove(0, ("Root" + @"\").Length), notificationDisplayInstanceIdentifier, this.ParentPath, importResult);
                    parent = parentFolder;
                }
                else
                {
                    var reason = string.Format(CultureInfo.InvariantCulture, "{0} is not created - path [{1}] does not start with Root.", notificationDisplayName, this.ParentPath);
                    NotificationHelper.SendNotification(this.InstanceAction, this.ParentPath + @"\" + this.RootRecord.Identifier, reason, "Instance", false);
                    // Path failures are counted in the folder summary, not the instance summary.
                    // In this branch parent stays null because no folder was supplied.
                    importResult.FoldersSummaryInfo.Failed++;
                }
            }
            else
            {
                var reason = string.Format(CultureInfo.InvariantCulture, "{0} is not created - path [{1}] provided was incorrect.", notificationDisplayName, this.ParentPath);
                NotificationHelper.SendNotification(this.InstanceAction, this.ParentPath, reason, "Instance", false);
                importResult.FoldersSummaryInfo.Failed++;
                parent = null;
            }

            return parent;
        }

        /// <summary>
        /// Validates the is hierarchical value.
        /// </summary>
        /// <param name="instanceRecord">The instance record.</param>
        /// <param name="hierarchical">if set to <c>true</c> [hierarchical FLAG].</param>
        /// <param name="errorMessage">The error message.</param>
        /// <returns>true if hierarchical input value is correct, false otherwise.</returns>
        private static bool ValidateIsHierarchicalValue(ApplicationInstanceRecord instanceRecord, out bool hierarchical, out string errorMessage)
        {
            // Missing or unreadable text sets the flag to true and returns false. Only unreadable
            // text produces error text such as "value [maybe] is incorrect".
            errorMessage = string.Empty;
            var isVerificationPassed = true;
            if (string.IsNullOrEmpty(instanceRecord.Hierarchical))
            {
                hierarchical = true;
                isVerificationPassed = false;
            }
            else
            {
                string convertedValue;
                // CultureSpecificDataValidator checks the text and gives back a converted value,
                // and only that converted value is passed to bool.Parse.
                if (
                    !CultureSpecificDataValidator.ValidateBool(instanceRecord.Hierarchical.ToString(CultureInfo.InvariantCulture), out convertedValue))
                {
                    errorMessage = string.Format(CultureInfo.InvariantCulture, "value [{0}] is incorrect", instanceRecord.Hierarchical);
                    hierarchical = true;
                    isVerificationPassed = false;
                }
                else
                {
                    hierarchical = bool.Parse(convertedValue);
                    isVerificationPassed = true;
                }
            }

            return isVerificationPassed;
        }

        /// <summary>
        /// Verifies the template exists.
        /// </summary>
        /// <param name="instanceRecord">The instance record.</param>
        /// <param name="version">The version - output parameter.</param>
        /// <param name="errorMessage">The error message - output parameter.</param>
        /// <returns>true if template exists, false otherwise.</returns>
        private static bool VerifyTemplateExists(ApplicationInstanceRecord instanceRecord, out string version, out string errorMessage)
        {
            // The checks run in a fixed order and stop at the first failure: version text present,
            // identifier present, CSV row shape, version parseable, template found, not Obsolete,
            // not Deferred, valid. Only a full pass sets the version.
            errorMessage = string.Empty;
            version = string.Empty;
            var isVerificationPassed = true;
            if (string.IsNullOrEmpty(instanceRecord.RootRecord.TemplateVersion))
            {
                errorMessage = "template version is not specified.";
                isVerificationPassed = false;
            }
            else if (string.IsNullOrEmpty(instanceRecord.RootRecord.TemplateIdentifier))
            {
                errorMessage = "template identifier is not specified.";
                isVerificationPassed = false;
            }
            else if (instanceRecord.IsRowItemNotMatching)
            {
                // RowItemCount holds the reader's row count, so the message can name the row that
                // had extra separators.
                errorMessage = string.Format(CultureInfo.InvariantCulture, " because it has additional separators (,) in row : {0}", instanceRecord.RowItemCount);
                isVerificationPassed = false;
            }
            else 
            {
                // Version.TryParse accepts dotted numbers such as "2.1" or "2.1.0". Text such as
                // "v2" fails here with the version shown in the message.
                if (!Version.TryParse(instanceRecord.RootRecord.TemplateVersion, out var templateVersion))
                {
                    errorMessage = string.Format(CultureInfo.InvariantCulture, "template version [{0}] is incorrect.", instanceRecord.RootRecord.TemplateVersion);
                    isVerificationPassed = false;
                }
                else
                {

                    // Only the first template returned for the identifier and parsed version is
                    // checked.
                    var template = Domain.GetAllTemplates(instanceRecord.RootRecord.TemplateIdentifier, templateVersion).FirstOrDefault();
                    if (template == null)
                    {
                        errorMessage = string.Format(CultureInfo.InvariantCulture, "template ({0}[{1}]) does not exist.", instanceRecord.RootRecord.TemplateIdentifier, templateVersion);
                        isVerificationPassed = false;
                    }
                    else if (template.State == StateType.Obsolete)
                    {
                        errorMessage = string.Format(CultureInfo.InvariantCulture, "template ({0}[{1}]) state is Obsolete.", instanceRecord.RootRecord.TemplateIdentifier, templateVersion);
                        isVerificationPassed = false;
                    }
                    else if (template.State == StateType.Deferred)
                    {
                        // The Deferred state is shown to users as "Not Approved".
                        errorMessage = string.Format(CultureInfo.InvariantCulture, "template ({0}[{1}]) state is Not Approved.", instanceRecord.RootRecord.TemplateIdentifier, templateVersion);
                        isVerificationPassed = false;
                    } 
                    else if (!template.Valid)
                    {
                        errorMessage = string.Format(CultureInfo.InvariantCulture, "template ({0}[{1}]) is not valid.", instanceRecord.RootRecord.TemplateIdentifier, templateVersion);
                        isVerificationPassed = false;
                    }
                    else
                    {
                        // The stored version is the parsed Version printed again, so "02.1"
                        // becomes "2.1". CreateInstance uses this normalized text.
                        version = templateVersion.ToString();
                        isVerificationPassed = true;
                    }
                } 
            }

            return isVerificationPassed;
        }
        #endregion Validations
        /// <summary>
        /// Import the instance record.
        /// </summary>
        /// <param name="parentFolder">The parent folder.</param>
        /// <param name="listOfLinkedInstances">The list of linked instances.</param>
        /// <param name="importResult">The import result.</param>
        /// <param name="selectedRecords">The InstanceRecords selected via dialog.</param>
        /// <param name="listOfConflictInstances">The list of conflict instances.</param>
        /// <param name="isRelative">if set to <c>true</c> [is relative].</param>
        public void Import(
            ApplicationFolder parentFolder,
            Dictionary<ApplicationInstanceRecord, long> listOfLinkedInstances,
            ImportResult importResult,
            List<ApplicationInstanceInfo> selectedRecords,
            ICollection<ConflictInstanceRecordInfo> listOfConflictInstances,
            List<AssetWorkspaceInstanceRecord> instanceRecords,
            bool isRelative)
        {
            // A null selection list means every record is imported; otherwise only records whose
            // UniqueId appears in the selection are imported.
            var selected = selectedRecords == null || selectedRecords.Any(instance => instance.UniqueId == this.UniqueId);
          
            // A missing or blank action defaults to Create, so ImportAction always sees some
            // action text.
            if (string.IsNullOrWhiteSpace(this.InstanceAction))
            {
                this.InstanceAction = "Create";
            }

            var displayInstanceIdentifier = InstanceHelper.GetNotificationDisplayInstanceIdentifier(this.InstanceName, this.RootRecord.TemplateIdentifier, this.RootRecord.TemplateVersion);
         
            // The row-shape and missing-parent checks run before the selection is consulted, so
            // they fail a record and count it even when it was not selected.
            if (this.IsRowItemNotMatching)
            {
#pragma warning disable ASP0005 // Replace StringFormat with CompositeFormat
                var reason = string.Format(CultureInfo.InvariantCulture, "Unable to import {0} because of missing or extra comma separators in data row {1}.", displayInstanceIdentifier, this.RowItemCount);
#pragma warning restore ASP0005 // Replace StringFormat with CompositeFormat
                NotificationHelper.SendNotification("Import", this.ParentPath + @"\" + this.RootRecord.Identifier, reason, "Instance", false);
                ++importResult.InstancesSummaryInfo.Failed;
                return;
            }

            // When isRelative is set, the missing-parent failure is not raised here, and folder
            // resolution is left to the create or update path.
            if (this.ParentFolderNotExistsInSystem && !isRelative)
            {
#pragma warning disable ASP0005 // Replace StringFormat with CompositeFormat
                var reason = string.Format(CultureInfo.InvariantCulture, "Unable to import {0} because parent folder cannot be created.", displayInstanceIdentifier);
#pragma warning restore ASP0005 // Replace StringFormat with CompositeFormat
                NotificationHelper.SendNotification("Import", this.ParentPath + @"\" + this.RootRecord.Identifier, reason, "Instance", false);
                ++importResult.InstancesSummaryInfo.Failed;
                return;
            }

            this.ImportAction(parentFolder, listOfLinkedInstances, importResult, listOfConflictInstances, selected, displayInstanceIdentifier, instanceRecords);
        }

        /// <summary>
        /// Imports the action.
        /// </summary>
        /// <param name="parentFolder">The parent folder.</param>
        /// <param name="listOfLinkedInstances">The list of linked instances.</param>
        /// <param name="importResult">The import result.</param>
        /// <param name="listOfConflictInstances">The list of conflict instances.</param>
        /// <param name="selected">if set to <c>true</c> [selected].</param>
        /// <param name="instanceIdentifier">The instance identifier.</param>
        private void ImportAction(ApplicationFolder parentFolder, Dictionary<ApplicationInstanceRecord, long> listOfLinkedInstances, ImportResult importResult, ICollection<ConflictInstanceRecordInfo> listOfConflictInstances, bool selected, string instanceIdentifier, List<AssetWorkspaceInstanceRecord> workspaceInstanceRecords)
        {
            // The action is matched case-insensitively, so "update" runs the Update branch.
            // Records that were not selected are skipped without any notification.
            if (selected && IsValidAction(this.InstanceAction, out var action))
            {
                try
                {
                    switch (action)
                    {
                        case "Create":
                            var appInstance = this.ValidateAndCreateInstance(parentFolder, importResult, listOfConflictInstances);
                            if (appInstance != null)
                            {
                                // Progress is synced only for a created instance. A failed
                                // creation still goes on to link registration with a null
                                // instance.
                                appInstance.SyncProgressOnInstanceUpdate();
                            }

                            // Links are registered even when creation returned null. If
                            // ApplicationInstance is still empty, an instance already in the
                            // folder can supply it.
                            this.AddInstanceForProcessingLinks(listOfLinkedInstances, parentFolder, importResult, appInstance);
                            if (appInstance != null && workspaceInstanceRecords != null)
                            {
                                this.AddInstanceToWorkSpaces(appInstance, workspaceInstanceRecords);
                            }

                            // Unload(false) is called last, after link registration and workspace
                            // placement have used the instance. A null instance is ignored.
                            InstanceUnLoad(appInstance);
                            break;
                        case "Update":
                            var existingInstance = this.UpdateInstance(parentFolder, importResult);
                            
                            this.AddInstanceForProcessingLinks(listOfLinkedInstances, parentFolder, importResult, existingInstance);
                            if (existingInstance != null && workspaceInstanceRecords != null)
                            {
                                this.AddInstanceToWorkSpaces(existingInstance, workspaceInstanceRecords);
                            }

                            InstanceUnLoad(existingInstance);
                            break;
                        case "Delete":
                            // Delete registers no links and no workspace positions; it only
                            // removes the instance and records the affected items.
                            this.DeleteInstance(parentFolder, importResult);
                            break;
                    }
                }
                catch (ConcurrentUsageException)
                {
                    // A lock conflict during any action fails only this record, but it sets
                    // TemplateLocked on the shared import result.
                    var reason = string.Format(CultureInfo.InvariantCulture, "{0} is not imported - locked for modification", instanceIdentifier);
                    NotificationHelper.SendNotification("Import", this.ParentPath + @"\" + this.RootRecord.Identifier, reason, "Instance", false);
                    importResult.InstancesSummaryInfo.Failed++;
                    importResult.TemplateLocked = true;
                }
            }
            else if (selected)
            {
                // A selected record with an unknown action, for example "Move", counts one failure
                // with the action text in the reason.
                var reason = string.Format(
                    CultureInfo.InvariantCulture,
                    "{0} is not imported - action {1} provided was incorrect.",
                    instanceIdentifier,
                    this.InstanceAction);
                NotificationHelper.SendNotification("Import", this.ParentPath + @"\" + this.RootRecord.Identifier, reason, "Instance", false);
                importResult.InstancesSummaryInfo.Failed++;
            }
        }
        /// <summary>
        /// Method to add instance to the Workspaces Instance Position Data collection recursively based on children details.
        /// </summary>
        /// <param name="instance">The instance.</param>
        /// <param name="workspaceInstanceRecords">The workspace instance records.</param>
        private void AddInstanceToWorkSpaces(ApplicationInstance instance, List<AssetWorkspaceInstanceRecord> workspaceInstanceRecords)
        {
            // Every workspace that opens gets the instance added once. A position entry is
            // appended on each call, even if one for the same key already exists.
            foreach (AssetWorkspaceInstanceRecord parentInstanceRecord in workspaceInstanceRecords)
            {
                var workspace = SvcExecutionContext.Current.DataProvider.Open<AssetWorkSpace>(parentInstanceRecord.WorkspaceKey);
                if (workspace != null)
                {
                    if (!workspace.ApplicationInstances.Contains(instance))
                    {
                        workspace.ApplicationInstances.Add(instance);
                    }

                    // Position text such as "12.5,40" wrapped in double quotes has the quotes
                    // trimmed and splits into x 12.5 and y 40. Null text, a part count other than
                    // two, or an unparsable part falls back to (0, 0), and double.TryParse uses
                    // the current culture.
                    var positionData = parentInstanceRecord.Position?.Trim('"')?.Split(',');
                    var parentInstancePosition = new Position(0.0, 0.0);
                    if (positionData != null && positionData.Length == 2 &&
                        double.TryParse(positionData[0], out var x) && double.TryParse(positionData[1], out var y))
                    {
                        parentInstancePosition = new Position(x, y);
                    }

                    workspace.InstancesPostionData.Add(
                        new LinkedInstancePosition(
                            instance.Key, 
                            parentInstancePosition, 
                            parentInstanceRecord.IsDisabledFiltered, 
                            parentInstanceRecord.IsUnlinkedFiltered));
                }
            }
        }

        /// <summary>
        /// Instances the un load.
        /// </summary>
        /// <param name="instance">The instance.</param>
        private static void InstanceUnLoad(ApplicationInstance instance)
        {
            if (instance != null)
            {
                instance.Unload(false);
            }
        }

        /// <summary>
        /// Adds the instance for processing links.
        /// </summary>
        /// <param name="listOfLinkedInstances">The list of linked instances.</param>
        /// <param name="parentFolder">The parent folder.</param>
        /// <param name="importResult">The import result.</param>
        /// <param name="instance">The instance.</param>
        private void AddInstanceForProcessingLinks(Dictionary<ApplicationInstanceRecord, long> listOfLinkedInstances, Folder parentFolder, ImportResult importResult, ApplicationInstance instance)
        {
            // A new or updated instance fills ApplicationInstance only when it is empty, and marks
            // the record link-importable when it has interface link records.
            if (instance != null)
            {
                if (this.ApplicationInstance == null)
                {
                    this.ApplicationInstance = instance;
                }

                if (this.InterfaceLinkRecords != null && this.InterfaceLinkRecords.Count > 0)
                {
                    this.IsLinkImportable = true;
                }
            }
            else
            {
                if (this.ApplicationInstance == null)
                {
                    ApplicationInstance existingInstance = null;
                    // Passing true suppresses only the not-found notice. A missing parent folder
                    // still counts a failure here.
                    this.FindInstance(ref parentFolder, importResult, ref existingInstance, true);
                    this.ApplicationInstance = existingInstance;
                }
            }

            // Only records with a real instance are added to the link map, keyed by this record
            // with the instance key. A repeat call for the same record keeps the first key.
            if (!listOfLinkedInstances.ContainsKey(this) && instance != null)
            {
                listOfLinkedInstances.Add(this, instance.Key);
            }
        }

        /// <summary>
        ///     The AddConflictingItems
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="listOfConflictInstances">The list of conflict instances.</param>
        /// <param name="existingInstanceIdentifier">The existing instance identifier.</param>
        /// <param name="hierarchical">if set to <c>true</c> [hierarchical].</param>
        private void AddConflictingItems(Folder parent, ICollection<ConflictInstanceRecordInfo> listOfConflictInstances, string existingInstanceIdentifier, bool hierarchical)
        {
            // The conflict entry keeps this record, the proposed names and the parent key, so the
            // later pass can act on the same record object.
            var conflictInstance = this.CreateConflictInstancerecord(parent, existingInstanceIdentifier, hierarchical);

            listOfConflictInstances.Add(new ConflictInstanceRecordInfo() { ApplicationInstanceRecord = this, ImportConflictInstanceInfo = conflictInstance, ParentKey = parent.Key });
        }

        /// <summary>
        ///     The CreateConflictInstancerecord
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="existingInstanceIdentifier">The existing instance identifier.</param>
        /// <param name="hierarchical">The hierarchical value.</param>
        /// <returns>
        ///     Import Conflict instance
        /// </returns>
        private ConflictInfo CreateConflictInstancerecord(Folder parent, string existingInstanceIdentifier, bool hierarchical)
        {
            // The proposed action is Update when an instance with the clashing identifier and the
            // same template and version is in the folder, and Create otherwise.
            // CheckExistanceOfInstance also stores the matching key, which UpdateInstance uses to
            // open the instance directly.
            var conflictInstance = new ConflictInfo() { OldInstanceIdentifier = existingInstanceIdentifier, OldInstanceName = this.instanceName, Template = this.RootRecord.TemplateIdentifier };
            conflictInstance.Action = this.CheckExistanceOfInstance(parent, existingInstanceIdentifier) ? "Update" : "Create";
            // The name and identifier are replaced with a unique pair derived from the current
            // name. The old name is kept in OldInstanceName beforehand.
            this.instanceName = IdentifierManager.GetInstanceUniqueNameForImportConflict(parent, this.instanceName, hierarchical, out this.newInstanceIdentifier);
            conflictInstance.NewInstanceIdentifier = this.newInstanceIdentifier;
            conflictInstance.NewInstanceName = this.instanceName;
            return conflictInstance;
        }

        /// <summary>
        ///     Method to Validate for the input action - if is valid action or not.
        /// </summary>
        /// <param name="action">Input action that needs to be performed on the Record.</param>
        /// <param name="resultAction">Output action back that would be performed.</param>
        /// <returns>Returns true when action is valid else false.</returns>
        public static bool IsValidAction(string action, out string resultAction)
        {
            // Update, Create or Delete in any letter case are accepted and returned in canonical
            // spelling, so "DELETE" gives "Delete". Empty or other text returns false with an
            // empty action.
            resultAction = string.Empty;
            bool result;
            if (string.IsNullOrEmpty(action))
            {
                resultAction = string.Empty;
                result = false;
            }
            else if (string.Equals(action, "Update", StringComparison.OrdinalIgnoreCase))
            {
                resultAction = "Update";
                result = true;
            }
            else if (string.Equals(action, "Create", StringComparison.OrdinalIgnoreCase))
            {
                resultAction = "Create";
                result = true;
            }
            else if (string.Equals(action, "Delete", StringComparison.OrdinalIgnoreCase))
            {
                resultAction = "Delete";
                result = true;
            }
            else
            {
                resultAction = string.Empty;
                result = false;
            }

            return result;
        }

        /// <summary>
        ///     The DeleteInstance
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="importResult">The import result.</param>
        private void DeleteInstance(Folder parent, ImportResult importResult)
        {
            ApplicationInstance existingInstance = null;
            this.FindInstance(ref parent, importResult, ref existingInstance);
            if (existingInstance != null)
            {
                // Linked and assigned instances are collected before parent.Delete is called. They
                // are added to LinkedItems afterwards.
                var linkedAndAssignedInstances = InstanceHelper.GetLinkedAndAssignedInstances(existingInstance);
                // The parent is the folder FindInstance resolved through the ref parameter, which
                // may differ from the one passed in when that was null.
                parent.Delete(existingInstance);
                ++importResult.InstancesSummaryInfo.Deleted;
                // IsAssigned and Key are read from the object after deletion to decide whether the
                // key goes into DeletedItems.
                if (existingInstance.IsAssigned)
                {
                    importResult.DeletedItems.Add(existingInstance.Key);
                }

                importResult.LinkedItems.AddRange(linkedAndAssignedInstances);
            }
        }

        /// <summary>
        ///     The GetAppFolderFromFullPath
        /// </summary>
        /// <param name="appFolder">The app folder.</param>
        /// <param name="folderPath">The folder path.</param>
        /// <returns>
        ///     Application folder
        /// </returns>
        public static ApplicationFolder GetAppFolderFromFullPath(Folder appFolder, string folderPath)
        {
            // This is a depth-first search that compares full paths case-insensitively. The LINQ
            // query is lazy, so FirstOrDefault stops at the first subtree that returns a folder.
            // Null is returned when nothing matches.
            ApplicationFolder item;
            if (appFolder == null)
            {
                item = null;
            }
            else if (string.Equals(appFolder.FullPath, folderPath, StringComparison.OrdinalIgnoreCase))
            {
                // The matching folder is cast to ApplicationFolder, so a folder matched at this
                // level must be of that type.
                item = (ApplicationFolder)appFolder;
            }
            else
            {
                ApplicationFolder applicationFolder = (from folder in appFolder.Folders.OfType<ApplicationFolder>()
                                                       select GetAppFolderFromFullPath(folder, folderPath)).FirstOrDefault(tempFolder => tempFolder != null);
                if (applicationFolder == null)
                {
                    applicationFolder = null;
                }

                item = applicationFolder;
            }

            return item;
        }

        /// <summary>
        ///     Finds the parent folder.
        /// </summary>
        /// <param name="folder">
        ///     The folder.
        /// </param>
        /// <param name="folderPath">
        ///     The folder path.
        /// </param>
        /// <param name="identifier">
        ///     The identifier.
        /// </param>
        /// <param name="fullPath">
        ///     The full path.
        /// </param>
        /// <param name="importResult">
        ///     The import Result.
        /// </param>
        /// <returns>
        ///     Application Folder.
        /// </returns>
        public static ApplicationFolder GetParentFolder(ApplicationFolder folder, string folderPath, string identifier, string fullPath, ImportResult importResult)
        {
            // One path segment is handled per call: it is found or created under folder, and the
            // remainder is handled recursively. For "A\B", A is found or created and then the call
            // repeats with "B". An empty segment, such as one from a leading or doubled backslash,
            // fails with a folder notification.
            ApplicationFolder existingFolder = null;
            var folderDetails = folderPath.Split('\\');
            if (folderDetails.Any())
            {
                if (string.IsNullOrEmpty(folderDetails[0]))
                {
#pragma warning disable ASP0005 // Replace StringFormat with CompositeFormat
                    var reason = string.Format(CultureInfo.InvariantCulture, "{0} is not created - path [{1}] provided was incorrect.", identifier, fullPath);
#pragma warning restore ASP0005 // Replace StringFormat with CompositeFormat
                    NotificationHelper.SendNotification("Create", fullPath, reason, "Folder", false);
                    importResult.FoldersSummaryInfo.Failed++;
                }
                else
                {
                    var pathValidated = true;
                    // The segment is matched by exact, case-sensitive identifier among the
                    // subfolders. An existing match is reused, and nothing is counted for it.
                    if (folder.Folders.Any(i => i.Identifier == folderDetails[0]))
                    {
                        existingFolder = folder.Folders.OfType<ApplicationFolder>().FirstOrDefault(i => i.Identifier == folderDetails[0]);
                    }
                    else
                    {
                        try
                        {
                            // Each created folder counts in the folder summary. An
                            // ArgumentException from creation marks the path invalid and stops the
                            // recursion.
                            existingFolder = folder.CreateFolder(folderDetails[0], "Create");
                            importResult.FoldersSummaryInfo.Created++;
                        }
                        catch (ArgumentException)
                        {
#pragma warning disable ASP0005 // Replace StringFormat with CompositeFormat
                            var reason = string.Format(CultureInfo.InvariantCulture, "{0} is not created - path [{1}] provided was incorrect.", identifier, fullPath);
#pragma warning restore ASP0005 // Replace StringFormat with CompositeFormat
                            NotificationHelper.SendNotification("Create", fullPath, reason, "Folder", false);
                            importResult.FoldersSummaryInfo.Failed++;
                            existingFolder = null;
                            pathValidated = false;
                        }
                    }

                    // The non-short-circuit & evaluates both operands. The recursion continues
                    // only while a backslash remains and the current segment was validated.
                    if (folderPath.Contains(@"\") & pathValidated)
                    {
                        // Removing the segment length plus one drops the segment and its
                        // backslash, so "A\B" becomes "B".
                        existingFolder = GetParentFolder(existingFolder, folderPath.Remove(0, folderDetails[0].Length + 1), identifier, fullPath, importResult);
                    }
                }
            }

            return existingFolder;
        }

        /// <summary>
        /// Verifies the InterfaceLink Record Information.
        /// </summary>
        /// <param name="interfaceLinkRecord">The InterfaceLink record.</param>
        /// <returns>Return true if exist in source otherwise false.</returns>
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1118:ParameterMustNotSpanMultipleLines", Justification = "For Sonar fix")]
        public bool VerifySourceInfo(ApplicationInterfaceLinkRecord interfaceLinkRecord)
        {
            // The result is true when the record's "$Name" value, template identifier and Location
            // all match either the link's source side or its destination side. It is false without
            // a "$System" category or a "$Name" parameter.
            var categories = this.RootRecord.Parameters.Categories.FirstOrDefault(i => i.Category == "$System");
            var status = false;
            if (categories != null)
            {
                var parameterRecord = categories.ParameterRecords.FirstOrDefault(p => p.Identifier == "$Name");

                status = parameterRecord != null &&
                        (
                            (parameterRecord.Value == interfaceLinkRecord.SourceInstanceName &&
                             interfaceLinkRecord.SourceInstanceTemplateIdentifier == this.RootRecord.TemplateIdentifier &&
                             interfaceLinkRecord.SourcePath == this.Location) 
                            ||
                            (
                                parameterRecord.Value == interfaceLinkRecord.DestinationInstanceName &&
                                interfaceLinkRecord.DestinationInstanceTemplateIdentifier == this.RootRecord.TemplateIdentifier &&
                                interfaceLinkRecord.DestinationPath == this.Location));
            }

            return status;
        }

        #endregion Import

        #region Reader And Writer

        /// <summary>
        /// Reads the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        public override void Read(IReader reader)
        {
            // A fresh root record replaces the one built by the constructor. Compact XML reads the
            // Identifier attribute and the base content, dispatches each child element by name
            // until none remain, and then links element records to their parents. Any other reader
            // is cast to CsvDeserializer.
            this.RootRecord = new ApplicationElementRecord();
            if (reader is CompactXmlDeserializer)
            {
                this.RootRecord.ReadAttributes(reader, "Identifier");
                base.Read(reader);
                for (var currentElementName = reader.PeekName(); currentElementName != null; currentElementName = reader.PeekName())
                {
                    this.ReadContents(reader, currentElementName);
                }

                this.RootRecord.SetParentElementRecord();
            }
            else
            {
                // The template is looked up only when the CSV header changed, and it is kept on
                // the reader for the rows that follow. An unparsable version leaves
                // templateVersion null for the lookup.
                if (((CsvDeserializer)reader).HeaderChanged)
                {
                    var templateIdentifier = ((CsvDeserializer)reader).TemplateIdentifier.Trim();
                    Version.TryParse(((CsvDeserializer)reader).TemplateVersion, out var templateVersion);
                    ((CsvDeserializer)reader).Template = Domain.GetTemplateWithState(templateIdentifier.Trim(), templateVersion);
                }

                // TemplateState stays null when the reader holds no template or the template is
                // not a Template.
                this.TemplateState = (((CsvDeserializer)reader).Template as Template)?.State.ToString();

                    var elementname = ((CsvDeserializer)reader).Headers;
                this.IsRowItemNotMatching = false;
                // A row whose field count differs from the header count is flagged. Import then
                // fails it, and VerifyTemplateExists rejects it as well.
                if (((CsvDeserializer)reader).Headers.Length != ((CsvDeserializer)reader).RowItem.Length)
                {
                    this.IsRowItemNotMatching = true;
                }

                this.RowItemCount = ((CsvDeserializer)reader).RowCount;
                // The order matters. CreateCSVParameterList reads plain columns and collects
                // Parameter columns, TemplateDeserialization reads the element enabled columns and
                // drops their parameters, and CalculateParameters reads what is left.
                var nonElementParameterList = this.CreateCSVParameterList(reader, elementname);
                this.TemplateDeserialization(reader, elementname, nonElementParameterList);
                this.CalculateParameters(reader, nonElementParameterList);
                this.RootRecord.ReadTemplateAttributes(reader);
            }
        }

        /// <summary>
        /// if template exists in Database then deserialize the template related parameters.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="elementname">The elementname.</param>
        /// <param name="nonElementParameterList">The non element parameter list.</param>
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1118: ParameterMustNotSpanMultipleLines")]
        [SuppressMessage("StyleCop.CSharp.LayoutRules", "SA1513:ClosingCurlyBracketMustBeFollowedByBlankLine")]
        private void TemplateDeserialization(IReader reader, string[] elementname, List<string> nonElementParameterList)
        {
            //// if template exists in Database then deserialize the Template related parameters
            if (((CsvDeserializer)reader).Template != null)
            {
                // This picks headers ending in "enabled" whose part before the last dot contains
                // no dot. For example, "Pump.Enabled" qualifies and "Area.Pump.Enabled" does not.
                // It runs only when a template was found for the header.
                var templateparameters = elementname.Where(x => x.ToLower().EndsWith("enabled", StringComparison.Ordinal)).Where(x =>
                {
                    var visibleParameterOutsideElement = x.Substring(0, x.LastIndexOf('.')).Split('.');
                    if (visibleParameterOutsideElement == null)
                    {
                        return false;
                    }

                    return visibleParameterOutsideElement.Count() == 1;
                });
                foreach (var masterlist in templateparameters)
                {
                    this.RootRecord.ReadContents(reader, masterlist);
                    // For "Pump.Enabled", Parameter columns starting with "parameter.pump." are
                    // removed, so CalculateParameters does not read them a second time.
                    nonElementParameterList.RemoveAll(p => p.ToLower().StartsWith("parameter." + masterlist.ToLower().Replace("enabled", string.Empty)));
                }
            }
        }

        /// <summary>
        /// Include parameters to read into the list.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="elementname">The elementname.</param>
        /// <returns>The CSV Parameter List.</returns>
        private List<string> CreateCSVParameterList(IReader reader, string[] elementname)
        {
            // Columns starting with Parameter are collected for later. Columns ending in enabled
            // are skipped here, and every other column is read at once through ReadContents.
            List<string> nonElementParameterList = new List<string>();
            foreach (var element in elementname)
            {
                var isParameter = element.StartsWith("Parameter", StringComparison.OrdinalIgnoreCase); //// parameter
                if (isParameter || element.EndsWith("enabled", StringComparison.OrdinalIgnoreCase))
                {
                    if (isParameter)
                    {
                        nonElementParameterList.Add(element);
                    }
                }
                else
                {
                    this.ReadContents(reader, element);
                }
            }

            return nonElementParameterList;
        }

        /// <summary>
        /// Reads xml Information.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="elementName">The element name.</param>
        protected override void ReadContents(IReader reader, string elementName)
        {
            // Names are matched in lower case, so "$InstanceName" and "$instancename" both reach
            // the same case.
            switch (elementName.ToLower())
            {
                case "location":
                    base.ReadContents(reader, elementName);
                    break;
                case "$location":
                case ":$action":
                    base.ReadContents(reader, elementName);
                    break;
                case "interfaces":
                    base.InterfaceRecords = reader.Read<IList<InterfaceRecord>>("Interfaces");
                    break;
                case "$instancename":
                    // The trimmed name is stored in instanceName, and the same element is also
                    // passed on to the root record.
                    this.instanceName = reader.Read<string>(elementName).Trim();
                    this.RootRecord.ReadContents(reader, elementName);
                    break;
                case "$ishierarchical":
                    // The raw text is kept and is only parsed later by
                    // ValidateIsHierarchicalValue.
                    this.Hierarchical = reader.Read<string>(elementName);
                    break;
                case "$identifier":
                    this.RootRecord.ReadContents(reader, elementName);
                    break;
                case InterfaceLinksLabelLower:
                    // Link records read here go into OldInterfaceLinkRecords, not
                    // InterfaceLinkRecords.
                    this.OldInterfaceLinkRecords = reader.Read<IList<ApplicationInterfaceLinkRecord>>(InterfaceLinksLabel);
                    break;
                case "parameters":
                case "elementselections":
                case "elements":
                    this.RootRecord.ReadContents(reader, elementName);
                    break;
                default:
                    // Unknown XML elements are skipped so the reader moves past them. For CSV,
                    // unknown columns are read only when they end in enabled or contain parameter,
                    // and are ignored otherwise.
                    if (reader is XmlDeserializer)
                    {
                        reader.Skip();
                    }
                    else
                    {
                        if (elementName.ToLower().EndsWith("enabled", StringComparison.Ordinal) || elementName.ToLower().Contains("parameter"))
                        {
                            this.RootRecord.ReadContents(reader, elementName);
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// This is set once in the constructor, and Write sends every writer through it.
        /// </summary>
        private IMultiExternalizable ApplicationInstanceRecordExternalizable { get; set; }

        /// <summary>
        ///     Writes instance and its children information.
        /// </summary>
        /// <param name="writer">
        ///     The writer.
        /// </param>
        public override void Write(IWriter writer)
        {
            // The dynamic cast makes the call bind at run time to the Write overload that matches
            // the writer's concrete type.
            this.ApplicationInstanceRecordExternalizable.Write((dynamic)writer);
        }

        /// <summary>
        ///     Writes Xml Information.
        /// </summary>
        /// <param name="writer">
        ///     The writer.
        /// </param>
        public void WriteXml(IWriter writer)
        {
            // ApplicationInstance must be set, since its identifier, template and path feed the
            // notice. The notice is sent only when ShowProgressIndicator is set, but
            // XmlNoOfInstancesExported is raised on every call.
            var notificationDisplayInstanceIdentifier = InstanceHelper.GetNotificationDisplayInstanceIdentifier(this.ApplicationInstance.Identifier, this.ApplicationInstance.TemplateIdentifier, this.ApplicationInstance.Template.Version.ToString());
            var reason = string.Format(CultureInfo.InvariantCulture, "{0} is exported", notificationDisplayInstanceIdentifier);
            if (this.ShowProgressIndicator)
            {
                NotificationHelper.SendNotification("Export", this.ApplicationInstance.FullPath, reason, "Instance", false);
            }

            // The order of these writes fixes the XML layout: the identifier attribute, the base
            // content, the root record's contents, and then the Interfaces element.
            this.RootRecord.WriteAttributes(writer, "Identifier");
            base.Write(writer);
            this.RootRecord.WriteContents(writer);
            writer.Write("Interfaces", base.InterfaceRecords);

            ApplicationExportRecord.XmlNoOfInstancesExported++;
        }

        /// <summary>
        ///     Writes CSV Information.
        /// </summary>
        /// <param name="writer">
        ///     The writer.
        /// </param>
        public void WriteCsv(IWriter writer)
        {
            // This runs for a header row and for each data row, told apart by the IsHeader
            // setting. The export notice is sent only for data rows.
            var serializer = (CsvSerializer)writer;
            if (!serializer.GetValue<bool>("IsHeader"))
            {
                var notificationDisplayInstanceIdentifier = InstanceHelper.GetNotificationDisplayInstanceIdentifier(this.ApplicationInstance.Identifier, this.ApplicationInstance.TemplateIdentifier, this.ApplicationInstance.Template.Version.ToString());
                var reason = string.Format(CultureInfo.InvariantCulture, "{0} is exported", notificationDisplayInstanceIdentifier);
                NotificationHelper.SendNotification("Export", this.ApplicationInstance.FullPath, reason, "Instance", false);
            }

            this.RootRecord.WriteAttributes(writer, "Identifier");
            if (((ISetting)writer).GetValue<bool>("IsHeader"))
            {
                // Header rows write the ":$Action" and "$InstanceName" column names. Data rows
                // write "Create" and the name from GetName, so an exported file imports back as
                // Create.
                writer.Write("WithoutLeadingComma", ":$Action");
                writer.Write("$InstanceName", "$InstanceName");
            }
            else
            {
                writer.Write("WithoutLeadingComma", "Create");
                writer.Write(string.Empty, GetName(this.RootRecord));
            }
            
            base.WriteCsv(serializer);
            this.RootRecord.WriteContents(writer);   
        }

        /// <summary>
        ///     Called when [read attributes].
        /// </summary>
        /// <param name="reader">
        ///     The reader.
        /// </param>
        protected override void OnReadAttributes(IReader reader)
        {
            // XML input requires an IsHierarchical attribute. CSV input reads the
            // "$IsHierarchical" column.
            base.OnReadAttributes(reader);
            if (reader is XmlDeserializer)
            {
                this.Hierarchical = reader.Read<string>("IsHierarchical", ValueMode.Required);
            }
            else
            {
                this.Hierarchical = reader.Read<string>("$IsHierarchical");
            }
        }

        private void WriteAttribuesInternal(CsvSerializer writer)
        {
            // A CSV header row writes the column name, and a data row writes the stored
            // Hierarchical text.
            base.OnWriteAttributes(writer);
            if (writer.GetValue<bool>("IsHeader"))
            {
                writer.Write("$IsHierarchical", "$IsHierarchical");
            }
            else
            {
                writer.Write(this.Hierarchical, this.Hierarchical);
            }
        }

        private void WriteAttribuesInternal(CompactXmlSerializer writer)
        {
            // XML output writes the optional UID, then the required IsHierarchical attribute, and
            // then a comment telling users to change the $Name parameter instead of Identifier.
            base.OnWriteAttributes(writer);
            if (this.IncludeUidAttribute)
            {
                writer.Write("UID", this.ApplicationInstance.Key.ToString(), ValueMode.Required);
            }

            writer.Write("IsHierarchical", this.Hierarchical, ValueMode.Required);
            writer.WriteComment(DonotModifyIdentifier);
        }

        /// <summary>
        ///     Called when [write attributes].
        /// </summary>
        /// <param name="writer">
        ///     The writer.
        /// </param>
        protected override void OnWriteAttributes(IWriter writer)
        {
            // The dynamic dispatch picks the CSV or compact XML overload at run time. These two
            // are the only writer types with a matching overload.
            this.WriteAttribuesInternal((dynamic)writer);
        }

        /// <summary>
        /// Method to Recursively Check which record is matching with the set Parameters.
        /// </summary>
        /// <param name="instance">Selected Instance.</param>
        /// <param name="importResult">Pass the Result to update values.</param>
        /// <param name="createAction">Setting Values for Update or Create.</param>
        /// <returns>return status is false if Instance is not found any change or return true on sucessfully parameter values.</returns>
        protected override bool SetValues(Instantiation.Instance instance, ImportResult importResult, bool createAction)
        {
            // The root record is pointed back at this record before the recursive walk. The
            // matched-record list starts empty for each call and is shared through the recursion
            // by reference.
            this.RootRecord.InstanceRecord = this;
            IList<string> existingMatchedRecords = new List<string>();
            return this.RootRecord.SetValues(instance, this.RootRecord, importResult, createAction, ref existingMatchedRecords);
        }

        /// <summary>
        ///     Calculates the parameters for the elements.
        /// </summary>
        /// <param name="reader">
        ///     The reader.
        /// </param>
        /// <param name="parameters">
        ///     The parameters.
        /// </param>
        private void CalculateParameters(IReader reader, List<string> parameters)
        {
            // Each remaining Parameter column is read as one category group. A group whose
            // category already exists is merged by appending its records, for example two
            // "$System" columns end up in one category; otherwise it is added as a new category.
            foreach (var t in parameters)
            {
                ((CsvDeserializer)reader).ElementHeader = t;
                // ElementHeader is set on the reader first so the read knows which column it is
                // parsing.
                var pp = reader.Read<CategorizedParameters>(t, ValueMode.None);
                var categorizedParameters = this.RootRecord.Parameters.Categories.FirstOrDefault(p => p.Category == pp.Category);
                if (categorizedParameters != null)
                {
                    categorizedParameters.ParameterRecords.AddRange(pp.ParameterRecords);
                }
                else
                {
                    this.RootRecord.Parameters.Categories.Add(pp);
                }
            }
        }

        #endregion Reader And Writer
    }

    #endregion Methods
}
