/*
 * Models one cluster of a VjcProject, which owns its tag containers, services, IO servers, client
 * and server events devices and a local data file. Create checks the CanCreate limits, names new
 * items with FormatService and registers services with both the project and the cluster. Evict
 * cascades deletion to every child and queues removal of this cluster's equipment DBF rows.
 * Generation locks the project and the children, gathers changes in a VjcBulkUpdate, applies them
 * and flags warnings or errors. OldClusterName is shared state: a rename sets it to the previous
 * name, generation resets it, and eviction matches DBF rows by it. Read rebuilds the child lists
 * and re-parents each child.
 */
using UaSubscriptionSettings = System.Collections.Generic.Dictionary<string, string>;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Xml.Linq;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.FoundationUtils.Configuration;
using JaldeMex.ProcessExpert.Application;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Core.Exceptions;
using JaldeMex.ProcessExpert.Core.Helper;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Project.Commands;
using JaldeMex.ProcessExpert.Project.Helper;
using JaldeMex.ProcessExpert.Project.Interfaces;
using JaldeMex.ProcessExpert.Repository;
using JaldeMex.ProcessExpert.Vjc.Project.Commands;
using JaldeMex.ProcessExpert.Vjc.Project.Helpers;
using JaldeMex.ProcessExpert.Vjc.Project.Interfaces;
using JaldeMex.ProcessExpert.Vjc.Tools;
using JaldeMex.ProcessExpert.Vjc.Tools.Dbf;
using Validity = JaldeMex.ProcessExpert.Project.Validity;
using AssignmentState = JaldeMex.ProcessExpert.Project.AssignmentState;
using LocalData = JaldeMex.ProcessExpert.Instantiation.LocalData;

namespace JaldeMex.ProcessExpert.Vjc.Project
{
    /// <summary>
    /// Defines the Cluster.
    /// </summary>
    [Persistible]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Project")]
    public class Cluster : VjcRecord, IGeneratable, IDeletable<Cluster>, IDeletor<TagContainer>, IDeletor<PeService>, ICreator
    {
        #region Constants.

        /// <summary>
        /// The maximum cluster name length.
        /// </summary>
        private const int MaxClusterNameLength = 16;

        #endregion

        #region Private Fields

        /// <summary>
        /// The Cluster's parent VjcProject.
        /// </summary>
        [Persistent]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [DataMember(Name = "Parent")]
        private Reference<VjcProject> parent;

        /// <summary>
        /// The tags belonging to this Cluster.
        /// </summary>
        [Persistent]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [DataMember(Name = "Tags")]
        private References<TagContainer> tags;

        /// <summary>
        /// The services belonging to this Cluster.
        /// </summary>
        [Persistent]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [DataMember(Name = "Services")]
        private References<PeService> services;

        /// <summary>
        /// The service server belonging to this Cluster.
        /// </summary>
        [Persistent]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [DataMember(Name = "IoServices")]
        private References<PeService> ioServices;

        /// <summary>
        /// The ClientEvents device for the Cluster.
        /// </summary>
        [Persistent]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [DataMember(Name = "ClientEvents")]
        private Reference<ClientEvents> clientEvents;

        /// <summary>
        /// The ServerEvents device for the Cluster.
        /// </summary>
        [Persistent]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [DataMember(Name = "ServerEvents")]
        private Reference<ServerEvents> serverEvents;

        /// <summary>
        /// The local content.
        /// </summary>
        [Persistent]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Reference<LocalContent> dataFile;

        /// <summary>
        /// The old cluster name - used only when regeneration the system to identify the .dat file used.
        /// </summary>
        [Persistent]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string oldClusterName;

