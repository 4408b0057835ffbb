/*
 * Base type for a container inside a cluster of a supervision project. It keeps a persistent
 * reference to its parent Cluster and generates its assigned facets into a shared VjcBulkUpdate
 * batch. The public Generate locks the container, cluster and project, and checks the tag
 * container's IO devices. It then builds a batch loaded with the cluster's equipment data and runs
 * the batch-based Generate over the unlocked facets. After applying the batch it sets warning and
 * error flags on the result. Evict does the reverse, recording equipment, parameter and genie
 * deletions into a batch before the base removal runs.
 */
namespace JaldeMex.ProcessExpert.Vjc.Project
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Runtime.Serialization;
    using FoundationEssentials.Services;
    using JaldeMex.ProcessExpert.Application;
    using JaldeMex.ProcessExpert.Core;
    using JaldeMex.ProcessExpert.Core.Enums;
    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.Data.Attribute;
    using JaldeMex.ProcessExpert.Instantiation;
    using JaldeMex.ProcessExpert.Project;
    using JaldeMex.ProcessExpert.Project.Commands;
    using JaldeMex.ProcessExpert.Project.Helper;
    using JaldeMex.ProcessExpert.Vjc.Project.Helpers;
    using JaldeMex.ProcessExpert.Vjc.Project.Interfaces;
    using JaldeMex.ProcessExpert.Vjc.Project.Source.Generators;
    using JaldeMex.ProcessExpert.Vjc.Templatization;
    using JaldeMex.ProcessExpert.Vjc.Tools;

    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Project")]
    public abstract class VjcRecordContainer : Container, IVjcEvict
    {
        #region Persistent Attributes

        /// <summary>
        /// The parent cluster is held as a Reference&lt;Cluster&gt; and serialized under the data
        /// member name "Parent"; the Parent property converts to and from Cluster through explicit
        /// casts.
        /// </summary>
        [DataMember(Name = "Parent")]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [Persistent]
        private Reference<Cluster> parent;

        [Persistent]
        public Cluster Parent
        {
            get 
            {
                return (Cluster)this.parent;
            }
            set
            {
                // The comparison is done on the converted reference, so assigning the cluster
                // already held raises no OnModified call. The previous cluster is read before the
                // field is overwritten so that the notification carries both the old and the new
                // value.
                if (this.parent != (Reference<Cluster>)value)
                {
                    var previous = (Cluster)this.parent;
                    this.parent = (Reference<Cluster>)value;
                    this.OnModified("Parent", value, previous, true);
                }
            }
        }

        /// <summary>
        /// Serialized with the data contract but, unlike parent, not marked Persistent; null, true
        /// and false are three distinct states.
        /// </summary>
        [DataMember]
        public bool? IoClusterModified { get; set; }

        #endregion

        #region Abstract Properties

        public override string ParentFullPath
        {
            // Derived from the parent cluster's path, so it needs Parent to be set.
            get { return this.Parent.EntityFullPath; }
        }

        public override string EntityType
        {
            get { return "Tag Container"; }
        }
       
        #endregion

        #region Functions

        public virtual string ConfirmationMessage()
        {
            return string.Format(CultureInfo.InvariantCulture, "Are you sure you want to delete {0}?", this.Identifier);
        }

        public virtual void Evict(VjcBulkUpdate updates)
        {
            // The delete mode comes from the cluster: while the whole cluster is being deleted,
            // the helpers receive isFromCluster as true.
            this.Evict(updates, this.Parent.IsClusterDeletion);
        }

        // method to provide a way of evicting without batch processing utilities
        private void Evict(VjcBulkUpdate updates, bool isFromCluster)
        {
            // For a full delete the batch skips the equipment hierarchy, parameter and genie
            // updates, and only the base Evict runs.
            if (!updates.FullDelete)
            {
                VjcProjectHelper.ClearEquipmentHierarchyOnContainerDelete(this, updates, isFromCluster);
                
                VjcProjectHelper.DeleteEquipmentParameter(this, updates, isFromCluster);

                // Only supervision facets record assignment deletions and genie parameter updates
                // in the batch; other facet types are passed over.
                foreach (var facet in this.ProjectFacets)
                {
                    var iovp = facet as SupervisionProjectFacet;
                    if (iovp != null)
                    {
                        iovp.DeleteAssignmentsUpdateInfo(updates);
                        VjcProjectHelper.UpdateGenieParameter(iovp, updates);
                    }
                }

                // clear the cluster name tag in the generated clusters as only one cluster now will remain
                if (this is TagContainer)
                {
                    foreach (var facet in this.ProjectFacets)
                    {
                        // The genie cluster name update runs at most once per container, for the
                        // first supervision facet that has genie facets; the break prevents
                        // repeated calls.
                        if (facet is SupervisionProjectFacet && ((SupervisionProjectFacet)facet).GetGenieProjectFacets(updates).Any())
                        {
                            VjcProjectHelper.UpdateEmptyGenieClusterName(updates, this.Parent.Parent, isFromCluster);
                            break;
                        }
                    }
                }
            }

            // Base removal runs in both delete modes, after the batch has recorded whatever
            // related changes apply.
            this.Evict();
        }

        protected override void CreateDefaultServices(IList<ProjectFacet> newlyAssignedProjectFacets)
        {
            // The newly assigned facets are not inspected. The IO server and its board and device
            // are set up before the report server is checked.
            this.CreateDefaultIoServer();
            this.CreateDefaultServer<ReportServer>();
        }

        protected override ProjectFacet CreateProjectFacet(InstanceFacet instanceFacet)
        {
            // Every facet created here is a DataProjectFacet parented to this container, which the
            // cast in the batch-based Generate relies on.
            return new DataProjectFacet(instanceFacet) { Parent = this };
        }

        public override GenerationResult Generate(bool isOnlyGenerate = true)
        {
         
            var cluster = this.Parent;

            // The container, the project's Generated entity, the project and the cluster are
            // locked before any change is recorded.
            this.LockForModification(this.Identifier);
            cluster.Parent.Generated.LockForModification(this.Identifier);
            cluster.Parent.LockForModification(this.Identifier);
            this.Parent.LockForModification(this.Parent.Identifier);

            NotificationHelper.SendNotification("Generate", this.EntityFullPath, string.Format(CultureInfo.InvariantCulture, "Starting container generation..."), this.EntityType);
           
            // The project's clusters are checked against the maximum cluster limit before the
            // batch is built.
            VjcObjectModelHelper.CheckClustersExceedingMaxLimit(this.Parent.Parent.Clusters, this, "Generate");

            VjcObjectModelHelper.CheckClustersExceedingMaxLimit(this.Parent.Parent.Clusters, this, "Generate");

            // tag containers created while create project do not have IO Servers - need to throw an exception here
            var tagContainer = this as TagContainer;
            // Only a tag container that has facets but no normal IO devices throws. An empty tag
            // container passes, and other container types skip the check.
            if (tagContainer != null)
            {
                var ioDevices = tagContainer.GetNormalIoDevices();
                if (!ioDevices.Any())
                {
                    if (tagContainer.ProjectFacets.Any())
                    {
                        throw new GenerationException(string.Format(CultureInfo.InvariantCulture, "No IODevice('s) configured for the following tag Container('s): '{0}'.", this.Identifier)); 
                    }
                }
            }

            // create update helper
            var updates = new VjcBulkUpdate(false /* no clear */, cluster.Parent);
            // The batch is created without clearing, for the cluster's project. Equipment data is
            // loaded for the whole cluster, and the folder map is built from all of the cluster's
            // generated facets, not only this container's.
            updates.LoadEquipData(cluster);

            List<ProjectFacet> facets = VjcProjectHelper.GetGeneratedFacetForCluster(cluster);

            updates.EquipmentHierarchyGenerator.BuildEquipmentFolderMap(updates, cluster, facets);

            // Records this container's facet changes into the batch; nothing is applied until
            // ApplyChanges below.
            this.Generate(updates);

            // ready to update (apply the actions we have recorded
            if (this.UnlockedProjectFacets.Count > 0)
            {
                // tagContainer is null when this is not a TagContainer, and then no facet is
                // selected.
                var skippedLockedFacets = facets.ToList().Where(x => tagContainer != null && x.Parent.Key == tagContainer.Key && x.IsAssignmentToBeDeleted());
                // The query selects the cluster's generated facets that belong to this tag
                // container and whose assignment is to be deleted. If any of them is a supervision
                // facet with genie facets, the genie cluster name is updated once.
                foreach (var facet in skippedLockedFacets)
                {
                    if (facet is SupervisionProjectFacet && ((SupervisionProjectFacet)facet).GetGenieProjectFacets(updates).Any())
                    {
                        VjcProjectHelper.UpdateEmptyGenieClusterName(updates, cluster.Parent, false);
                        break;
                    }
                }
            }

            // All recorded actions are applied in one step; the validation results read below are
            // those the batch collected during generation.
            updates.ApplyChanges();

            // Warnings are flagged when any facet was locked, or any validation result has warning
            // messages or a tag start digit warning. For example, one locked facet with no
            // validation results still sets CompletedWithWarnings.
            if (this.LockedProjectFacets.Any() || (updates.GenerationResult.ValidationResults.Any() && updates.GenerationResult.ValidationResults.Any(v => v.ValidationWarningMessages.Any() || !string.IsNullOrEmpty(v.TagStartDigitWarningMessage))))
            {
                updates.GenerationResult.CompletedWithWarnings = true;
            }

            // When any result has errors, "Not successful" is always audited. "Completed with
            // errors" and CompletedWithErrors are added only if the project summary exists with
            // Successful above zero. For example, Successful = 3 gives both audits and the flag,
            // while Successful = 0 or a null summary gives only "Not successful".
            if (updates.GenerationResult.ValidationResults.Any() && updates.GenerationResult.ValidationResults.Any(v => v.ValidationErrorMessages.Any()))
            {
                var sumResult = this.Parent.Parent.GenerationSummaryInformation;
                if (sumResult != null && sumResult.Successful > 0)
                {
                    SvcExecutionContext.Current.AuditProvider.Failed("Completed with errors");
                    updates.GenerationResult.CompletedWithErrors = true;
                }

                SvcExecutionContext.Current.AuditProvider.Failed("Not successful");
            }

            // Project status is recomputed after the batch is applied and the flags are set.
            this.Parent.Parent.SetProjectStatus();
            return updates.GenerationResult;
        }

        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Reviewed. Suppression is OK here.Want to set default parameter here")]
        public void Generate(VjcBulkUpdate updates, Tools.VjcProject toolsProject = null)
        {
            // Validity is reset first so that UpdateValidationResult can raise it to HasWarning or
            // HasError; with no messages it stays Undefined.
            this.ValidityStatus = ValidityStatusType.Undefined;
            // Auto-assignment runs before the loops below, so facets it adds to
            // UnlockedProjectFacets are generated in this same pass.
            this.AutoAssignInstanceFacets();

            var validationResult = new ValidationResult(this.Identifier);
            // The local skipped count starts at the number of locked facets; each locked facet
            // also adds one Skipped result to the project summary when that summary exists.
            var generationSummary = new GenerateSummary { Skipped = this.LockedProjectFacets.Count };
            var isGenerated = false;
            if (this.LockedProjectFacets.Any())
            {
                foreach (var facet in this.LockedProjectFacets)
                {
                    var message = string.Format(CultureInfo.InvariantCulture, "The facet {0} ([{1}]) is skipped - locked for modification", facet.Identifier, facet.TemplateIdentifier);
                    NotificationHelper.SendNotification("Generate", this.ParentFullPath, message, this.EntityType);
                    validationResult.AddWarningMessage(message);
                    if (this.Parent.Parent.GenerationSummaryInformation != null)
                    {
                        this.Parent.Parent.GenerationSummaryInformation.AddResult(GenerateResult.Skipped);
                    }
                }
            }

            var ioDeviceName = string.Empty;
            // If the IO device mapping fails, the validation result is stored and the method
            // returns. No facet is generated and no sub-record is sent, though LastGenerated is
            // still updated.
            if (!this.CheckForIoDeviceMapping(this, ref ioDeviceName, validationResult))
            {
                this.UpdateValidationResult(updates, validationResult);
                return;
            }

            var equipData = new Dictionary<long, EquipmentHierarchyData>();
            var tagContainer = this as TagContainer;
            // Equipment data and the address generator are attached only when the tag container
            // has none. Otherwise the existing ones stay, and the new dictionary is passed only to
            // the facets.
            if (tagContainer != null && tagContainer.EquipmentData == null)
            {
                tagContainer.EquipmentData = equipData;
                tagContainer.AddressGenerator = VariableAddressGeneratorFactory.GetVaraibaleAddressGenerator(tagContainer.Protocol);
            }

            var regenerateEquipmentHierarchy = this.Parent.Parent.RegenerateEquipmentHierarchy;
            // Iterates a snapshot of the unlocked facets cast to DataProjectFacet. The cast throws
            // if a facet of any other type is present.
            foreach (var facet in this.UnlockedProjectFacets.Cast<DataProjectFacet>().ToList())
            {
                if (SvcExecutionContext.Current.IsCancellationRequested)
                {
                    SvcExecutionContext.Current.AuditProvider.Record(new ActionData());
                }

                // Each facet's result feeds both the local summary, which is reported by
                // GenerateNotifier, and the project-wide summary when it exists.
                var generateResult = facet.Generate(updates, validationResult, equipData, toolsProject, regenerateEquipmentHierarchy, ioDeviceName);
                generationSummary.AddResult(generateResult);
                if (this.Parent.Parent.GenerationSummaryInformation != null)
                {
                    this.Parent.Parent.GenerationSummaryInformation.AddResult(generateResult);
                }

                isGenerated = true;
            }

            this.UpdateValidationResult(updates, validationResult);

            // True only when at least one unlocked facet was generated; otherwise no sub-record is
            // sent.
            if (isGenerated)
            {
                GenerateNotifier.SubRecord(this, generationSummary);
            }
        }

        private void UpdateValidationResult(VjcBulkUpdate updates, ValidationResult validationResult)
        {
            // The result is handed to the batch only when it carries an error, warning,
            // information or tag start digit message.
            if (validationResult.ValidationErrorMessages.Count > 0 || validationResult.ValidationWarningMessages.Count > 0 || validationResult.InformationMessage.Count > 0 || !string.IsNullOrEmpty(validationResult.TagStartDigitWarningMessage))
            {
                updates.SetValidationResult(validationResult);
            }

            if (validationResult.ValidationWarningMessages.Count > 0 || !string.IsNullOrEmpty(validationResult.TagStartDigitWarningMessage))
            {
                this.ValidityStatus = ValidityStatusType.HasWarning;
            }

            // Errors are checked after warnings, so a result with both ends as HasError.
            if (validationResult.ValidationErrorMessages.Count > 0)
            {
                this.ValidityStatus = ValidityStatusType.HasError;
            }

            // The project labels are set on every call, including when the result was not handed
            // to the batch.
            validationResult.ProjectType = "Supervision Project:";
            validationResult.ProjectIdentifier = this.Parent.Parent.Identifier;

            this.LastGenerated = DateTime.Now;
        }

        /// <summary>
        /// Returns true for non-tag containers and for tag containers without facets. A tag
        /// container with facets needs a normal IO device in Primary startup mode; the first such
        /// device's identifier is returned through ioDeviceName. Otherwise the error text tells
        /// apart "no devices" from "none primary", and it is added only if not already present.
        /// </summary>
        private bool CheckForIoDeviceMapping(VjcRecordContainer container, ref string ioDeviceName, ValidationResult validationResult)
        {
            var tagContainer = container as TagContainer;
            if (tagContainer != null)
            {
                if (tagContainer.ProjectFacets.Any())
                {
                    var ioDevices = tagContainer.GetNormalIoDevices();
                    var ioDevice = ioDevices.FirstOrDefault(io => io.StartupMode.Equals(Mode.Primary));
                    if (ioDevice != null)
                    {
                        ioDeviceName = ioDevice.Identifier;
                    }
                    else
                    {
                        var errorMessage = string.Empty;
                        if (!ioDevices.Any())
                        {
                            errorMessage = string.Format(CultureInfo.InvariantCulture, "No IODevice('s) configured for the following tag Container('s): '{0}'.", tagContainer.Identifier);
                        }
                        else
                        {
                            errorMessage = string.Format(CultureInfo.InvariantCulture, "No IODevice configured with Primary Startup Mode for tag container: '{0}'.", tagContainer.Identifier);
                        }

                        if (!validationResult.ValidationErrorMessages.Contains(errorMessage))
                        {
                            validationResult.AddErrorMessage(errorMessage);
                        }

                        // If IO device mapping is not proper then don't process this tag container for facets configured.
                        return false;
                    }
                }
            }

            return true;
        }

        private void AutoAssignInstanceFacets()
        {
            // Both project flags must be set. Selected items are the enabled facets with a Data
            // template, taken from each distinct valid instance behind this container's facets.
            if (this.Parent.Parent.AutoAssignFacets && this.Parent.Parent.IsAutoAssignment)
            {
                // Facets selected for auto assignment
                var selectedItems = this.ProjectFacets
                    .Where(f => f.Instance != null && f.Instance.IsValid)
                    .Select(f => f.Instance)
                    .Distinct()
                    .SelectMany(f => f.Facets.Where(
                        instanceFacet =>
                            instanceFacet.Template is Data
                            && instanceFacet.IsEnabled))
                            .ToList();

                // List of Containers configured for auto assign and assigned instances
                var assignedInstances = new List<Instance>();
                var assignedProjectFacets = new List<ProjectFacet>();
                // Instance facets already recorded on the cluster are skipped. Because AssignFacet
                // records each one, an instance facet is assigned at most once per cluster.
                foreach (var instanceFacet in selectedItems)
                {
                    if (!this.Parent.InstanceFacets.Contains(instanceFacet))
                    {
                        var assignedProjectFacet = this.AssignFacet(instanceFacet, assignedInstances);
                        if (assignedProjectFacet != null)
                        {
                            assignedProjectFacets.Add(assignedProjectFacet);
                        }
                    }
                }

                // Default services are created only when at least one assignment produced a
                // project facet. Assigned instances are notified in any case, even when the list
                // is empty.
                if (assignedProjectFacets.Any())
                {
                    // Assign Report Server and IO server after facets assigned
                    this.CreateDefaultServices(assignedProjectFacets);
                }

                // Notify for the newly assigned instances for any updates due to these instances
                this.ParentProject.NotifyAssignedInstances(assignedInstances);
            }
        }

        // Assign facet to container and update list of assigned instances
        private ProjectFacet AssignFacet(InstanceFacet instanceFacet, List<Instance> assignedInstances)
        {
            // The instance is locked for viewing within the transaction scope before the
            // assignment.
            instanceFacet.Instance.LockForViewingWithinTransactionScope(instanceFacet.Instance.Identifier, string.Format(CultureInfo.InvariantCulture, "assigning facets"));
            var assignedProjectFacet = this.Assign(instanceFacet);

            // A successful assignment joins UnlockedProjectFacets, so the generate loop picks it
            // up. The instance facet is recorded on the cluster even when Assign returns null, so
            // a failed assignment is not retried on later passes.
            if (assignedProjectFacet != null)
            {
                this.UnlockedProjectFacets.Add(assignedProjectFacet);
                this.SendNotification(instanceFacet, "Facet {0} ({1} [{2}]) is assigned");
                this.ParentProject.AssignedInstance = true;
            }

            // Store facet configured in Parent entity to restrict multiple facets from same library for a container
            this.Parent.InstanceFacets.Add(instanceFacet);

            // Containers assigned list - to send notifications once all the facet assigned
            if (!assignedInstances.Contains(instanceFacet.Instance))
            {
                // Each instance is listed once, however many of its facets are assigned.
                assignedInstances.Add(instanceFacet.Instance);
            }

            // Store facet Instance state for progress tracking
            var applicationInstance = instanceFacet.Instance as ApplicationInstance;
            if (applicationInstance != null)
            {
                applicationInstance.UpdateProgressState(instanceFacet);
            }

            return assignedProjectFacet;
        }

        /// <summary>
        /// Create Default VJC Servers
        /// </summary>
        /// <typeparam name="T"> Server which to be created</typeparam>
        protected void CreateDefaultServer<T>() where T : VjcService
        {
            // A server of type T is created only when the cluster has no service of that type in
            // either Services or IoServices.
            var alarmServers = this.Parent.Services.OfType<T>();
            var trendServers = this.Parent.Services.OfType<T>();
            var reportServers = this.Parent.Services.OfType<T>();
            var ioServers = this.Parent.IoServices.OfType<T>();

            if (!alarmServers.Any() && !trendServers.Any() && !reportServers.Any() && !ioServers.Any())
            {
                // Dispatch uses exact type equality, so a subclass of one of these servers falls
                // through to the general Create.
                if (typeof(T) == typeof(AlarmServer))
                {
                    this.Parent.CreateAlarmServer(typeof(T));
                }
                else if (typeof(T) == typeof(TrendServer))
                {
                    this.Parent.CreateTrendServer(typeof(T));
                }
                else if (typeof(T) == typeof(ReportServer))
                {
                    this.Parent.CreateReportServer(typeof(T));
                }
                else if (typeof(T) == typeof(IoServer))
                {
                    this.Parent.CreateIoServer(typeof(T));
                }
                else
                {
                    this.Parent.Create(typeof(T));
                }
            }
        }

        protected void CreateDefaultIoServer()
        {
            var ioServers = this.Parent.IoServices.OfType<IoServer>();

            // The method returns early when an IO server already exists, so a board and device are
            // only set up together with a newly created server.
            if (ioServers.Any())
            {
                return;
            }

            // Create default Servers
            this.CreateDefaultServer<IoServer>();

            // Create default IO device for specified Communication
            var ioServer = ioServers.FirstOrDefault();

            // ioServers is a deferred OfType query, so FirstOrDefault evaluates IoServices again
            // and can see the server created just above.
            if (ioServer != null)
            {
                var commuincationBoard = ioServer.CreateBoard(typeof(CommunicationBoard)) as CommunicationBoard;

                this.UpdateProtocolName(commuincationBoard);

                if (commuincationBoard != null)
                {
                    var commuincationPort = (CommunicationPort)commuincationBoard.CreatePort(typeof(CommunicationPort));
                    var ioDevice = (IoDevice)ioServer.CreateIodevice(typeof(IoDevice));

                    if (ioDevice != null)
                    {
                        // The device gets priority "1" and is linked both ways to the new port,
                        // and for a tag container both ways to that container.
                        ioDevice.Priority = "1";
                        ioDevice.CommunicationPort = commuincationPort;

                        commuincationPort.AddIoDevice(ioDevice);
                        
                        var tagContainer = this as TagContainer;
                        if (tagContainer != null)
                        {
                            ioDevice.TagContainer = tagContainer;
                            tagContainer.AddIoDevice(ioDevice);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// With one tag container its protocol is used. With several sharing one distinct protocol,
        /// that protocol is used. With mixed protocols or no tag containers, the board's protocol
        /// is left unchanged.
        /// </summary>
        private void UpdateProtocolName(CommunicationBoard board)
        {
            // for a single tag container - we need to update this in the IO server
            if (this.Parent.Tags.Count == 1)
            {
                board.ProtocolType = this.GetBoardSupportedProtocolName(this.Parent.Tags[0].Protocol);
            }
            else
            {
                // if all the tag containers share one protocol then the board uses that protocol
                var protocols = this.Parent.Tags.Select(x => x.Protocol).Distinct();
                if (protocols.Count() == 1)
                {
                    board.ProtocolType = this.GetBoardSupportedProtocolName(this.Parent.Tags[0].Protocol);
                }
            }
        }

        // method to translate "OPCUA Embedded" to "OPCUA" as this is supported off line by the IO Server
        private string GetBoardSupportedProtocolName(string protocolName)
        {
            // The match ignores case, so "opcua embedded" also becomes "OPCUA"; any other name is
            // returned as given.
            return protocolName.Equals("OPCUA Embedded", StringComparison.OrdinalIgnoreCase) ? 
                "OPCUA" : protocolName;
        }

        public override bool CanRelease(string frameId)
        {
            // Release is allowed only if a lock on this container is owned by frameId with the
            // remark "Refine" or "Viewing".
            var editLock = SvcExecutionContext.Current.LockProvider.GetLocks(this).Where(s => s.Owner == frameId && (s.Remarks == "Refine" || s.Remarks == "Viewing")).FirstOrDefault();
            return editLock != null;
        }

        #endregion
    }
}
