/*
 * Abstract persistent project that holds settings flags, a list of services and an
 * AssignedInstancesHolder recording which facets are assigned to which instances. Each property
 * setter compares, stores, and then reports the change through OnModified. Public mutators lock
 * the project, or the holder, before they write. A non-persistent dictionary caches holder entries
 * by instance key. AddInFacetList and RemoveFromFacetList keep the cache and the holder in step
 * and notify clients of each change. Subclasses supply export, progress-state and backup
 * behaviour, and the base class returns neutral defaults where they do not override.
 */
namespace JaldeMex.ProcessExpert.Project
{
    using System.Diagnostics.CodeAnalysis;
    using System;
    using Application;
    using Core;
    using Core.Exceptions;
    using Core.ObjectContracts;
    using Data;
    using Data.Attribute;
    using Data.Externalization;
    using FoundationEssentials.ClientNotification;
    using FoundationEssentials.DataContracts;
    using FoundationEssentials.Services;
    using Helper;
    using Instantiation;
    using Instantiation.Notifications;
    using Interfaces;
    using Notifications;
    using Core.Enums;
    using FoundationEssentials;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.Linq;
    using ExecutableBaseContract;
    using Core.Events;
    using System.Runtime.Serialization;
    using IFormatter = JaldeMex.ProcessExpert.Data.Externalization.IFormatter;
    using IExportable = JaldeMex.ProcessExpert.Project.Interfaces.IExportable;

    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "To reduce the conflicts between namespace and type Project.")]
    [Persistible]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project")]
    public abstract class Project : ProjectItem, IDeletable<Project>, IDeletable, IUpdatable, IExportable, IProgressable
    {
        /// <summary>
        /// Holds the name of a ProjectProgressState value as text. The constructor starts it at
        /// PendingAssignment.ToString().
        /// </summary>
        [Persistent]
        private string _progressState;
        /// <summary>
        /// One name used three ways: as the data-member name of instanceHolder, as the lock name
        /// for the holder, and as the property name reported by the InstanceHolder setter.
        /// </summary>
        private const string InstanceAssignmentsHolder = "InstanceHolder";
        [Persistent]
        [DataMember(Name = "Parent")]
        private Reference<ProjectDomainRoot> parent;
        #region Members

        [Persistent]
        private String attributes;

        [Persistent]
        private DateTime lastGenerated;

        [Persistent]
        private DateTime lastRefined;

        [Persistent]
        [DataMember(Name = "Services")]
        private References<PeService> services;

        [Persistent] 
        [DataMember(Name = InstanceAssignmentsHolder)]
        private Reference<AssignedInstancesHolder> instanceHolder;

        [Persistent] 
        private bool autoAssignFacets;
        [Persistent]
        private bool autoGenerate;
        [Persistent]
        private bool isAnalysisEnabled;
        [Persistent]
        private bool hideAssignmentViewer; 
        [Persistent]
        private bool compileErrors;

        #endregion

        /// <summary>
        /// Not persistent: a cache from instance key to holder entry, which can also hold null for
        /// keys already searched and not found. Code that reads it checks for null and recreates it
        /// when it is missing.
        /// </summary>
        private Dictionary<long, AssignedInstances> mappingInformation;  
        #region Properties

        /// <summary>
        /// Gets or sets the progress state.
        /// </summary>
        /// <value>
        /// The state of the progress.
        /// </value>
        [DataMember]
        [Persistent]
        public string ProgressState
        {
            get
            {
                return _progressState;
            }

            set
            {
                if (_progressState != value)
                {
                    var oldValue = _progressState;
                    _progressState = value;
                    OnModified("ProgressState", value, oldValue);
                }
            }
        }

        /// <summary>
        /// Gets the information about the projects supported for the specified facet.
        /// </summary>
        /// <param name="instanceFacet">The instance facet.</param>
        /// <returns>The supported project information.</returns>
        public abstract List<SupportedProjectInfo> GetSupportedProjectInfo(InstanceFacet instanceFacet);

        #region  Assignment

        /// <summary>
        /// Plain auto-property. It is neither persisted nor reported through OnModified, unlike the
        /// flags around it.
        /// </summary>
        public bool IsAutoAssignment { get; set; }

        #endregion
      
        /// <summary>
        /// Gets or sets the project domain root, containing this project.
        /// </summary>
        /// <value>The project domain root.</value>
        [Persistent]
        public ProjectDomainRoot Parent
        {
            get
            {
                return parent;
            }

            set
            {
                if (parent != value)
                {
                    var oldValue = parent;
                    parent = value;
                    OnModified("Parent", value, oldValue);
                }
            }
        }

        [Persistent]
        [DataMember]
        public String Attributes{
            get { return attributes; }
            set
            {
                if (attributes != value)
                {
                    var oldValue = attributes;
                    attributes = value;
                    OnModified("Attributes", value, oldValue);
                }
            }  
         }

        /// <summary>
        /// Gets the last generated.
        /// </summary>
        /// <value>The last generated.</value>
        [Persistent]
        [DataMember]
        public DateTime LastGenerated
        {
            get
            {
                return lastGenerated;
            }

            protected set
            {
                if (lastGenerated != value)
                {
                    var oldValue = lastGenerated;
                    lastGenerated = value;
                    OnModified("LastGenerated", value, oldValue);
                }
            }
        }

        /// <summary>
        /// Gets when template or instances were last refined.
        /// </summary>
        /// <value>The last refined.</value>
        [Persistent]
        [DataMember]
        public DateTime LastRefined
        {
            get
            {
                return lastRefined;
            }

            protected set
            {
                if (lastRefined != value)
                {
                    var oldValue = lastRefined;
                    lastRefined = value;
                    OnModified("LastRefined", value, oldValue);
                }
            }
        }

        [Persistent]
        [ExposeAsReadOnly]
        public IList<PeService> Services
        {
            get
            {
                // Each get returns a new read-only wrapper over the same list, so callers cannot
                // add or remove through it. Changes go through AddService and RemoveService.
                return new ReadOnlyCollection<PeService>(services);
            }

            private set
            {
                if (services != value)
                {
                    var oldValue = services;
                    // Wraps the supplied list in a References bound to this project under the name
                    // "Services". OnModified still receives the raw list that was passed in.
                    services = new References<PeService>(value, this, "Services");
                    OnModified("Services", value, oldValue);
                }
            }
        }

        [Persistent]
        public AssignedInstancesHolder InstanceHolder
        {
            get
            {
                return instanceHolder;
            }

            internal set
            {
                if (instanceHolder != value)
                {
                    var oldValue = instanceHolder;
                    instanceHolder = value;
                    OnModified(InstanceAssignmentsHolder, value, oldValue);
                }
            }
        }

        [DataMember]
        [Persistent]
        public bool AutoAssignFacets
        {
            get
            {
                return autoAssignFacets;
            }

            set
            {
                if (autoAssignFacets != value)
                {
                    var oldValue = autoAssignFacets;
                    autoAssignFacets = value;
                    OnModified("AutoAssignFacets", value, oldValue);
                }
            }
        }

        [DataMember]
        [Persistent]
        public bool AutoGenerate
        {
            get
            {
                return autoGenerate;
            }

            set
            {
                if (autoGenerate != value)
                {
                    var oldValue = autoGenerate;
                    autoGenerate = value;
                    OnModified("AutoGenerate", value, oldValue);
                }
            }
        }
        [Persistent]
        public bool IsEnableAnalysis
        {
            get
            {
                return isAnalysisEnabled;
            }

            set
            {
                if (isAnalysisEnabled != value)
                {
                    var oldValue = isAnalysisEnabled;
                    isAnalysisEnabled = value;
                    OnModified("IsEnableAnalysis", value, oldValue, false);
                }
            }
        }
        [DataMember]
        [Persistent]
        public bool HideAssignmentViewer
        {
            get
            {
                return hideAssignmentViewer;
            }

            set
            {
                if (hideAssignmentViewer != value)
                {
                    var oldValue = hideAssignmentViewer;
                    hideAssignmentViewer = value;
                    OnModified("HideAssignmentViewer", value, oldValue);
                }
            }
        } 
      
        /// <summary>
        /// Gets when there is any compile error.
        /// </summary>
        /// <value>The when there is any compile error.</value>
        [DataMember]
        [Persistent]
        public bool CompileErrors
        {
            get
            {
                return compileErrors;
            }

            set
            {
                if (compileErrors != value)
                {
                    var oldValue = compileErrors;
                    compileErrors = value;
                    OnModified("CompileErrors", value, oldValue);
                }
            }
        }        
        #endregion

        /// <summary>
        /// Gets Entity Type
        /// </summary>
        public override string EntityType
        {
            get { return "Project"; }
        }

        /// <summary>
        /// Create the export hierarchy for the project.
        /// </summary>
        /// <returns>NodeItem.</returns>
        public abstract NodeItem CreateExportHierarchy();

        /// <summary>
        /// Sets the state of the Auto Assign of a project
        /// </summary>
        /// <param name="autoAssignFacets"> paramter to determine the value of AutoAssign</param>
        /// <returns></returns>
        public Result SetAutoAssign(bool autoAssignFacets)
        {
            // Takes the modification lock under the project Identifier before writing the flag.
            // Once the setter has run, the result always reports success.
            this.LockForModification(Identifier);
            this.AutoAssignFacets = autoAssignFacets;
            return new Result { IsSuccess = true };
        }

        public Result SetAutoGenerate(bool autoGenerate)
        {
            this.LockForModification(Identifier);
            this.AutoGenerate = autoGenerate;
            return new Result { IsSuccess = true };
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Project"/> class.
        /// </summary>
        protected Project()
        {
            // Sets up the state every project starts with: marked modified, an empty service list,
            // a new assignment holder, the PendingAssignment state and an empty instance cache.
            IsModified = true;
            Services = new List<PeService>();
            InstanceHolder = new AssignedInstancesHolder();
            ProgressState = ProjectProgressState.PendingAssignment.ToString();
            mappingInformation = new Dictionary<long, AssignedInstances>();
        }

        /// <summary>
        /// Determines whether the project can be locked for modification.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance is locked for modification; otherwise, <c>false</c>.
        /// </returns>
        protected override bool IsLockedForModification()
        {
            // Only an exclusive write lock counts as locked for modification.
            return this.IsWriteLockedExclusively();
        }

        /// <summary>
        /// Example: for instance 7 and facet 3 with no entry yet, the lookup caches 7→null. A new
        /// AssignedInstances(7) holding facet 3 is then added to the locked holder. A later call
        /// with facet 4 hits the cache and only adds 4 to that entry's FacetKeys.
        /// </summary>
        internal void AddInFacetList(long instance, long facet)
        {
            var assigned = GetAssignedInstance(instance);
            if (assigned == null)
            {
                assigned = new AssignedInstances(instance);
                assigned.FacetKeys.Add(facet);
                InstanceHolder.LockForModification(InstanceAssignmentsHolder);
                InstanceHolder.AssignedInstances.Add(assigned);
            }
            else
            {
                assigned.FacetKeys.Add(facet);
            }
            // Uses the indexer, not Add, because GetAssignedInstance has already put the key into
            // the cache, possibly with null.
            mappingInformation[instance] = assigned;
            // Tells all clients that this facet is now assigned to the instance in this project.
            SvcExecutionContext.Current.NotifyClient(new InstanceFacetAssigned { IsAssigned = true, IsToAll = true, InstanceKey = instance,InstanceFacetKey=facet, ProjectKey = Key });
        }

        internal void RemoveFromFacetList(long instanceKey, long facetKey)
        {
            // Searches the holder directly rather than the cache. An unknown instance key makes
            // the whole call a no-op, and no notification is sent.
            var instance = InstanceHolder.AssignedInstances.FirstOrDefault(p => p.InstanceKey == instanceKey);
            if (instance != null)
            {
                instance.FacetKeys.Remove(facetKey);
                // Once the last facet is gone, the entry is removed from the locked holder and
                // evicted, and its cache slot is dropped. An entry with no facets therefore does
                // not outlive this call.
                if (!instance.FacetKeys.Any())
                {
                    InstanceHolder.LockForModification(InstanceAssignmentsHolder);
                    InstanceHolder.AssignedInstances.Remove(instance);
                    instance.Evict();
                    if (mappingInformation != null)
                    {
                        mappingInformation.Remove(instanceKey);
                    }
                }
                // Sent whenever the instance exists, even if facetKey was not in its set.
                SvcExecutionContext.Current.NotifyClient(new InstanceFacetAssigned { IsAssigned = false, InstanceKey = instanceKey, IsToAll = true, InstanceFacetKey=facetKey, ProjectKey = Key});
            }
        }

        /// <summary>
        /// On a cache miss, scans the holder and caches the result even when it is null. Later
        /// lookups for that key then return from the cache without scanning again. Add cannot hit a
        /// duplicate key here, because this branch runs only when the key is absent.
        /// </summary>
        private AssignedInstances GetAssignedInstance(long instanceKey)
        {
            AssignedInstances instance = null;
            if (mappingInformation != null && mappingInformation.ContainsKey(instanceKey))
            {
                instance = mappingInformation[instanceKey];
            }
            else
            {
                instance = InstanceHolder.AssignedInstances.FirstOrDefault(p => p.InstanceKey == instanceKey);
                if (mappingInformation == null)
                {
                    mappingInformation = new Dictionary<long, AssignedInstances>();
                }
                mappingInformation.Add(instanceKey, instance);
            }
            return instance;
        }

        public virtual Container GetSupportedContainer(long projectKey)
        {
            return null;
        }

        public virtual IList<Project> GetMappedControlProjects()
        {
            return null;
        }

        /// <summary>
        /// Builds one batched notification with an entry for each instance key, queued rather than
        /// dispatched immediately. An empty sequence still sends a notification with no instances.
        /// </summary>
        public void NotifyAssignedInstances(IEnumerable<Instance> assignedInstances)
        {
            var notification = new ProjectAssignedInstanceNotifications() { IsToAll = true, DispatchImmediately = false, ProjectKey = Key, System = Database } ;
            foreach (var instance in assignedInstances)
            {
                notification.Instances.Add(new InstanceNotification{InstanceKey=instance.Key});
            }
            SvcExecutionContext.Current.NotifyClient(notification, true);
        }

        public void AddService(PeService service)
        {
            // Writes to the underlying References field, not the read-only Services view, and then
            // sets the service's back-reference. RemoveService clears that reference to null.
            services.Add(service);
            service.Project = this;
        }

        public void RemoveService(PeService service)
        {
            services.Remove(service);
            service.Project = null;
        }

        #region Eviction

        /// <summary>
        /// Removes the project together with its services and instance assignments.
        /// </summary>
        public override void Evict()
        {
            // Both deletion locks are taken before anything changes. The services are cleared and
            // the holder is evicted before base.Evict removes the project itself.
            LockingExtension.LockForDeletion(this, Identifier, true);
            InstanceHolder.LockForDeletion(InstanceAssignmentsHolder, true);
            services.Clear();
            InstanceHolder.Evict();
            base.Evict();
        }
        #endregion

        #region "IUpdatable"
        public virtual bool CanUpdate(UpdateArgs args, out string reasonNotUpdate)
        {
            // By default every update is allowed, and the reason is empty.
            reasonNotUpdate = string.Empty;
            return true;
        }

        public virtual void Update(UpdateArgs args)
        {
            // Locks first, so a failed lock leaves all properties unchanged. oldKey is captured
            // before the switch, so the notification names the project by the identifier it had
            // before the change.
            this.LockForModification(Identifier, string.Format(CultureInfo.InvariantCulture, "editing the properties"), true);
            // The stored value is trimmed but actionData.NewValue is not. For example, " P1 " is
            // stored as "P1" while the notification carries " P1 ". A null NewValue throws at
            // ToString.
            string value = args.NewValue.ToString().Trim();
            string oldKey = Identifier;
            var actionData = new ActionData { Entity = EntityFullPath, EntityType = EntityType, NewValue = args.NewValue.ToString() };
            switch (args.Expression)
            {
                case "Description":
                    actionData.Attribute = "Description";
                    actionData.OldValue = Description;
                    Description = value;                 
                    IsModified = true;
                    NotificationHelper.SendPropertyChangeNotificationWithAttribute(actionData, oldKey);
                    break;

                case "Identifier":
                    actionData.Attribute = "Identifier";
                    actionData.OldValue = Identifier;
                    Identifier = value;                   
                    IsModified = true;
                    NotificationHelper.SendPropertyChangeNotificationWithAttribute(actionData, oldKey);
                    break;

                default:
                    // Only the Description and Identifier expressions are handled; any other
                    // expression throws.
                    throw new NotImplementedException();
            }
        }

        public IDeletor<Project> GetDeletor()
        {
            // The owning domain root serves as the deletor, so a project without a Parent has
            // none.
            return Parent;
        }

        #endregion

        #region "IDeletable"
        public virtual string ConfirmationMessage()
        {
            return string.Format(CultureInfo.InvariantCulture, "Are you sure you want to delete {0}?", Identifier);
 
        }

        #endregion IDeletable

        #region Identifier

        /// <summary>
        /// This is a callback method on changing identifier of project
        /// calls its base implementation too.
        /// </summary>
        protected override void OnIdentifierChanging(string propName, string value)
        {
            // Validation, and the base callback too, run only when the current Identifier is
            // non-empty. The first assignment onto an empty identifier skips both.
            if (!string.IsNullOrEmpty(Identifier))
            {
                ValidateIdentifier(value);
                base.OnIdentifierChanging(propName, value);
            }
        }        

        /// <summary>
        /// Checks the format with the IsValid extension first, then checks uniqueness among the
        /// parent's projects. Either failure sends a failed "Update" notification under the current
        /// Identifier and then throws IdentifierNotValidException, so the new value is rejected.
        /// Without a Parent, only the format check applies.
        /// </summary>
        private void ValidateIdentifier(String newIdentifier)
        {
            string errorMessage;

            // basic validations
            if (!newIdentifier.IsValid(true, 32, out errorMessage))
            {
                NotificationHelper.SendNotification("Update", Identifier, 
                    string.Format(CultureInfo.InvariantCulture, "{0} ({1}) is  not updated - {2}", "Identifier", newIdentifier, errorMessage), "Project", false);
                throw new IdentifierNotValidException(this, errorMessage);
            }

            // ensure the new identifier do not already exists in the parent hierarchy
            if (Parent != null)
            {
                // get list of all projects already present in the parent
                var coProjects = Parent.Projects;

                // ensure unique identifier
                if (!IdentifierValidator.IsUnique(newIdentifier, this, coProjects, out errorMessage))
                {
                    NotificationHelper.SendNotification("Update", Identifier, 
                        string.Format(CultureInfo.InvariantCulture, "{0} ({1}) is  not updated - {2}","Identifier",newIdentifier, errorMessage), "Project", false);
                    throw new IdentifierNotValidException(this, errorMessage);
                }
            }
        }
        #endregion Identifier

        #region IReadable
        public override void Write(IWriter writer)
        {
            // The base fields are written first, then the modified flag, the attributes and the
            // two timestamps. Services and instance assignments are not written here.
            base.Write(writer);

            writer.Write("Modified", IsModified);
            writer.Write("Attributes", Attributes);
            writer.Write("LastGenerated", LastGenerated);
            writer.Write("LastRefined", LastRefined);
        }

        public override void Read(IReader reader)
        {
            base.Read(reader);

            // The stored "Modified" value is not read back; a loaded project is always marked
            // modified.
            IsModified = true;
            Attributes = reader.Read<string>("Attributes");
            LastGenerated = reader.Read<DateTime>("LastGenerated");
            LastRefined = reader.Read<DateTime>("LastRefined");

            // A read project starts with an empty service list and a fresh holder, so services and
            // assignments are not restored through this path.
            Services = new List<PeService>();
            InstanceHolder = new AssignedInstancesHolder();
        }
        #endregion
      
        public virtual void Export(IFormatter formatter, NodeItem projectNode)
        {
        }

        #region Backup & Restore
        public virtual void CreateBackupFilesExportHierarchy(NodeItem projectNode)
        {
        }

        public virtual void AddBackupData(BackupEngineDataInfo info, string backupDataFile)
        {
        }

        public virtual bool RemoveBackupData(string fileName)
        {
            return false;
        }

        /// <summary>
        /// Finds all backup data info for the given project.
        /// </summary>
        /// <returns>An empty list if there is none.</returns>
        public virtual IList<BackupEngineDataInfo> FindAllBackupDataInfo()
        {
            // The default returns an empty list, never null, so callers can enumerate it without a
            // check.
            return new List<BackupEngineDataInfo>();
        }
        #endregion

        public virtual bool CheckForAutoAssignment()
        {
            return false;
        }

        public virtual ValidityStatusType HasWarningOrError()
        {
            return ValidityStatusType.Normal;
        }
      
        public void SetProjectStatus()
        {
            // NotApplicable is stored without publishing anything. Every other status is stored
            // and also published as a StatusChangeMessage on the message bus. In both cases the
            // progress state is then recomputed with a null item.
            ValidityStatusType validityStatus = HasWarningOrError();
            if (validityStatus == ValidityStatusType.NotApplicable)
            {
                ValidityStatus = ValidityStatusType.NotApplicable;
            }
            else
            {
                ValidityStatus = validityStatus;
                SvcExecutionContext.Current.ServiceHub.MessageBus.Publish(this, new StatusChangeMessage { ValidityStatus = validityStatus });
            }
            UpdateProgressState(null);
        }
        public abstract void UpdateChildrenProgressStateForMigration();

        /// <summary>
        /// Updates the state of the progress.
        /// </summary>
        /// <param name="item">The item.</param>
        public abstract void UpdateProgressState(object item);

        public virtual void AutoGenerateContainers(IList<Container> containers)
        {
        }

        public virtual bool ShowDataServerFoBuildOperation()
        {
            return false;
        }

        /// <summary>
        /// The default reports no impact for any key, including the default key of 0.
        /// </summary>
        public virtual bool IsImpactingP2P(long key = 0)
        {
            return false;
        }
    }
}