        /// <summary>
        /// The instance facets of this cluster.
        /// </summary>
        private IList<InstanceFacet> clusterInstanceFacets;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the Cluster's parent.
        /// </summary>
        [Persistent]
        public VjcProject Parent
        {
            // The stored Reference<VjcProject> is returned as a VjcProject through a conversion
            // defined on the Reference type.
            get => parent;

            set
            {
                // Reassigning the same project does nothing, and no modification event is raised.
                if (parent != value)
                {
                    // The previous project is captured before the field is overwritten, so
                    // OnModified can report both the old and the new value.
                    VjcProject old = parent;
                    parent = value;
                    this.OnModified("Parent", value, old, true);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the cluster is an import or not.
        /// </summary>
        public bool IsImport { get; set; }

        /// <summary>
        /// Gets or sets EquipHierarchyData.
        /// </summary>
        public ClusterEquipHierarchyData EquipHierarchyData { get; set; }

        /// <summary>
        /// Gets or sets EquipItemData.
        /// </summary>
        public EquipItemData EquipItemData { get; set; }

        /// <summary>
        /// Gets or sets EquipParameterData.
        /// </summary>
        public EquipmentParameterData EquipParameterData { get; set; }

        /// <summary>
        /// Gets or sets the map for EquipmentData generated from equip DBF.
        /// </summary>
        public ICollection<IDictionary<string, string>> EquipmentDataFromDBF { get; set; }

        /// <summary>
        /// Gets or sets the map for EquipmentParameter generated from eqparam DBF.
        /// </summary>
        public ICollection<IDictionary<string, string>> EquipmentParameterFromDbf { get; set; }

        /// <summary>
        /// Gets the maximum cluster name length.
        /// </summary>
        public static int ClusterNameLength
        {
            // Exposes the private 16-character limit that OnIdentifierChanging enforces for
            // clusters that are not imports.
            get { return MaxClusterNameLength; }
        }

        /// <summary>
        /// Gets or sets the tags belonging to this Cluster.
        /// </summary>
        [Persistent]
        public References<TagContainer> Tags
        {
            get => tags;

            private set
            {
                // Only a different list triggers replacement. The new list is wrapped in a fresh
                // References owned by this cluster under the name "Tags", so the stored object is
                // a new wrapper and not the caller's instance.
                if (tags != value)
                {
                    IList<TagContainer> old = tags;
                    tags = new References<TagContainer>(value, this, "Tags");
                    this.OnModified("Tags", value, old, true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the services belonging to this Cluster.
        /// </summary>
        [Persistent]
        [ExposeAsReadOnly]
        public References<PeService> Services
        {
            get => services;

            private set
            {
                // Follows the same pattern as Tags: a changed list is rewrapped under the owner
                // name "Services" before OnModified reports it.
                if (services != value)
                {
                    IList<PeService> old = services;
                    services = new References<PeService>(value, this, "Services");
                    this.OnModified("Services", value, old, true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the serverIO belonging to this Cluster.
        /// </summary>
        [Persistent]
        [ExposeAsReadOnly]
        public References<PeService> IoServices
        {
            get => ioServices;

            private set
            {
                // The setter is private, so code outside the class cannot replace the IO server
                // list; it adds through AddIoService, and Read rebuilds the list.
                if (ioServices != value)
                {
                    IList<PeService> old = ioServices;
                    ioServices = new References<PeService>(value, this, "IoServices");
                    this.OnModified("IoServices", value, old, true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the ClientEvents device for the Cluster.
        /// </summary>
        [Persistent]
        public ClientEvents ClientEvents
        {
            get => clientEvents;

            set
            {
                // The device is stored as given and its Parent is not set here, so the constructor
                // and Read assign Parent themselves.
                if (clientEvents != value)
                {
                    ClientEvents old = clientEvents;
                    clientEvents = value;
                    this.OnModified("ClientEvents", value, old, true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the ServerEvents device for the Cluster.
        /// </summary>
        [Persistent]
        public ServerEvents ServerEvents
        {
            get => serverEvents;

            set
            {
                // Follows the same change-only pattern as ClientEvents; Parent is not assigned by
                // this setter.
                if (serverEvents != value)
                {
                    ServerEvents old = serverEvents;
                    serverEvents = value;
                    this.OnModified("ServerEvents", value, old, true);
                }
            }
        }

        /// <summary>
        /// Holds the named streams created by InitDataFile. Write does not include it, and Read
        /// replaces it with a fresh data file.
        /// </summary>
        [Persistent]
        public LocalContent DataFile
        {
            get
            {
                return dataFile;
            }

            set
            {
                if (dataFile != value)
                {
                    LocalContent old = dataFile;
                    dataFile = value;
                    // Passes false as the last OnModified argument, where the other setters in
                    // this class pass true.
                    this.OnModified("DataFile", value, old, false);
                }
            }
        }

        /// <summary>
        /// Gets or sets the old cluster name - used only when regeneration the system to identify the .dat file used.
        /// </summary>
        [Persistent]
        [DataMember]
        public string OldClusterName
        {
            get => oldClusterName;

            set
            {
                // Changes only when the name differs. The constructor, the rename handling and
                // both Generate methods assign it, and Evict reads it.
                if (oldClusterName != value)
                {
                    string old = oldClusterName;
                    oldClusterName = value;
                    this.OnModified("OldClusterName", value, old, true);
                }
            }
        }

        protected internal override string TableName
        {
            // Names the update table into which Generate(updates) puts this cluster's NAME and
            // SOCOID row.
            get { return "cluster"; }
        }

        /// <summary>
        /// Gets the full path of the parent.
        /// </summary>
        public override string ParentFullPath
        {
            // Reads the path through Parent, so every path-based property below depends on the
            // cluster having a parent project.
            get { return Parent.EntityFullPath; }
        }

        /// <summary>
        /// Gets the full path of the cluster.
        /// </summary>
        public override string EntityFullPath
        {
            // For example, a project path of "Plant" and an Identifier of "North" give
            // "Plant\North".
            get { return ParentFullPath + "\\" + Identifier; }
        }

        /// <summary>
        /// Gets the entity type.
        /// </summary>
        public override string EntityType
        {
            get { return "Cluster"; }
        }

        /// <summary>
        /// Gets the notification display name.
        /// </summary>
        public override string NotificationEntityDisplayName
        {
            get { return Identifier; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this is cluster deletion.
        /// </summary>
        internal bool IsClusterDeletion { get; set; }

        /// <summary>
        /// Gets the full path.
        /// </summary>
        public override string FullPath
        {
            // Returns the same value as EntityFullPath.
            get { return EntityFullPath; }
        }

        /// <summary>
        /// Gets the notification entity.
        /// </summary>
        public override string NotificationEntity
        {
            get { return "Cluster"; }
        }

        /// <summary>
        /// Gets the instance facets assigned to the tag containers of this cluster.
        /// </summary>
        public IList<InstanceFacet> InstanceFacets
        {
            get
            {
                // The list is computed once and cached. The first read while the project has
                // AutoAssignFacets set flattens the project facets of every tag container and
                // keeps their non-null InstanceFacet values. Later changes to the tags are not
                // reflected. While the flag is off and nothing has been cached, the property
                // returns null.
                if (Parent.AutoAssignFacets && clusterInstanceFacets == null)
                {
                    clusterInstanceFacets = Tags.SelectMany(c => c.ProjectFacets).Where(f => f.InstanceFacet != null).Select(f => f.InstanceFacet).ToList();
                }

                return clusterInstanceFacets;
            }
        }

        #endregion

        #region NEW INSTANTIATION STYLE

        /// <summary>
        /// Initializes a new instance of the Cluster class.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Reviewed. Suppression is OK here. Avoid code duplication.")]
        public Cluster(string identifier, bool isImport = false)
        {
            IsImport = isImport;
            Identifier = identifier;
            // OldClusterName starts equal to the identifier, so eviction and generation treat the
            // cluster as never renamed.
            OldClusterName = identifier;

            IsImport = false;

            // Each empty list is assigned through its private setter, which wraps it in a
            // References owned by this cluster.
            Services = new References<PeService>();
            IoServices = new References<PeService>();

            Tags = new References<TagContainer>();

            // Both events devices are created with Parent already pointing at this cluster; Read
            // re-parents the deserialized devices the same way.
            ServerEvents = new ServerEvents() { Parent = this };
            ClientEvents = new ClientEvents() { Parent = this };

            InitDataFile();
        }

        #endregion

        #region Private methods

        private void InitDataFile()
        {
            // Creates a floating local content and registers three empty named streams: "Data",
            // "ItemData" and "EquipParamData". The same empty MemoryStream is passed to all three
            // AddFile calls before it is disposed. ClearEquipmentOrphanEntries later reads "Data"
            // and treats a zero length as nothing stored.
            DataFile = DomainRoot.CreateFloatingLocalContent<LocalData>();
            using (var mem = new MemoryStream())
            {
                DataFile.AddFile("Data", mem);
                DataFile.AddFile("ItemData", mem);
                DataFile.AddFile("EquipParamData", mem);
            }
        }

        /// <summary>
        /// Add a Service to the Cluster
        /// </summary>
        /// <param name="service">
        /// The Service entitiy to add.
        /// </param>
        protected void AddService(VjcService service, bool lockCluster = true)
        {
            // Registration runs in this order: the project, then this cluster's list, then the
            // service's Parent. The Create* methods pass their own lockCluster value through, so
            // one flag controls both their cluster lock and this project lock.
            VjcProject parent = Parent;

            if (lockCluster)
            {
                // The lock is taken on the parent project, using the project's own identifier.
                parent.LockForModification(parent.Identifier);
            }

            parent.AddService(service);
            services.Add(service);
            service.Parent = this;
        }

        /// <summary>
        /// The add io service.
        /// </summary>
        /// <param name="service">
        /// The service.
        /// </param>
        protected void AddIoService(IoServer service, bool lockCluster = true)
        {
            // Does the same steps as AddService, except that the IO server goes into ioServices,
            // the list that FormatService and CreateServicesHierarchy read for IO servers.
            VjcProject parent = Parent;

            if (lockCluster)
            {
                parent.LockForModification(parent.Identifier);
            }

            parent.AddService(service);
            ioServices.Add(service);
            service.Parent = this;
        }

        #endregion

        #region IEvictable households

        /// <summary>
        /// The evict.
        /// </summary>
        /// <param name="updates">
        /// The updates.
        /// </param>
        public override void Evict(VjcBulkUpdate updates)
        {
            // The cluster is locked for deletion and its key is recorded in the update's locked
            // list. Each child evicted below has its key recorded the same way after its own
            // Evict.
            this.LockForDeletion(Identifier, true);
            updates.LockedEntitiesList.Add(Key);

            // Set before any child is evicted; this method does not reset it.
            IsClusterDeletion = true;

            ServerEvents.Evict(updates);
            updates.LockedEntitiesList.Add(ServerEvents.Key);
            ClientEvents.Evict(updates);
            updates.LockedEntitiesList.Add(ClientEvents.Key);

            foreach (TagContainer tag in Tags)
            {
                tag.Evict(updates);
                updates.LockedEntitiesList.Add(tag.Key);
            }
            // Equipment DBF rows are queued for deletion only when another cluster holds an
            // out-of-date facet that previously sat in one of this cluster's tag containers.
            if (CheckIfClusterFacetsMoved())
            {
                // Picks the name the DBF rows were written under. For example, a cluster generated
                // as "North" and renamed to "South" without regenerating has OldClusterName
                // "North", so rows with CLUSTER "North" are matched. If the two names differ only
                // by case, Identifier is used.
                string clusterName = OldClusterName.Equals(Identifier, StringComparison.OrdinalIgnoreCase) ? Identifier : OldClusterName;
                // Without a project on the bulk update, no DBF data is read and both tables are
                // left untouched.
                EquipmentDataFromDBF = updates.Project != null ? updates.GetExistingDataFromDbf("equip", null) : null;
                EquipmentParameterFromDbf = updates.Project != null ? updates.GetExistingDataFromDbf("eqparam", null) : null;
                if (EquipmentDataFromDBF != null)
                {
                    // An equip row belongs to this cluster only when its SOCOID equals this
                    // cluster's key as a string and its CLUSTER matches the chosen name, ignoring
                    // case. Each match is deleted by its NAME plus SOCOID key.
                    IEnumerable<IDictionary<string, string>> equipmentDataFromThisCluster =
                        EquipmentDataFromDBF.Where(
                            p =>
                            p.ContainsKey("SOCOID") && p["SOCOID"] == Key.ToString() && p.ContainsKey("CLUSTER") && p["CLUSTER"].Equals(clusterName, StringComparison.CurrentCultureIgnoreCase));
                    UpdateTable equipTable = VjcProjectHelper.GetEquipmentTable(updates);
                    foreach (IDictionary<string, string> record in equipmentDataFromThisCluster)
                    {
                        DbfKeyCollection key = new DbfKeyCollection { record["NAME"], record["SOCOID"] };
                        equipTable.DeleteRecords.Add(key);
                    }
                }

                if (EquipmentParameterFromDbf != null)
                {
                    // Parameter rows are matched on CLUSTER alone; SOCOID only has to be present
                    // and its value is not compared. Each match is deleted by NAME, CLUSTER and
                    // EQUIP.
                    IEnumerable<IDictionary<string, string>> equipmentParameter =
                            EquipmentParameterFromDbf.Where(
                                p => p.ContainsKey("CLUSTER") && p["CLUSTER"].Equals(clusterName, StringComparison.CurrentCultureIgnoreCase) && p.ContainsKey("SOCOID"));

                    UpdateTable equipTable = VjcProjectHelper.GetEquipmentParameterTable(updates);
                    foreach (IDictionary<string, string> record in equipmentParameter)
                    {
                        DbfKeyCollection key = new DbfKeyCollection { record["NAME"], record["CLUSTER"], record["EQUIP"] };
                        equipTable.DeleteRecords.Add(key);
                    }
                }
            }

            // The loop walks a snapshot because each pass removes the service from the list. Each
            // service is removed from the project, then from this cluster, and only then evicted.
            List<PeService> servicesCopy = services.ToList();
            foreach (var service in servicesCopy)
            {
                Parent.RemoveService(service);
                services.Remove(service);
                ((IVjcEvict)service).Evict(updates);
            }

            // IO servers go through the same steps in the same order as the regular services.
            List<PeService> ioServicesCopy = ioServices.ToList();
            foreach (var service in ioServicesCopy)
            {
                Parent.RemoveService(service);
                ioServices.Remove(service);
                ((IVjcEvict)service).Evict(updates);
            }

            // The data file is deleted through the domain root, and the property is then cleared.
            if (DataFile != null)
            {
                DomainRoot.DeleteLocalContent(DataFile);
                DataFile = null;
            }

            // The cluster's own eviction runs only after every child has been evicted and its key
            // recorded.
            base.Evict(updates);

            NotificationHelper.SendNotification(ActionType.Delete.ToString(), EntityFullPath, string.Format(CultureInfo.InvariantCulture, "{0} is deleted", Identifier), EntityType, false);
        }

        private bool CheckIfClusterFacetsMoved()
        {
            // Scans every other cluster, compared by Identifier case-sensitively, for a tag
            // container facet whose GenerationState is OutOfDate and whose PreviousContainerId
            // equals the key of one of this cluster's tag containers. Returns true at the first
            // such facet. Returns false otherwise, including when the project holds only this
            // cluster.
            foreach (Cluster cluster in Parent.Clusters.Where(p => p.Identifier != Identifier))
            {
                foreach (TagContainer tagContainer in cluster.Tags)
                {
                    if (tagContainer.ProjectFacets.Any(
                        p =>
                        p.GenerationState == GenerationState.OutOfDate
                        && Tags.Any(t => t.Key == p.PreviousContainerId)))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        #endregion

        #region IUpdatable

        /// <summary>
        /// The update.
        /// </summary>
        /// <param name="args">
        /// The args.
        /// </param>
        public override void Update(UpdateArgs args)
        {
            // The transaction record is marked complete only after the lock and the base update
            // succeed, so an exception leaves it incomplete when the using block disposes it.
            using (TransactionRecord transactionRecord = new TransactionRecord(ActionType.Update.ToString(), EntityFullPath, string.Format(CultureInfo.InvariantCulture, "{0} {1}", ActionType.Update, ObjectType.Cluster), EntityType, false))
            {
                this.LockForModification(Identifier, "editing the properties", true);

                // Flags the cluster so that the next Generate(updates) queues its NAME and SOCOID
                // row.
                IsModified = true;

                base.Update(args);

                transactionRecord.Complete = true;
            }
        }

        #endregion

        #region IGeneratable

        /// <summary>
        /// The can generate.
        /// </summary>
        /// <param name="cannotReason">
        /// The can not reason.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public bool CanGenerate(out string cannotReason)
        {
            // Clusters place no precondition on generation: the result is always true with an
            // empty reason.
            cannotReason = string.Empty;
            return true;
        }

        /// <summary>
        /// The generate part of the cluster.
        /// </summary>
        /// <param name="isOnlyGenerate">
        /// The is only generate.
        /// </param>
        /// <returns>
        /// The generation result.
        /// </returns>
        public GenerationResult Generate(bool isOnlyGenerate = true)
        {
            // All locks are taken before any work, under this cluster's Identifier: first the
            // project, then the project's Generated entity, then this cluster, both events devices
            // and every tag container.
            VjcProject project = Parent;
            project.LockForModification(Identifier);
            Entity[] entities = new Entity[] { project.Generated };
            entities.LockForModification(Identifier);
            ItemsForGenerate().ForEach(p => p.LockForModification(Identifier));
            NotificationHelper.SendNotification(ActionType.Generate.ToString(), EntityFullPath, string.Format(CultureInfo.InvariantCulture, "Starting cluster generation..."), EntityType, false);

            // check for clusters exceeding maximum cluster limit
            VjcObjectModelHelper.CheckClustersExceedingMaxLimit(project.Clusters, this, ActionType.Generate.ToString());

            // Checking for IoDevice configuration.
            string tagContainerWithoutIoDevice = VjcObjectModelHelper.CheckClusterIoDeviceConfiguration(this);
            // A tag container without an IO device stops generation with a GenerationException
            // naming the containers, before any change is queued.
            if (!string.IsNullOrEmpty(tagContainerWithoutIoDevice))
            {
                throw new GenerationException(string.Format(CultureInfo.InvariantCulture, "No IODevice('s) configured for the following tag Container('s): '{0}'.", tagContainerWithoutIoDevice));
            }

            // Skipped counts the locked project facets across all tag containers. For example,
            // containers with 2, 0 and 1 locked facets give Skipped = 3. Successful and Failed
            // start at 0.
            int generationSkipped =
                Tags.Sum(tag => tag.LockedProjectFacets.Count);
            project.GenerationSummaryInformation = new ProcessExpert.Project.Helper.GenerateSummary()
            {
                Skipped = generationSkipped,
                Successful = 0,
                Failed = 0
            };

            // Generate(updates) only queues its changes in this bulk update; ApplyChanges writes
            // them afterwards.
            VjcBulkUpdate updates = new VjcBulkUpdate(false, project, false);

            this.Generate(updates);

            updates.ApplyChanges();
            // A warning arises when any tag container still has locked facets, or when any
            // validation result carries warning messages or a tag start digit warning. Either case
            // sets the project status to Warning and marks the result as completed with warnings.
            if (this.Tags.Any(x => x.LockedProjectFacets.Any()) ||
                updates.GenerationResult.ValidationResults.Any(v => v.ValidationWarningMessages.Any() || !string.IsNullOrEmpty(v.TagStartDigitWarningMessage)))
            {
                project.ValidityStatus = ValidityStatusType.Warning;
                updates.GenerationResult.CompletedWithWarnings = true;
            }

            // Any validation error audits "Not successful". If the summary also records at least
            // one successful item, "Completed with errors" is audited first and the result is
            // flagged CompletedWithErrors, so both audit calls happen.
            if (updates.GenerationResult.ValidationResults.Any(v => v.ValidationErrorMessages.Any()))
            {
                if (project.GenerationSummaryInformation != null &&
                    project.GenerationSummaryInformation.Successful > 0)
                {
                    SvcExecutionContext.Current.AuditProvider.Failed("Completed with errors");
                    updates.GenerationResult.CompletedWithErrors = true;
                }

                SvcExecutionContext.Current.AuditProvider.Failed("Not successful");
            }

            // After generation the stored name matches the current one, so a later eviction looks
            // up DBF rows under the current identifier.
            OldClusterName = Identifier;
            project.SetProjectStatus();
            return updates.GenerationResult;
        }

        internal IEnumerable<Entity> ItemsForGenerate()
        {
            // Lists the entities that Generate(bool) locks: this cluster, ClientEvents,
            // ServerEvents, then each tag container in order.
            return new Entity[] { this, ClientEvents, ServerEvents }.Concat(Tags);
        }

        public void PropagateAutoAssignmentToParent(bool IsAutoAssignment)
        {
            // Writes the flag straight to the parent project; the cluster keeps no copy of it.
            Parent.IsAutoAssignment = IsAutoAssignment;
        }

        #endregion

        #region OVERRIDES OF IDeletor

        /// <summary>
        /// Gets the Delete target.
        /// </summary>
        /// <value>The Delete target.</value>
        public IDeletor<Cluster> GetDeletor()
        {
            // Deleting a cluster is delegated to its parent project.
            return Parent;
        }

        #endregion

        #region IDeletor implementation

        /// <summary>
        /// The delete.
        /// </summary>
        /// <param name="item">
        /// The item.
        /// </param>
        public void Delete(TagContainer item)
        {
            using (TransactionRecord transactionRecord = new TransactionRecord(ActionType.Delete.ToString(), EntityFullPath, string.Format(CultureInfo.InvariantCulture, "{0} {1}", ActionType.Delete, "Tag Container"), EntityType, false))
            {
                // The steps run in this order: the container's instance lock, then the cluster
                // lock, then bulk eviction through the project, and only then removal from Tags.
                item.ApplyInstanceLockOnDelete();
                this.LockForModification(Identifier, string.Format(CultureInfo.InvariantCulture, "deleting {0}", item.Identifier), true);
                item.BulkEvict(Parent);
                Tags.Remove(item);

                // Indicate that Node has changed so that instance detail page is refreshed.
                List<Instance> assignedInstances = new List<Instance>();
                // Collects each distinct Instance behind the container's instance facets. The
                // Where filter runs lazily for each element, so its Contains check sees instances
                // added on earlier passes. For example, facets on instances A, A and B yield [A,
                // B].
                foreach (InstanceFacet facet in item.InstanceFacets.Where(facet => !assignedInstances.Contains(facet.Instance)))
                {
                    assignedInstances.Add(facet.Instance);
                }

                // Any IO device of this cluster's IO servers that also belongs to the deleted
                // container has its TagContainer link cleared. Each server's device list is copied
                // with ToList before the inner loop.
                foreach (IoServer ioServices in IoServices.OfType<IoServer>())
                {
                    foreach (IoDevice ioDevice in ioServices.IoDevices.Where(device => item.IoDevices.Contains(device)).ToList())
                    {
                        ioDevice.TagContainer = null;
                    }
                }

                // The collected instances are handed to the project, and the project's progress
                // state is then updated.
                Parent.NotifyAssignedInstances(assignedInstances);
                Parent.UpdateProgressState(null);
                transactionRecord.Complete = true;
            }
        }

        /// <summary>
        /// The can delete.
        /// </summary>
        /// <param name="item">
        /// The item.
        /// </param>
        /// <param name="cantDeleteReason">
        /// The cant delete reason.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public bool CanDelete(TagContainer item, out string cantDeleteReason)
        {
            // Tag containers can always be deleted from the cluster.
            cantDeleteReason = string.Empty;
            return true;
        }

        public void Delete(PeService item)
        {
            // No transaction record is opened here, unlike tag container deletion. The service
            // leaves the project before it is bulk-evicted. It is then removed from ioServices if
            // it is an IoServer, and from services otherwise.
            this.LockForModification(Identifier, string.Format(CultureInfo.InvariantCulture, "deleting {0}", item.Identifier), true);
            Parent.RemoveService(item);
            ((IVjcEvict)item).BulkEvict(Parent);
            IoServer ioServer = item as IoServer;
            if (ioServer != null)
            {
                ioServices.Remove(ioServer);
            }
            else
            {
                services.Remove(item);
            }
        }

        /// <summary>
        /// The can delete.
        /// </summary>
        /// <param name="item">
        /// The item.
        /// </param>
        /// <param name="cannotDeleteReason">
        /// The cannot delete reason.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public bool CanDelete(PeService item, out string cannotDeleteReason)
        {
            // Services can always be deleted.
            cannotDeleteReason = string.Empty;
            return true;
        }

        #endregion

        #region ICreator implementation

        /// <summary>
        /// The create.
        /// </summary>
        /// <param name="type">
        /// The type.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        public object Create(Type type)
        {
            string cannotCreateReason;
            // CanCreate runs first and its reason is handed to Verify.IsTrue. A type that
            // ServiceLimitLookup does not list gets a limit of 0, so CanCreate already refuses it.
            Verify.IsTrue(CanCreate(type, out cannotCreateReason), cannotCreateReason);

            // Each branch wraps the matching Create* call in its own transaction record and marks
            // it complete only after creation returns. A tag container is created with a null
            // name, so it receives a generated identifier.
            if (type == typeof(TagContainer))
            {
                using (TransactionRecord transactionRecord = new TransactionRecord(ActionType.Create.ToString(), EntityFullPath, string.Format(CultureInfo.InvariantCulture, "{0} {1}", ActionType.Create, "Tag Container"), EntityType, false))
                {
                    object retObj = CreateTagContainer(null);
                    transactionRecord.Complete = true;
                    return retObj;
                }
            }

            if (type == typeof(AlarmServer))
            {
                using (TransactionRecord transactionRecord = new TransactionRecord(ActionType.Create.ToString(), EntityFullPath, string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Create", "Alarm Server"), EntityType, false))
                {
                    object retObj = CreateAlarmServer(type);
                    transactionRecord.Complete = true;
                    return retObj;
                }
            }

            if (type == typeof(TrendServer))
            {
                using (TransactionRecord transactionRecord = new TransactionRecord(ActionType.Create.ToString(), EntityFullPath, string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Create", "Trend Server"), EntityType, false))
                {
                    object retObj = CreateTrendServer(type);
                    transactionRecord.Complete = true;
                    return retObj;
                }
            }

            if (type == typeof(ReportServer))
            {
                using (TransactionRecord transactionRecord = new TransactionRecord(ActionType.Create.ToString(), EntityFullPath, string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Create", "Report Server"), EntityType, false))
                {
                    // CreateReportServer sends no notification, so this branch sends it; the other
                    // Create* methods send their own.
                    ReportServer retObj = CreateReportServer(type);
                    SendCreateNotification(retObj);
                    transactionRecord.Complete = true;
                    return retObj;
                }
            }

            if (type == typeof(IoServer))
            {
                using (TransactionRecord transactionRecord = new TransactionRecord(ActionType.Create.ToString(), EntityFullPath, string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Create", "IO Server"), EntityType, false))
                {
                    object retObj = CreateIoServer(type);
                    transactionRecord.Complete = true;
                    return retObj;
                }
            }

            if (type == typeof(Client))
            {
                // This record uses "Client" as its entity type, where the other branches pass the
                // cluster's EntityType.
                using (TransactionRecord transactionRecord = new TransactionRecord(ActionType.Create.ToString(), EntityFullPath, string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Create", "Client"), "Client", false))
                {
                    Client retObj = CreateClient(type);
                    transactionRecord.Complete = true;
                    return retObj;
                }
            }

            throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Unknown type '{0}'", type.Name));
        }

        /// <summary>
        /// This method create client device for the cluster
        /// </summary>
        /// <param name="type">
        /// The type of service device used
        /// </param>
        /// <returns>
        /// The <see cref="Client"/>.
        /// </returns>
        internal Client CreateClient(Type type)
        {
            // Always locks, with no lockCluster option, and AddService also locks the project by
            // default. Clients get no mode suffix.
            this.LockForModification(Identifier, string.Format(CultureInfo.InvariantCulture, "creating {0}", "Client"), true);

            Client client = new Client(this.FormatService(type, Mode.None));
            this.AddService(client);
            SendCreateNotification(client);

            return client;
        }

        /// <summary>
        /// This method create a IO server device for the cluster
        /// </summary>
        /// <param name="type">
        /// The type of service device used
        /// </param>
        /// <returns>
        /// The <see cref="IoServer"/>.
        /// </returns>
        internal object CreateIoServer(Type type, bool lockCluster = true)
        {
            // lockCluster controls both this cluster lock and, through AddIoService, the project
            // lock.
            if (lockCluster)
            {
                this.LockForModification(Identifier, string.Format(CultureInfo.InvariantCulture, "creating {0}", "IO Server"), true);
            }

            // Mode.None adds no suffix, so the name is just the unique IOServer_ name.
            IoServer ioServer = new IoServer(this.FormatService(type, Mode.None));
            this.AddIoService(ioServer, lockCluster);
            SendCreateNotification(ioServer);

            return ioServer;
        }

        /// <summary>
        /// This method create trend server device for the cluster
        /// </summary>
        /// <param name="type">
        /// The type of service device used
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        internal object CreateTrendServer(Type type, bool lockCluster = true)
        {
            if (lockCluster)
            {
                this.LockForModification(Identifier, string.Format(CultureInfo.InvariantCulture, "creating {0}", "Trend Server"), true);
            }

            // The new trend server becomes Primary when no existing one is Primary, and Standby
            // otherwise. For example, the first one created gets Primary and the suffix _P, and a
            // second gets Standby and _S. If the primary is deleted, the next one created is
            // Primary again.
            Mode primaryOrSecondary = this.Services.OfType<TrendServer>().All(svc => svc.Mode != Mode.Primary) ? Mode.Primary : Mode.Standby;

            TrendServer trendServer = new TrendServer(this.FormatService(type, primaryOrSecondary))
            {
                Mode = primaryOrSecondary
            };
            this.AddService(trendServer, lockCluster);
            SendCreateNotification(trendServer);

            return trendServer;
        }

        /// <summary>
        /// This method create report server device for the cluster
        /// </summary>
        internal ReportServer CreateReportServer(Type type, bool lockCluster = true)
        {
            if (lockCluster)
            {
                this.LockForModification(Identifier, string.Format(CultureInfo.InvariantCulture, "creating {0}", "Report Server"), true);
            }

            // Makes the same Primary or Standby choice as for trend servers, counting report
            // servers only. This method sends no notification; Create sends it.
            Mode primaryOrSecondary = this.Services.OfType<ReportServer>().All(svc => svc.Mode != Mode.Primary) ? Mode.Primary : Mode.Standby;

            ReportServer reportServer = new ReportServer(this.FormatService(type, primaryOrSecondary))
            {
                Mode = primaryOrSecondary
            };
            this.AddService(reportServer, lockCluster);
            return reportServer;
        }

        private static void SendCreateNotification(ProjectItem newItem)
        {
            NotificationHelper.SendNotification(ActionType.Create.ToString(), newItem.EntityFullPath, string.Format(CultureInfo.InvariantCulture, "{0} is created", newItem.Identifier), newItem.EntityType, false);
        }

        /// <summary>
        /// Create alarm server device for cluster.
        /// </summary>
        /// <param name="type">
        /// The type of service device used
        /// </param>
        internal object CreateAlarmServer(Type type, bool lockCluster = true)
        {
            if (lockCluster)
            {
                this.LockForModification(Identifier, string.Format(CultureInfo.InvariantCulture, "creating {0}", "Alarm Server"), true);
            }

            // Makes the same Primary or Standby choice as for trend servers, counting alarm
            // servers only.
            Mode primaryOrSecondary = this.Services.OfType<AlarmServer>().All(svc => svc.Mode != Mode.Primary) ? Mode.Primary : Mode.Standby;

            AlarmServer alarmServer = new AlarmServer(this.FormatService(type, primaryOrSecondary))
            {
                Mode = primaryOrSecondary
            };
            this.AddService(alarmServer, lockCluster);
            SendCreateNotification(alarmServer);

            return alarmServer;
        }

        /// <summary>
        /// This method create tagcontainer device for the cluster
        /// </summary>
        internal object CreateTagContainer(string tagContainerName = null, bool lockinScope = true)
        {
            // The cluster is locked first. A null or empty name yields a TagContainer_ identifier,
            // made unique against every cluster's tag containers.
            this.LockForModification(Identifier, string.Format(CultureInfo.InvariantCulture, "creating {0}", "Tag Container"), lockinScope);

            string tagContainerIdentifier;

            if (string.IsNullOrEmpty(tagContainerName))
            {
                tagContainerIdentifier = this.Parent.Clusters.SelectMany(c => c.Tags).UniqueString("TagContainer_", t => t.Identifier);
            }
            else
            {
                // A given name is compared case-sensitively against this cluster's containers
                // only. A match returns null without creating anything. Names in other clusters
                // are not checked here; IsValidContainerInfo checks them.
                TagContainer existingTagContainer = this.Tags.FirstOrDefault(i => i.Identifier == tagContainerName);
                if (existingTagContainer != null)
                {
                    return null;
                }

                tagContainerIdentifier = tagContainerName;
            }

            // The Number is made unique across all clusters of the project, not only this one.
            var allTags = new List<TagContainer>();
            foreach (Cluster cluster in Parent.Clusters)
            {
                allTags.AddRange(cluster.Tags);
            }

            // ParentProject is read from ServerEvents.
            TagContainer newTag = new TagContainer(tagContainerIdentifier)
            {
                Parent = this,
                ParentProject = ServerEvents.ParentProject,
                Number = UniqueAutoGeneratedNumberForTag(allTags)
            };

            this.Tags.Add(newTag);

            // The notification and the progress update follow only after the container has been
            // added to Tags.
            SendCreateNotification(newTag);
            Parent.UpdateProgressState(null);
            return newTag;
        }

        /// <summary>
        /// This method creates a single validated Identifier with collection of error message if not valid
        /// </summary>
        /// <param name="vjcProject">
        /// Provide vjcProject
        /// </param>
        /// <param name="containerName">
        /// Provide containerName
        /// </param>
        /// <param name="selectedPath">
        /// Provide selectedPath
        /// </param>
        /// <returns>
        /// return an instances of ValidatedIdentifierInformation.
        /// </returns>
        public static ValidatedIdentifierInformation IsValidContainerInfo(VjcProject vjcProject, string containerName, string selectedPath)
        {
            // Starts as valid and returns at the first failing check: an empty name, then special
            // characters (the message says only '_' is allowed), then a duplicate in another
            // cluster.
            ValidatedIdentifierInformation validatedIdentifierInformation = new ValidatedIdentifierInformation { IsValid = true, ErrorMessage = string.Empty };
            if (string.IsNullOrEmpty(containerName))
            {
                validatedIdentifierInformation.IsValid = false;
                validatedIdentifierInformation.ErrorMessage = "Tagcontainer identifier cannot be empty";
                return validatedIdentifierInformation;
            }

            if (containerName.ContainsSpecialCharacter(true))
            {
                validatedIdentifierInformation.IsValid = false;
                validatedIdentifierInformation.ErrorMessage = "Special characters except '_' are not allowed.";
                return validatedIdentifierInformation;
            }

            // The duplicate check runs only when selectedPath is given. A container with the same
            // name in the cluster whose Identifier equals selectedPath is ignored. The first other
            // cluster holding the name produces the error. Names compare case-sensitively.
            if (selectedPath != null)
            {
                foreach (Cluster cluster in vjcProject.Clusters)
                {
                    TagContainer tagContainer = cluster.Tags.FirstOrDefault(i => i.Identifier == containerName);
                    if (tagContainer == null || cluster.Identifier == selectedPath)
                    {
                        continue;
                    }

                    validatedIdentifierInformation.IsValid = false;
                    validatedIdentifierInformation.ErrorMessage = string.Format(CultureInfo.InvariantCulture, "{0} already exists in {1}. The container identifier must be unique within the project.", containerName, cluster.Identifier);
                    return validatedIdentifierInformation;
                }
            }

            return validatedIdentifierInformation;
        }

        /// <summary>
        /// The can create.
        /// </summary>
        /// <param name="type">
        /// The type.
        /// </param>
        /// <param name="cannotCreateReason">
        /// The cannot create reason.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        public bool CanCreate(Type type, out string cannotCreateReason)
        {
            // Tag containers have no limit. Services are counted by exact runtime type, so
            // subclasses are not counted, and Services and IoServices are each checked against the
            // limit. For example, with two AlarmServer instances, a third is refused with "At most
            // 2 alarm servers allowed per cluster.".
            cannotCreateReason = string.Empty;

            if (type == typeof(TagContainer))
            {
                return true;
            }

            // For a type without a limit the lookup returns 0, so any count meets it and creation
            // is refused. Clients are capped only at int.MaxValue.
            int count = ServiceLimitLookup(type);
            if (Services.Count(s => s.GetType() == type) >= count)
            {
                cannotCreateReason = string.Format(CultureInfo.InvariantCulture, "At most {0} {1}s allowed per cluster.", count, ServiceNameLookup(type));
                return false;
            }

            if (IoServices.Count(s => s.GetType() == type) >= count)
            {
                cannotCreateReason = string.Format(CultureInfo.InvariantCulture, "At most {0} {1}s allowed per cluster.", count, ServiceNameLookup(type));
                return false;
            }

            return true;
        }

        #endregion

        #region IGenerator Implementation

        /// <summary>
        /// The format name.
        /// </summary>
        /// <param name="type">
        /// The type.
        /// </param>
        /// <param name="mode">
        /// The mode.
        /// </param>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        private string FormatService(Type type, Mode mode)
        {
            // Collects the existing names of the same exact type across every cluster of the
            // project: from IoServices for IO servers and from Services otherwise. Mode suffixes
            // are stripped first, so a primary and a standby with the same base name count as one
            // name.
            IEnumerable<string> names;
            if (type == typeof(IoServer))
            {
                names = this.Parent.Clusters.SelectMany(cluster => cluster.IoServices).Where(svc => svc.GetType() == type).Select(svc => TrimSvcMode(svc.Identifier));
            }
            else
            {
                names = this.Parent.Clusters.SelectMany(cluster => cluster.Services).Where(svc => svc.GetType() == type).Select(svc => TrimSvcMode(svc.Identifier));
            }

            // Primary appends _P, Standby appends _S, and any other mode appends nothing. For
            // example, a new alarm server takes the name UniqueString builds from the "Alarm_"
            // prefix, then gets _P when it is primary.
            string suffix = mode == Mode.Primary ? "_P" : mode == Mode.Standby ? "_S" : string.Empty;

            // Types without a prefix fall back to "<unknown>".
            return type == typeof(AlarmServer)
                       ? names.UniqueString("Alarm_") + suffix
                       : type == typeof(TrendServer)
                             ? names.UniqueString("Trend_") + suffix
                             : type == typeof(ReportServer)
                                   ? names.UniqueString("Report_") + suffix
                                   : type == typeof(IoServer)
                                         ? names.UniqueString("IOServer_") + suffix
                                         : type == typeof(Client)
                                               ? names.UniqueString("Client_") + suffix
                                               : "<unknown>";
        }

        /// <summary>
        /// The Service Name Lookup.
        /// </summary>
        /// <param name="type">
        /// The type.
        /// </param>
        /// <returns>
        /// Returns the Service Name Lookup.
        /// </returns>
        private static string ServiceNameLookup(Type type)
        {
            // Clients and every other type map to an empty name, so only the four server types get
            // a readable name in CanCreate messages.
            return type == typeof(AlarmServer)
                       ? "alarm server"
                       : type == typeof(TrendServer)
                             ? "trend server"
                             : type == typeof(ReportServer) ? "report server" : type == typeof(IoServer) ? "IO server" : string.Empty;
        }

        /// <summary>
        /// The Service Limit Lookup.
        /// </summary>
        /// <param name="type">
        /// The type.
        /// </param>
        /// <returns>
        /// The <see cref="int"/>.
        /// </returns>
        private static int ServiceLimitLookup(Type type)
        {
            // Alarm, trend and report servers are limited to 2 each, IO servers to 256, clients to
            // int.MaxValue, and every other type to 0.
            return type == typeof(AlarmServer)
                       ? 2
                       : type == typeof(TrendServer)
                             ? 2
                             : type == typeof(ReportServer)
                                   ? 2
                                   : type == typeof(IoServer)
                                         ? 256
                                         : type == typeof(Client) ? int.MaxValue : 0;
        }

        /// <summary>
        /// This method trims the svc mode attached to svc name
        /// </summary>
        /// <param name="svcName">
        /// The Service Name.
        /// </param>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        private static string TrimSvcMode(string svcName)
        {
            // Removes one trailing _P or _S, ignoring case. For example, "Trend_1_S" becomes
            // "Trend_1", and a name such as "Pump_s" is trimmed to "Pump" as well.
            if (svcName.EndsWith("_P", StringComparison.OrdinalIgnoreCase) || svcName.EndsWith("_S", StringComparison.OrdinalIgnoreCase))
            {
                svcName = svcName.Substring(0, svcName.Length - 2);
            }

            return svcName;
        }

        /// <summary>
        /// The unique auto generated number for tag.
        /// </summary>
        /// <param name="tagContainers">
        /// The tags.
        /// </param>
        /// <returns>
        /// The <see cref="int"/>.
        /// </returns>
        private static int UniqueAutoGeneratedNumberForTag(List<TagContainer> tagContainers)
        {
            // Returns the smallest non-negative Number not used by any given container, and 0 for
            // a null list. Each candidate rescans the list. For example, existing Numbers 0, 1 and
            // 3 give 2.
            int number = 0;
            if (tagContainers != null)
            {
                while (tagContainers.Any(tag => tag.Number == number))
                {
                    number++;
                }
            }

            return number;
        }
        #endregion

        #region Generation logic

        /// <summary>
        /// The generate.
        /// </summary>
        /// <param name="updates">The updates.</param>
        /// <param name="strategy">The strategy<see cref="VjcProjectGenerationStrategy"/>.</param>
        public void Generate(VjcBulkUpdate updates, VjcProjectGenerationStrategy strategy = null)
        {
            // A: Generate all the tag stuff before the cluster itself.
            Tags tags = new Tags { TargetKey = Key };
            // Tag containers are generated first, through a Tags helper keyed to this cluster,
            // before the cluster's own row and its services.
            tags.Generate(updates, strategy);

            VjcServices services = new VjcServices { TargetKey = Key };

            // B: Bulk insert or Update this very cluster's configuration metadata - they do not care about being control instances.
            string cannotReason;
            bool clusterGenerated = false;
            // The cluster row, holding NAME and SOCOID (the key formatted with the invariant
            // culture), is queued only while IsModified is set. Update sets the flag and this
            // method clears it.
            if (IsModified)
            {
                updates.GetUpdateTable(TableName).UpdateRecords.Add(new Dictionary<string, string> { { "NAME", Identifier }, { "SOCOID", Key.ToString(CultureInfo.InvariantCulture) } });
            }

            // Services are generated only when the services helper allows it, and only then is the
            // cluster reported to GenerateNotifier.
            if (services.CanGenerate(out cannotReason))
            {
                services.Generate(updates);
                clusterGenerated = true;
            }

            // Whole-project generation, or a call with no strategy, regenerates both events
            // devices. A partial strategy regenerates each device only if it lists an events
            // device whose Parent is this cluster.
            if (strategy == null || strategy.IsProjectGeneration)
            {
                ClientEvents.Generate(updates);
                ServerEvents.Generate(updates);
            }
            else
            {
                if (strategy.ClientEvents.Any(a => a.Parent == this))
                {
                    ClientEvents.Generate(updates);
                }

                if (strategy.ServerEvents.Any(a => a.Parent == this))
                {
                    ServerEvents.Generate(updates);
                }
            }

            // The flag is cleared here, while the queued changes are applied later by the caller.
            IsModified = false;

            OldClusterName = Identifier;
            if (clusterGenerated)
            {
                GenerateNotifier.SubRecord(this, null);
            }

            // OPC UA subscription settings are refreshed on every call, whether or not services
            // were generated.
            UpdateUaSubscriptionSettings();
        }
        #endregion

        #region Update UACentralConfiguration.xml

        /// <summary>
        /// The update ua subscription settings.
        /// </summary>
        private void UpdateUaSubscriptionSettings()
        {
            // Gathers the IO devices of tag containers that report OPC UA support. The settings
            // are fetched and updated only when at least one device exists. Devices without a
            // communication port add no name, so the update can receive an empty list. For
            // example, device "Dev1" on port "COM1" yields "OPCUA.COM1.Dev1".
            IEnumerable<TagContainer> uaTagContainers = Tags.Where(x => x.IsOPCUASuppported());

            List<IoDevice> ioDevices = new List<IoDevice>();
            foreach (TagContainer tagContainer in uaTagContainers)
            {
                ioDevices.AddRange(tagContainer.IoDevices);
            }

            if (ioDevices.Any())
            {
                List<string> uaSubDeviceNames = new List<string>();
                foreach (IoDevice device in ioDevices.Where(x => x.CommunicationPort != null))
                {
                    uaSubDeviceNames.Add(string.Format("OPCUA.{0}.{1}", device.CommunicationPort.Identifier, device.Identifier));
                }

                UaSubscriptionSettings uaSubscriptionSettings = VjcProjectHelper.GetCitectUaDriverSettings();
                VjcProjectHelper.UpdateCitectSettings(Parent, uaSubDeviceNames, uaSubscriptionSettings);
            }
        }

        #endregion

        #region Cluster Name Validation

        /// <summary>
        /// Determines whether the cluster identifier is unique.
        /// </summary>
        /// <param name="identifier">
        /// The identifier.
        /// </param>
        /// <param name="key">
        /// The key.
        /// </param>
        /// <returns>
        /// Returns a value indicating whether the cluster identifier is unique or not.
        /// </returns>
        private bool IsClusterIdentifierUnique(string identifier, long key)
        {
            // Compares case-insensitively across all clusters of the project and ignores the
            // cluster with the given key. For example, "NORTH" clashes with an existing "North"
            // unless that cluster has the given key.
            return !Parent.Clusters.Any(cluster => string.Equals(cluster.Identifier, identifier, StringComparison.OrdinalIgnoreCase) && cluster.Key != key);
        }

        /// <summary>
        /// this method is clearing orphan data in clusters data hierarchy map.
        /// </summary>
        public void ClearEquipmentOrphanEntries()
        {
            VjcBulkUpdate updates = new VjcBulkUpdate(false, Parent, false);
            EquipHierarchyData equipHierarchyData = null;
            // Reads the serialized hierarchy from the "Data" stream through a BinaryFormatter
            // whose binder is built from VjcBulkUpdate.ClusterDataTypes. An empty stream leaves
            // the data null, and null is still passed to SaveMigratedEquipData.
            using (Stream stream = DataFile.GetStream("Data"))
            {
                BinaryFormatter binaryFormatter = new BinaryFormatter { Binder = new AllowedTypesBinder("a cluster data file", VjcBulkUpdate.ClusterDataTypes) };
                if (stream.Length > 0)
                {
                    equipHierarchyData = binaryFormatter.Deserialize(stream) as EquipHierarchyData;
                    // The folder map is rebuilt only when it is non-empty and the first key
                    // enumerated contains a letter.
                    if (equipHierarchyData.InstanceFolderMap.Count > 0 && equipHierarchyData.InstanceFolderMap.Keys.ElementAt(0).Any(x => char.IsLetter(x)))
                    {
                        IDictionary<string, string> map = equipHierarchyData.InstanceFolderMap;
                        equipHierarchyData.UpdateFolderMap(ModifyInstanceFolderMap(map));
                    }
                }
            }

            VjcBulkUpdate.SaveMigratedEquipData(this, equipHierarchyData);
        }

        /// <summary>
        /// this method is used to migrate equipment and equipment parameters for update instances reason.
        /// </summary>
        public void MigrateClusterEquipments()
        {
            // Loads this cluster's equipment data into a new bulk update, then writes AREA values
            // through UpdateArea, which applies the changes.
            VjcBulkUpdate updates = new VjcBulkUpdate(false, Parent, false);

            updates.LoadEquipDataForMigration(this);

            UpdateArea(updates);
        }

        /// <summary>
        /// The migrate cluster equipments.
        /// </summary>
        public void MigrateClusterEquipmentData()
        {
            // Only loads the equipment data; this method does not call ApplyChanges.
            VjcBulkUpdate updates = new VjcBulkUpdate(false, Parent, false);

            updates.LoadClusterEquipmentDataForMigration(this);
        }

        /// <summary>
        /// The update area.
        /// </summary>
        /// <param name="updates">
        /// The updates.
        /// </param>
        private void UpdateArea(VjcBulkUpdate updates)
        {
            // First pass: every existing equip row without SOCOID is stamped with this cluster's
            // key and queued as an update. Its old key, NAME plus an empty SOCOID, is queued for
            // deletion. For example, row NAME=Pump1 gains SOCOID=key, and the key (Pump1, "") is
            // deleted.
            UpdateTable equipTable = VjcProjectHelper.GetEquipmentTable(updates);
            foreach (IDictionary<string, string> record in updates.GetExistingDataFromDbf("equip", null))
            {
                if (!record.ContainsKey("SOCOID"))
                {
                    record.Add("SOCOID", Key.ToString());
                    equipTable.UpdateRecords.Add(record);
                    DbfKeyCollection key = new DbfKeyCollection { record["NAME"], string.Empty };
                    equipTable.DeleteRecords.Add(key);
                }
            }

            // Second pass: each folder map entry with an Area writes AREA into the matching row,
            // meaning the same EquipName and a SOCOID equal to this key. A row already queued for
            // update is used first; otherwise the existing DBF row is updated and queued. Entries
            // with no matching row are skipped. Nothing in this method assigns EquipHierarchyData.
            foreach (KeyValuePair<string, EquipmentElementInformation> equipment in EquipHierarchyData.InstanceFolderMap)
            {
                if (string.IsNullOrEmpty(equipment.Value.Area))
                {
                    continue;
                }

                IDictionary<string, string> matchingRecord = equipTable.UpdateRecords.FirstOrDefault(record => record["NAME"] == equipment.Value.EquipName && record.ContainsKey("SOCOID") && record["SOCOID"] == Key.ToString());
                if (matchingRecord != null)
                {
                    if (!matchingRecord.ContainsKey("AREA"))
                    {
                        matchingRecord.Add("AREA", equipment.Value.Area);
                    }
                    else
                    {
                        matchingRecord["AREA"] = equipment.Value.Area;
                    }
                }
                else
                {
                    IDictionary<string, string> existingRecord = updates.GetExistingDataFromDbf("equip", null).FirstOrDefault(record => record["NAME"] == equipment.Value.EquipName && record.ContainsKey("SOCOID") && record["SOCOID"] == Key.ToString());
                    if (existingRecord != null)
                    {
                        if (!existingRecord.ContainsKey("AREA"))
                        {
                            existingRecord.Add("AREA", equipment.Value.Area);
                        }
                        else
                        {
                            existingRecord["AREA"] = equipment.Value.Area;
                        }

                        equipTable.UpdateRecords.Add(existingRecord);
                    }
                }
            }

            // All queued updates and deletions are applied in one call at the end.
            updates.ApplyChanges();
        }

        /// <summary>
        /// this method is modifying instance folder map for updating case sensitive instance key.
        /// </summary>
        /// <param name="instanceFolderMap">
        /// The instance Folder Map.
        /// </param>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "suppress is ok")]
        private IDictionary<string, string> ModifyInstanceFolderMap(IDictionary<string, string> instanceFolderMap)
        {
            // Inverts the map, so each value becomes a key pointing at its original key. When two
            // keys share a value, the first stays unless no Instance with its identifier exists in
            // the data provider; then the later key replaces it. For example, {A: F1, B: F1} gives
            // {F1: A} if instance A exists, and {F1: B} otherwise.
            IDictionary<string, string> returnValue = new Dictionary<string, string>();
            foreach (KeyValuePair<string, string> kvPair in instanceFolderMap)
            {
                if (!returnValue.ContainsKey(kvPair.Value))
                {
                    returnValue.Add(kvPair.Value, kvPair.Key);
                }
                else
                {
                    string existingInstance = returnValue[kvPair.Value];
                    if (existingInstance != null)
                    {
                        IEnumerable<Instance> instances = SvcExecutionContext.Current.DataProvider.All<Instance>().Where(a => a.Identifier == existingInstance);
                        if (!instances.Any())
                        {
                            returnValue.Remove(kvPair.Value);
                            returnValue.Add(kvPair.Value, kvPair.Key);
                        }
                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// The is cluster Identifier length exceeds limit.
        /// </summary>
        /// <param name="identifier">
        /// The identifier.
        /// </param>
        /// <returns>
        /// Returns a value indicating Identifier length exceeds or not.
        /// </returns>
        private static bool IsClusterIdentifierLengthExceedLimit(string identifier)
        {
            // Exactly 16 characters is allowed; 17 or more exceeds the limit.
            if (identifier.Length > MaxClusterNameLength)
            {
                return true;
            }

            return false;
        }

        #endregion

        #region Property Lifecycle

        /// <summary>
        /// This method is invoked whenever the Identifier is about to change.
        /// </summary>
        /// <param name="propName">
        /// The property name.
        /// </param>
        /// <param name="value">
        /// The new Identifier.
        /// </param>
        protected override void OnIdentifierChanging(string propName, string value)
        {
            // Only the Identifier property is handled; for any other property the method returns
            // without calling the base implementation.
            switch (propName)
            {
                case "Identifier":
                    // If cluster's parent is null, that means, at some earlier point of time this cluster was detached from parent. The persistence layer may be trying to write back this entity is various hierarchies.
                    if (Parent != null)
                    {
                        // Uniqueness is enforced for imported and non-imported clusters alike. A
                        // failure is sent as a notification before the exception is thrown.
                        if (!IsClusterIdentifierUnique(value, Key))
                        {
                            string errorStr = string.Format(CultureInfo.InvariantCulture, "Duplicate Identifier, '{0}' already exists in '{1}'.", value, Parent.Identifier);
                            NotificationHelper.SendNotification(ActionType.Update.ToString(), value, string.Format(CultureInfo.InvariantCulture, "{0} ({1}) is  not updated - {2}", "Identifier", value, errorStr));
                            throw new IdentifierNotValidException(this, errorStr);
                        }

                        // The length limit and the regeneration marker apply only to clusters that
                        // are not imports.
                        if (!IsImport)
                        {
                            if (IsClusterIdentifierLengthExceedLimit(value))
                            {
                                string errorStr = string.Format(CultureInfo.InvariantCulture, "The identifier of '{0}' cannot exceed 16 characters. Rename the cluster and generate it.", value, MaxClusterNameLength);
                                NotificationHelper.SendNotification(ActionType.Update.ToString(), value, string.Format(CultureInfo.InvariantCulture, "{0} ({1}) is  not updated - {2}", "Identifier", value, errorStr));
                                throw new IdentifierNotValidException(this, errorStr);
                            }

                            // If the current name, before the change, is longer than 16
                            // characters, the project's Generated content gets an empty
                            // <equipments/> file under the name MarkForEquipRegenerate. The file
                            // is first saved as regenerate_equip.XML in the temporary folder, and
                            // it is added only once.
                            if (!Parent.Generated.ContainFile("MarkForEquipRegenerate") && Identifier.Length > MaxClusterNameLength)
                            {
                                XElement configDataRegenerationXml = new XElement("equipments");
                                string localFilePath = Path.Combine(Folders.Temporary, "regenerate_equip.XML");
                                configDataRegenerationXml.Save(localFilePath);
                                Parent.Generated.AddFile("MarkForEquipRegenerate", localFilePath);
                            }
                        }
                    }

                    break;
                default:
                    return;
            }

            // The base handling runs after the checks pass, and also when Parent is null.
            base.OnIdentifierChanging(propName, value);
        }

        /// <summary>
        /// This method is invoked after the Identifier has been changed on this instance.
        /// </summary>
        /// <param name="propName">
        /// The property name.
        /// </param>
        /// <param name="oldValue">
        /// The old Identifier.
        /// </param>
        protected override void OnIdentifierChanged(string propName, string oldValue)
        {
            // Records the name from before the rename, so eviction can still find the DBF rows
            // written under it until the next generation.
            OldClusterName = oldValue;

            if (Tags != null)
            {
                // Every project facet of every tag container is marked out of date. Below, each
                // VjcService in services is flagged as modified; IO servers in ioServices are not
                // touched.
                foreach (var projectFacet in Tags.Where(tag => tag.ProjectFacets != null).SelectMany(tag => tag.ProjectFacets))
                {
                    projectFacet.MarkAsOutOfDate();
                }
            }

            if (this.services != null && this.services.Any())
            {
                IEnumerable<VjcService> vjcServices = services.OfType<VjcService>();
                foreach (var vjcService in vjcServices)
                {
                    vjcService.IsModified = true;
                }
            }

            base.OnIdentifierChanged(propName, oldValue);
        }
        #endregion

        #region Persistence Logic
        /// <summary>
        /// Write data into persistible stream.
        /// </summary>
        /// <param name="writer">Instance of the IWriter interface.</param>
        public override void Write(IWriter writer)
        {
            // Writes the base data first, then Services, IoServices, ServerEvents, ClientEvents
            // and Tags, under the names Read looks them up by. DataFile is not written here.
            base.Write(writer);
            writer.Write<IList<PeService>>("Services", services);
            writer.Write<IList<PeService>>("IoServices", ioServices);
            writer.Write<ServerEvents>("ServerEvents", ServerEvents);
            writer.Write<ClientEvents>("ClientEvents", ClientEvents);
            writer.Write<IList<TagContainer>>("Tags", Tags);
        }

        /// <summary>
        /// Read data from persistible stream.
        /// </summary>
        /// <param name="reader">Instance of the IReader interface.</param>
        public override void Read(IReader reader)
        {
            base.Read(reader);
            // A fresh data file is created on every read, replacing the field's current value.
            InitDataFile();
            // The service lists are read with the PropertiesInitialized option and rewrapped,
            // through the private setters, in References owned by this cluster.
            Services = new References<PeService>(reader.Read<IList<PeService>>("Services", new OptionCollection { ItemSpecs.PropertiesInitialized }), this, "Services");
            IoServices = new References<PeService>(reader.Read<IList<PeService>>("IoServices", new OptionCollection { ItemSpecs.PropertiesInitialized }), this, "IoServices");
            ServerEvents = reader.Read<ServerEvents>("ServerEvents");
            ClientEvents = reader.Read<ClientEvents>("ClientEvents");
            Tags = new References<TagContainer>(reader.Read<IList<TagContainer>>("Tags"), this, "Tags");

            // Every child's Parent is pointed back at this cluster after reading. The services are
            // cast to dynamic, so Parent is resolved on each service's runtime type.
            services.ForEach(x => ((dynamic)x).Parent = this);
            ioServices.ForEach(x => ((dynamic)x).Parent = this);
            ServerEvents.Parent = this;
            ClientEvents.Parent = this;

            Tags.ForEach(x => x.Parent = this);
        }
        #endregion

        #region Hierarchy
        /// <summary>
        /// Gets the field creates export hierarchy.
        /// </summary>
        internal NodeItem CreateExportHierarchy()
        {
            // Collects warning texts for the root node's Comment while walking the tag containers
            // and both events devices.
            StringBuilder stringBuilder = new StringBuilder();

            NodeItem root = new NodeItem(this)
            {
                TypeId = TypeCache.Current.GetEntityTypeId(typeof(Cluster)),
                IsSelectionEnable = false,
                IsSelectionVisible = false
            };

            NodeItem tagsNode = new NodeItem
            {
                Identifier = "Tags",
                TypeId = TypeCache.Current.GetEntityTypeId(typeof(Tags)),
                IsSelectionEnable = false,
                IsSelectionVisible = false
            };

            foreach (TagContainer tagContainer in this.Tags)
            {
                var tagNode = new NodeItem(tagContainer)
                {
                    TypeId = TypeCache.Current.GetEntityTypeId(typeof(TagContainer))
                };

                foreach (ProjectFacet projectFacet in tagContainer.ProjectFacets)
                {
                    // A container is marked Warning at its first facet that is out of date,
                    // unassigned or deleted in assignment, or out of date in generation. The break
                    // stops after one message per container.
                    if (projectFacet.AssignmentState == AssignmentState.OutOfDate
                        || projectFacet.AssignmentState == AssignmentState.Unassigned
                        || projectFacet.AssignmentState == AssignmentState.Deleted
                        || projectFacet.GenerationState == GenerationState.OutOfDate)
                    {
                        tagNode.Validity = Validity.Warning;
                        stringBuilder.Append($"{tagContainer.EntityFullPath} facets are in OutOfDate/Deleted/Unassigned/Moved state. Generate container to make system and constituents consistent.");
                        tagsNode.Comment = root.Comment;
                        tagNode.Comment = root.Comment;
                        break;
                    }
                }

                tagsNode.AddChild(tagNode);
            }

            // The Tags node shows ChildWarning when any container node is a Warning, and None
            // otherwise.
            tagsNode.Validity = tagsNode.Children.Any(s => s.Validity == Validity.Warning) ? Validity.ChildWarning : Validity.None;

            root.AddChild(tagsNode);

            NodeItem servicesNode = CreateServicesHierarchy();
            root.AddChild(servicesNode);

            NodeItem clientEventsNode = new NodeItem
            {
                Identifier = "ClientEvents",
                IsSelectionEnable = false,
                TypeId = TypeCache.Current.GetEntityTypeId(typeof(ClientEvents)),
                IsSelectionVisible = false
            };

            // This loop has no break, unlike the tag loop, so one message is appended for every
            // offending ClientEvents facet.
            foreach (ProjectFacet projectFacet in ClientEvents.ProjectFacets)
            {
                if (projectFacet.AssignmentState == AssignmentState.OutOfDate
                    || projectFacet.AssignmentState == AssignmentState.Unassigned
                    || projectFacet.AssignmentState == AssignmentState.Deleted
                    || projectFacet.GenerationState == GenerationState.OutOfDate)
                {
                    clientEventsNode.Validity = Validity.Warning;
                    stringBuilder.Append($"{clientEventsNode.Identifier} facets are in OutOfDate/Deleted/Unassigned/Moved state. Generate container to make system and constituents consistent.");
                    clientEventsNode.Comment = root.Comment;
                }
            }

            root.AddChild(clientEventsNode);

            NodeItem serverEventsNode = new NodeItem
            {
                Identifier = "ServerEvents",
                IsSelectionEnable = false,
                TypeId = TypeCache.Current.GetEntityTypeId(typeof(ServerEvents)),
                IsSelectionVisible = false
            };

            // As with ClientEvents, one message is appended for every offending ServerEvents
            // facet.
            foreach (ProjectFacet projectFacet in ServerEvents.ProjectFacets)
            {
                if (projectFacet.AssignmentState == AssignmentState.OutOfDate
                    || projectFacet.AssignmentState == AssignmentState.Unassigned
                    || projectFacet.AssignmentState == AssignmentState.Deleted
                    || projectFacet.GenerationState == GenerationState.OutOfDate)
                {
                    serverEventsNode.Validity = Validity.Warning;
                    stringBuilder.Append($"{serverEventsNode.Identifier} facets are in OutOfDate/Deleted/Unassigned/Moved state. Generate container to make system and constituents consistent.");
                    serverEventsNode.Comment = root.Comment;
                }
            }

            // The root comment joins all collected messages without separators, or is null when
            // none were found.
            root.Comment = stringBuilder.Length > 0 ? stringBuilder.ToString() : null;
            root.AddChild(serverEventsNode);

            return root;
        }

        /// <summary>
        /// this method is used for create services hierarchy
        /// </summary>
        private NodeItem CreateServicesHierarchy()
        {
            // IO servers come first, each with a Communications node (boards, then their ports)
            // and an IODevices node; the regular services follow as flat nodes.
            NodeItem servicesNode = new NodeItem
            {
                Identifier = "Services",
                IsSelectionEnable = false,
                TypeId = TypeCache.Current.GetEntityTypeId(typeof(VjcServices)),
                IsSelectionVisible = false
            };

            foreach (IoServer ioServer in IoServices.OfType<IoServer>())
            {
                NodeItem ioServerNode = new NodeItem(ioServer)
                {
                    IsSelectionEnable = false,
                    TypeId = TypeCache.Current.GetEntityTypeId(typeof(IoServer))
                };

                // The Communications group node takes the CommunicationBoard type id.
                NodeItem communications = new NodeItem
                {
                    Identifier = "Communications",
                    IsSelectionVisible = false,
                    TypeId = TypeCache.Current.GetEntityTypeId(typeof(CommunicationBoard))
                };

                ioServerNode.AddChild(communications);

                foreach (CommunicationBoard communicationBoard in ioServer.CommunicationBoards)
                {
                    NodeItem commNode = new NodeItem(communicationBoard)
                    {
                        IsSelectionVisible = false,
                        TypeId = TypeCache.Current.GetEntityTypeId(typeof(CommunicationBoard))
                    };

                    communications.AddChild(commNode);

                    foreach (CommunicationPort communicationPort in communicationBoard.CommunicationPorts)
                    {
                        NodeItem portNode = new NodeItem(communicationPort)
                        {
                            IsSelectionVisible = false,
                            TypeId = TypeCache.Current.GetEntityTypeId(typeof(CommunicationPort))
                        };

                        commNode.AddChild(portNode);
                    }
                }

                NodeItem devices = new NodeItem
                {
                    Identifier = "IODevices",
                    IsSelectionVisible = false,
                    TypeId = TypeCache.Current.GetEntityTypeId(typeof(IoDevices))
                };

                ioServerNode.AddChild(devices);

                foreach (IoDevice ioDevice in ioServer.IoDevices)
                {
                    NodeItem deviceNode = new NodeItem(ioDevice)
                    {
                        IsSelectionVisible = false,
                        TypeId = TypeCache.Current.GetEntityTypeId(typeof(IoDevice))
                    };

                    devices.AddChild(deviceNode);
                }

                servicesNode.AddChild(ioServerNode);
            }

            // Every regular service takes the VjcService type id, whatever its concrete type.
            foreach (PeService service in this.services)
            {
                var serviceNode = new NodeItem(service)

                {
                    IsSelectionEnable = false,
                    TypeId = TypeCache.Current.GetEntityTypeId(typeof(VjcService))
                };

                servicesNode.AddChild(serviceNode);
            }

            return servicesNode;
        }

        /// <summary>
        /// Validating any tag container is exist in cluster for making scada project in auto assignment mode
        /// </summary>
        /// <returns>
        /// Returns true if tag container is exists
        /// </returns>
        public bool CheckForAutoAssignment()
        {
            // Returns true as soon as one tag container passes its own CheckForAutoAssignment, and
            // false for a cluster with no tag containers.
            return this.Tags.Any(tagContainer => tagContainer.CheckForAutoAssignment());
        }
        #endregion

    }
}
