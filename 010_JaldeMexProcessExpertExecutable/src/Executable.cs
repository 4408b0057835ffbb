/*
 * Models an executable in a project's topology and keeps its build state, progress state, validity
 * and persisted mapping lists in step. Those lists are service mappings to engines and handlers,
 * hardware mappings to devices, communication mappings between client and server resources,
 * peer-to-peer server channels, and the logical configuration sets the communication mappings
 * fill. Mapping changes go through AddMapping and RemoveMapping, which lock the entities involved,
 * mark the build out of date and refresh the progress state; the calling methods register or
 * release usage on devices, engines and handlers around them. SetBuiltState and
 * UpdateProgressState hold the shared state rules, and UpdateProgressState passes each result to
 * the parent group so the project's progress follows. Every persisted property setter compares
 * against the old value and reports real changes through OnModified, while Read and Write carry
 * identifier, description, build data and mappings through import and export.
 */
#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Core.Exceptions;
using JaldeMex.ProcessExpert.Core.Helper;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.Executable.Commands;
using JaldeMex.ProcessExpert.Executable.Queries;
using JaldeMex.ProcessExpert.Executable.Transient;
using JaldeMex.ProcessExpert.ExecutableBaseContract;
using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Repository;
using JaldeMex.ProcessExpert.Topology;
using JaldeMex.ProcessExpert.Topology.Queries;
using JaldeMex.ProcessExpert.Topology.Transient;
using JaldeMex.ProcessExpert.Executable.Notifications;
using System.Text.RegularExpressions;
using System.Globalization;
using System.Runtime.Remoting;

namespace JaldeMex.ProcessExpert.Executable
{
    /// <summary>
    /// Defines the <see cref="Executable" />.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Executable")]
    [Persistible]
    [SuppressMessage("PESRules.PESStyleRules", "SE3000:MaxClassPublicMethods", Justification = "Reviewed. Suppression is OK here.")]
    [SuppressMessage("PESRules.PESStyleRules", "SE2002:MaxEffectiveLines", Justification = "Suppression is OK here.")]
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "To reduce the conflicts between namespace and type Executable.")]
    public abstract class Executable : Topology.BaseEntity, IProgressable, IBuildable, IDeletable<Executable>, IDeletor<Mapping>, IUpdatable, IDeployable, IExecutable, IExecutableGroup
    {
        /// <summary>
        /// Defines the Parent.
        /// </summary>
        [Persistent]
        [DataMember(Name = "Parent")]
        private Reference<ExecutableGroup> parentReference;

        /// <summary>
        /// Defines the lastBuiltTime.
        /// </summary>
        [Persistent]
        private DateTime lastBuiltTime;

        /// <summary>
        /// Defines the buildState.
        /// </summary>
        [Persistent]
        private BuiltState builtState;

        /// <summary>
        /// Defines the executionDomain.
        /// </summary>
        [Persistent]
        private string executionDomain;

        /// <summary>
        /// Defines the isMapped.
        /// </summary>
        [Persistent]
        private bool isMapped;

        /// <summary>
        /// Defines the serviceMapping.
        /// </summary>
        [Persistent]
        [DataMember(Name = "ServiceMappings")]
        private References<ServiceMapping> serviceMappings;

        /// <summary>
        /// Defines the hardwareMapping.
        /// </summary>
        [Persistent]
        [DataMember(Name = "HardwareMappings")]
        private References<HardwareMapping> hardwareMappings;

        /// <summary>
        /// Defines the communicationMappings.
        /// </summary>
        [Persistent]
        [DataMember(Name = "CommunicationMappings")]
        private References<CommunicationMapping> communicationMappings;

        /// <summary>
        /// Defines the serverChannelMapping.
        /// </summary>
        [Persistent]
        [DataMember(Name = "ServerChannels")]
        private References<PeerToPeerCommunicationMapping> serverChannels;

        /// <summary>
        /// Defines the logicalConfigurations.
        /// </summary>
        [Persistent]
        [DataMember(Name = "LogicalConfigurations")]
        private References<LogicalConfigurationSet> logicalConfigurations;

        /// <summary>
        /// Defines the rebuild.
        /// </summary>
        [Persistent]
        private bool rebuild;

        /// <summary>
        /// Defines the toolIdentity.
        /// </summary>
        [Persistent]
        private string toolIdentity;

        /// <summary>
        /// Defines the signature.
        /// </summary>
        [Persistent]
        private string signature;

        /// <summary>
        /// Defines the ValidityStatus.
        /// </summary>
        [Persistent]
        private ValidityStatusType validityStatus;

        /// <summary>
        /// Defines the executableGuid.
        /// </summary>
        [Persistent]
        private Guid executableGuid;

        /// <summary>
        /// Defines the progressState.
        /// </summary>
        [Persistent]
        private string progressState;

        /// <summary>
        /// Defines the isConfigChangesDone.
        /// </summary>
        [Persistent]
        private bool isConfigurationChangesDone;

        /// <summary>
        /// Initializes a new instance of the <see cref="Executable"/> class.
        /// </summary>
        protected Executable()
        {
            // A fresh executable starts NotBuilt with empty mapping lists. Each list goes through
            // its private property setter, which wraps it in a References bound to this entity and
            // the property name. The mapping methods below rely on the backing fields never being
            // null.
            BuiltState = BuiltState.NotBuilt;
            IsMapped = false;
            ServiceMappings = new List<ServiceMapping>();
            CommunicationMappings = new List<CommunicationMapping>();
            ServerChannels = new List<PeerToPeerCommunicationMapping>();
            HardwareMappings = new List<HardwareMapping>();
            LogicalConfigurations = new List<LogicalConfigurationSet>();
            // A newly constructed object has Guid.Empty here, so it receives a random Guid.
            // SetExecutableGuid uses the same check, so neither path ever replaces an identity
            // that is already set.
            if (this.ExecutableGuid == Guid.Empty)
            {
                this.ExecutableGuid = Guid.NewGuid();
            }

            // With NotBuilt and no mappings, UpdateProgressState falls through to "Created".
            // Parent is not assigned yet at this point, so the parent-group update inside that
            // method is skipped.
            this.UpdateProgressState(this);
        }

        /// <summary>
        /// Defines an abstract method for Create Executable Hierarchy.
        /// </summary>
        /// <returns>Return <see cref="NodeItem" />.</returns>
        public abstract NodeItem CreateExportHierarchy();

        /// <summary>
        /// Defines an abstract method for Create Executable Record.
        /// </summary>
        /// <param name="executableNode">holds Node item.</param>
        /// <returns>
        /// Returns <see cref="ExecutableRecord" />.
        /// </returns>
        public abstract ExecutableRecord ExecutableRecord(NodeItem executableNode);

        /// <summary>
        /// Gets the ParentPath.
        /// </summary>
        public string ParentPath
        {
            get
            {
                // Built from the target project's identifier on each read, for example project
                // "P1" gives "P1\Executables". The executable must already belong to a group whose
                // TargetProject is set.
                return this.Parent.TargetProject.Identifier + @"\Executables";
            }
        }

        /// <summary>
        /// Create the Executable Guid.
        /// </summary>
        public void SetExecutableGuid()
        {
            // Idempotent: only an empty Guid is replaced. Calling this on an executable that
            // already has a Guid, from the constructor or from loaded data, leaves its identity
            // unchanged.
            if (this.ExecutableGuid == Guid.Empty)
            {
                this.ExecutableGuid = Guid.NewGuid();
            }
        }

        /// <summary>
        /// Gets EntityFullPath.
        /// </summary>
        public string EntityFullPath
        {
            get
            {
                // For example, project "P1" and identifier "Exec1" give "P1\Executables\Exec1".
                // This path is the entity string passed with every notification and transaction
                // record raised in this class.
                return this.ParentPath + @"\" + this.Identifier;
            }
        }

        /// <summary>
        /// Create the Deploy Containers.
        /// </summary>
        /// <param name="file">.</param>
        /// <returns>CommsMapping container/ null.</returns>
        public virtual IList<DeployContainer> GetDeployContainers(bool file)
        {
            // Returns null rather than an empty list, so callers must check for null. Derived
            // executables override this to supply containers.
            return null;
        }

        /// <summary>
        /// Defines the Parent.
        /// </summary>
        [Persistent]
        public ExecutableGroup Parent
        {
            get
            {
                // The persisted field holds a Reference, and this cast turns it into the group
                // entity it points at.
                return (ExecutableGroup)this.parentReference;
            }

            internal set
            {
                // The setter is internal, so only code in this assembly can re-parent an
                // executable. The comparison avoids raising OnModified when the same group is
                // assigned again.
                if (this.parentReference != value)
                {
                    var oldValue = (ExecutableGroup)this.parentReference; 
                    this.parentReference = value;
                    // OnModified gets the property name, new value, old value and true as the last
                    // argument. Most persisted setters below use the same shape, but Rebuild and
                    // ToolIdentity leave out the last argument and IsConfigurationChangesDone
                    // passes false.
                    this.OnModified("Parent", value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the lastBuiltTime.
        /// </summary>
        [Persistent]
        [DataMember]
        public DateTime LastBuiltTime
        {
            get
            {
                return this.lastBuiltTime;
            }

            set
            {
                // The equality guard turns reassignment of the same time into a no-op. For
                // example, ClearExecutableContent setting DateTime.MinValue on an already cleared
                // executable raises no change.
                if (this.lastBuiltTime != value)
                {
                    var oldValue = this.lastBuiltTime; 
                    this.lastBuiltTime = value;
                    this.OnModified("LastBuiltTime", value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the DeployableFileIdentifier.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Suppression is OK")]
        public virtual List<DeployableFileInfoHolder> DeployableFileIdentifier { get; protected set; }

        /// <summary>
        /// Gets or sets the buildState.
        /// </summary>
        [DataMember]
        [Persistent]
        public BuiltState BuiltState
        {
            get
            {
                return this.builtState;
            }

            // The setter is private, so outside code changes the state only through SetBuiltState.
            // That method applies the NotBuilt-to-OutOfDate rule and refreshes ProgressState.
            private set
            {
                if (this.builtState != value)
                {
                    var oldValue = this.builtState; 
                    this.builtState = value;
                    this.OnModified("BuiltState", value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the ExecutionDomain.
        /// </summary>
        [DataMember]
        [Persistent]
        public string ExecutionDomain
        {
            get
            {
                return this.executionDomain;
            }

            set
            {
                // A direct assignment only records the change. The Update method, when it edits
                // ExecutionDomain, also broadcasts an ExecutableTagCreated message to clients.
                if (this.executionDomain != value)
                {
                    var oldValue = this.executionDomain; 
                    this.executionDomain = value;
                    this.OnModified("ExecutionDomain", value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether IsMapped.
        /// </summary>
        [Persistent]
        [DataMember]
        public bool IsMapped
        {
            get
            {
                return this.isMapped;
            }

            set
            {
                // Set to true when a service mapping is created or read from an import. After a
                // service mapping is deleted it is recomputed from CheckServiceMapping.
                if (this.isMapped != value)
                {
                    var oldValue = this.isMapped; 
                    this.isMapped = value;
                    this.OnModified("IsMapped", value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the ServiceMappings.
        /// </summary>
        [Persistent]
        [ExposeAsReadOnly]
        public IList<ServiceMapping> ServiceMappings
        {
            get
            {
                // Each read wraps the live References in a new ReadOnlyCollection, so callers see
                // later changes but cannot add or remove entries. This class changes the list only
                // through the serviceMappings field.
                return new ReadOnlyCollection<ServiceMapping>(this.serviceMappings);
            }

            private set
            {
                // Comparison is by reference. A different list is wrapped in a fresh References
                // bound to this entity, while OnModified receives the raw new list and the
                // previous References.
                if (this.serviceMappings != value)
                {
                    var oldValue = this.serviceMappings; 
                    this.serviceMappings = new References<ServiceMapping>(value, this, "ServiceMappings");
                    this.OnModified("ServiceMappings", value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the MappedServiceHandlerKey.
        /// </summary>
        internal long MappedServiceHandlerKey { get; set; }

        /// <summary>
        /// Gets or sets the HardwareMappings.
        /// </summary>
        [Persistent]
        [ExposeAsReadOnly]
        public IList<HardwareMapping> HardwareMappings
        {
            get
            {
                // Uses the same read-only wrapping as ServiceMappings; hardware mappings are added
                // and removed only through the field.
                return new ReadOnlyCollection<HardwareMapping>(this.hardwareMappings);
            }

            private set
            {
                if (this.hardwareMappings != value)
                {
                    var oldValue = this.hardwareMappings; 
                    this.hardwareMappings = new References<HardwareMapping>(value, this, "HardwareMappings");
                    this.OnModified("HardwareMappings", value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the CommunicationMappings.
        /// </summary>
        [Persistent]
        [ExposeAsReadOnly]
        public IList<CommunicationMapping> CommunicationMappings
        {
            get
            {
                // Read-only wrapper as above; AddMapping and RemoveMapping change the underlying
                // communicationMappings field.
                return new ReadOnlyCollection<CommunicationMapping>(this.communicationMappings);
            }

            private set
            {
                if (this.communicationMappings != value)
                {
                    var oldValue = this.communicationMappings; 
                    this.communicationMappings = new References<CommunicationMapping>(value, this, "CommunicationMappings");
                    this.OnModified("CommunicationMappings", value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the ServerChannels.
        /// </summary>
        [Persistent]
        public IList<PeerToPeerCommunicationMapping> ServerChannels
        {
            get
            {
                // Unlike the three lists above, this returns the References itself.
                // ManageServerCommunicationMapping, DeleteServerCommunicationMapping and Evict
                // add, remove and clear channels directly through this property.
                return this.serverChannels;
            }

            private set
            {
                if (this.serverChannels != value)
                {
                    var oldValue = this.serverChannels; 
                    this.serverChannels = new References<PeerToPeerCommunicationMapping>(value, this, "ServerChannels");
                    this.OnModified("ServerChannels", value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the LogicalConfigurations.
        /// </summary>
        [Persistent]
        public IList<LogicalConfigurationSet> LogicalConfigurations
        {
            get
            {
                // Also exposed as a live list. GetLogicalConfigurationSet adds new sets to it on
                // demand, and the cleanup paths remove emptied sets from it. The setter is public,
                // and Read uses it to reset the list to empty.
                return this.logicalConfigurations;
            }

            set
            {
                if (this.logicalConfigurations != value)
                {
                    var oldValue = this.logicalConfigurations; 
                    this.logicalConfigurations = new References<LogicalConfigurationSet>(value, this, "LogicalConfigurations");
                    this.OnModified("LogicalConfigurations", value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether rebuild is needed.
        /// </summary>
        [Persistent]
        public bool Rebuild
        {
            get
            {
                return this.rebuild;
            }

            protected set
            {
                // True only when a change requires rebuilding an executable that was built before.
                // SetBuiltState(newValue, isRebuild) derives it, and RemoveMapping forces it to
                // true after removing a communication mapping.
                if (this.rebuild != value)
                {
                    var oldValue = this.rebuild; 
                    this.rebuild = value;
                    this.OnModified("Rebuild", value, oldValue);
                }
            }
        }

        /// <summary>
        /// Gets or sets ProjectIdentifier.
        /// </summary>
        [DataMember]
        public string ProjectIdentifier
        {
            get
            {
                // Read from the parent's target project each time. Any value assigned through the
                // private setter is discarded.
                return this.Parent.TargetProject.Identifier;
            }

            private set
            {
            }
        }

        /// <summary>
        /// Gets or sets LastProjectModifiedTime.
        /// </summary>
        [DataMember]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "The setter is not used anywhere in server but will be set in client.")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "source", Justification = "source not required but added becaue of structure of event subscriber")]
        public DateTime LastProjectModifiedTime
        {
            get
            {
                // Read from the target project's LastRefined each time. The private setter ignores
                // what it is given.
                return this.Parent.TargetProject.LastRefined;
            }

            private set
            {
            }
        }

        /// <summary>
        /// Gets or sets the toolIdentity.
        /// </summary>
        [Persistent]
        public string ToolIdentity
        {
            get
            {
                return this.toolIdentity;
            }

            set
            {
                if (this.toolIdentity != value)
                {
                    var oldValue = this.toolIdentity; 
                    this.toolIdentity = value;
                    this.OnModified("ToolIdentity", value, oldValue);
                }
            }
        }

        /// <summary>
        /// Gets or sets the signature.
        /// </summary>
        [Persistent]
        [DataMember]
        public string Signature
        {
            get
            {
                return this.signature;
            }

            private set
            {
                // Written only by UpdateSignature, which builds a new value through this private
                // setter.
                if (this.signature != value)
                {
                    var oldValue = this.signature; 
                    this.signature = value;
                    this.OnModified("Signature", value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the ValidityStatusType.
        /// </summary>
        [DataMember]
        [Persistent]
        public ValidityStatusType ValidityStatus
        {
            get
            {
                return this.validityStatus;
            }

            set
            {
                // Written by SetValidityStatus, SetErrorValidity and ClearValidityStatus.
                // SetValidityStatus also rolls the value up into the project's status.
                if (this.validityStatus != value)
                {
                    var oldValue = this.validityStatus; 
                    this.validityStatus = value;
                    this.OnModified("ValidityStatus", value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether IsFullDeploy.
        /// </summary>
        public bool IsFullDeploy { get; set; }

        /// <summary>
        /// Gets the ExecutableGuid.
        /// </summary>
        [DataMember]
        [Persistent]
        public Guid ExecutableGuid
        {
            get
            {
                return this.executableGuid;
            }

            protected set
            {
                // The setter is protected. The constructor and SetExecutableGuid assign it only
                // while it is still empty.
                if (this.executableGuid != value)
                {
                    var oldValue = this.executableGuid; 
                    this.executableGuid = value;
                    this.OnModified("ExecutableGuid", value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the progressState.
        /// </summary>
        [Persistent]
        [DataMember]
        public string ProgressState
        {
            get
            {
                return this.progressState;
            }

            set
            {
                // Holds an enum name as text, for example ExecutableProgressState.OutOfDate is
                // stored as "OutOfDate". UpdateProgressState is the writer in this class.
                if (this.progressState != value)
                {
                    var oldValue = this.progressState; 
                    this.progressState = value;
                    this.OnModified("ProgressState", value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Build the Executable Method.
        /// </summary>
        /// <returns>Return build Result.</returns>
        public virtual BuildResult Build()
        {
            // The base build does no work and returns an empty BuildResult; derived executables
            // override it.
            return new BuildResult();
        }

        /// <summary>
        /// Determines whether this instance can build.
        /// </summary>
        /// <param name="cannotReason">The cannot reason.</param>
        /// <returns><code>true</code> if this instance can build; otherwise, <code>false</code>.</returns>
        public virtual bool CanBuild(out string cannotReason)
        {
            // The base check always allows a build and returns an empty reason.
            cannotReason = string.Empty;
            return true;
        }

        /// <summary>
        /// Generates and builds this instance.
        /// </summary>
        /// <returns>Return build result.</returns>
        public virtual BuildResult BuildAll()
        {
            return new BuildResult();
        }

        /// <summary>
        /// Delete the Server Communication Mapping.
        /// </summary>
        /// <param name="mapping">Server Communication Mapping.</param>
        public void DeleteServerCommunicationMapping(PeerToPeerCommunicationMapping mapping)
        {
            // Locks this executable and then the root entity that owns the channel's server
            // resource before any configuration is touched.
            this.LockForModification(this.Identifier);
            var engine = ((ServerResource)mapping.Server).Parent.RootEntity;
            engine.LockForModification(engine.Identifier, "Communication Mapping");
            var serverResource = mapping.Server as ServerResource;
            if (serverResource != null)
            {
                // The configuration-set key is found inside a separate multi-commit context, where
                // the controller and this executable are reopened by key. Only the long key leaves
                // the closure, and the set is reopened by that key in the current context after
                // the scope is disposed.
                long equipmentConfigKey = 0;
                long resourceKey = serverResource.Key;
                long executablekey = this.Key;
                var context = SvcExecutionContext.Current.ServiceHub.CreateNewMultiCommitContextScope(this.Database, SvcExecutionContext.Current.Info);
                context.ExecuteTransaction(() =>
                {
                    ControllerBase controllerBase = (ControllerBase)SvcExecutionContext.Current.DataProvider.Open<ServerResource>(resourceKey).Parent.RootEntity;
                    var executable = SvcExecutionContext.Current.DataProvider.Open<Executable>(executablekey);
                    // The controller's Cpu is the owner, so the set found or created is the one
                    // that targets that CPU.
                    equipmentConfigKey = executable.GetLogicalConfigurationSet(controllerBase.Cpu).Key;
                });
                context.Dispose();
                var equipmentConfig = SvcExecutionContext.Current.DataProvider.Open<LogicalConfigurationSet>(equipmentConfigKey);
                // When no set comes back, nothing below runs and the channel stays in
                // ServerChannels.
                if (equipmentConfig != null)
                {
                    // First requires a server configuration that targets this server resource to
                    // exist in the set. If there is none, LINQ throws InvalidOperationException.
                    var serverConfiguration = equipmentConfig.Elements.OfType<ServerLogicalConfiguration>().First(c => c.Target == serverResource);
                    mapping.RemoveAllConfigurationFromServer(serverConfiguration);
                    this.ServerChannels.Remove(mapping);
                    // Cleanup cascades upward. An emptied server configuration is removed and
                    // evicted, and if the set is left with no elements, the set itself is removed
                    // from LogicalConfigurations and evicted.
                    if (serverConfiguration.IsEmpty())
                    {
                        equipmentConfig.RemoveConfigurationElement(serverConfiguration);
                        serverConfiguration.Evict();
                        if (!equipmentConfig.Elements.Any())
                        {
                            this.LogicalConfigurations.Remove(equipmentConfig);
                            equipmentConfig.Evict();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Updates the hardware mapping.
        /// </summary>
        /// <param name="hardwareMappings">The hardware mappings.</param>
        /// <param name="isImport">if true, import hardwaremapping.</param>
        internal void UpdateHardwareMapping(IList<UpdateMappingItem> hardwareMappings, bool isImport = false)
        {
            // Marks the build out of date first. An executable that was never built stays
            // NotBuilt, because SetBuiltState ignores the NotBuilt-to-OutOfDate change.
            this.SetBuiltState(BuiltState.OutOfDate);

            foreach (var hardwareMapping in hardwareMappings)
            {
                // Each item's device is locked before its mapping is looked up, so devices in
                // items with no matching mapping are still locked.
                hardwareMapping.Device.LockForModification(hardwareMapping.Device.Identifier, "Hardware Mapping");

                // Matches on the existing mapping's Key. Items whose HardwareMapping is null never
                // match and are skipped without a notification.
                var hMapping = this.hardwareMappings.FirstOrDefault(m => hardwareMapping.HardwareMapping != null && m.Key == hardwareMapping.HardwareMapping.Key);
                if (hMapping != null)
                {
                    // The old path is captured before Device and MappingInterface are overwritten,
                    // so the message can show both ends. For example, "Dev1_Rack.Slot1" to
                    // "Dev2_Rack.Slot2".
                    string oldFullPath = hMapping.Device.Identifier + "_" + this.MappingInterfaceFullPath(hMapping);
                    // OnMappingDeleted is called with forceDelete true, then the same mapping
                    // object is retargeted in place. Nothing is removed or re-added, so device
                    // usage registration is not changed here.
                    this.OnMappingDeleted(hMapping, true);
                    hMapping.Device = hardwareMapping.Device;
                    hMapping.MappingInterface = hardwareMapping.MappingInterface;

                    // The new path is built inline as ParentPath + "." + Identifier of the new
                    // interface. The old path uses MappingInterfaceFullPath, which falls back to
                    // this executable's identifier when ParentPath is empty.
                    string logMessage = string.Format(
                        CultureInfo.InvariantCulture,
                        "{0} updated for project facet {1} from {2} to {3}",
                        "Mapping",
                        hMapping.ProjectFacet.Identifier,
                        oldFullPath,
                        hardwareMapping.Device.Identifier + "_" + hardwareMapping.MappingInterface.ParentPath + "." + hardwareMapping.MappingInterface.Identifier);
                    // Import runs send the "Import Mappings" action and also write the message to
                    // the service logger. Interactive runs only send an "Update" notification.
                    NotificationHelper.SendNotification(isImport ? "Import Mappings" : "Update", this.EntityFullPath, logMessage, this.EntityType);
                    if (isImport)
                    {
                        SvcExecutionContext.Current.ServiceHub.Logger.Info(logMessage);
                    }
                }
            }
        }

        /// <summary>
        /// Updates the hardware mappings.
        /// </summary>
        /// <param name="hardwareMappings">The hardware mappings.</param>
        internal void UpdateHardwareMappings(IList<UpdateMappingItem> hardwareMappings)
        {
            // Works in three passes: collect old and new pairs, remove every old mapping, then add
            // every new one. All removals therefore finish before any replacement is added.
            this.SetBuiltState(BuiltState.OutOfDate);

            var oldMappingItems = new List<HardwareMapping>();
            var newMappingItems = new List<HardwareMapping>();
            foreach (var hardwareMapping in hardwareMappings)
            {
                var hMapping = this.hardwareMappings.FirstOrDefault(m => hardwareMapping.HardwareMapping != null && m.Key == hardwareMapping.HardwareMapping.Key);
                if (hMapping != null)
                {
                    // The replacement keeps the old assignment interface and project facet, and
                    // takes its device and mapping interface from the item. The old object is
                    // removed and evicted rather than edited.
                    var newHardwareMapping = new HardwareMapping
                    {
                        AssignmentInterface = hardwareMapping.HardwareMapping.AssignmentInterface,
                        ProjectFacet = hardwareMapping.HardwareMapping.ProjectFacet,
                        Device = hardwareMapping.Device,
                        MappingInterface = hardwareMapping.MappingInterface
                    };
                    // Both lists are filled in lockstep, so index i in oldMappingItems matches
                    // index i in newMappingItems in the logging loop below.
                    oldMappingItems.Add(hMapping);
                    newMappingItems.Add(newHardwareMapping);
                }
            }

            foreach (var mappingItem in oldMappingItems)
            {
                // RemoveMapping locks the device's root entity, releases device usage, marks the
                // build out of date and evicts the old mapping.
                mappingItem.Device.LockForModification(mappingItem.Device.Identifier, "Hardware Mapping");
                this.RemoveMapping(mappingItem);
            }

            foreach (var mappingItem in newMappingItems)
            {
                mappingItem.Device.LockForModification(mappingItem.Device.Identifier, "Hardware Mapping");
                // AddMapping appends to the hardware list and sets Parent. Device usage is
                // registered right after, separately.
                this.AddMapping(mappingItem);
                mappingItem.Device.RegisterUsage(this, "Hardware Mapping");
            }

            // Every pair is reported as an import, both as a notification and as a logger entry,
            // from the old device path to the new one.
            for (int i = 0; i < oldMappingItems.Count; i++)
            {
                string logMessage = string.Format(
                    CultureInfo.InvariantCulture,
                    "{0} updated for project facet {1} from {2} to {3}",
                    "Mapping",
                    newMappingItems[i].ProjectFacet.Identifier,
                    oldMappingItems[i].Device.Identifier + "_" + this.MappingInterfaceFullPath(oldMappingItems[i]),
                    newMappingItems[i].Device.Identifier + "_" + this.MappingInterfaceFullPath(newMappingItems[i]));
                NotificationHelper.SendNotification("Import Mappings", this.EntityFullPath, logMessage, this.EntityType);
                SvcExecutionContext.Current.ServiceHub.Logger.Info(logMessage);
            }

            // Refreshes progress once at the end. RemoveMapping has already refreshed it once for
            // each removal.
            this.UpdateProgressState(this);
        }

        /// <summary>
        /// Swaps the hardware mapping.
        /// </summary>
        /// <param name="firstMappingItem">The first mapping item.</param>
        /// <param name="secondMappingItem">The second mapping item.</param>
        /// <param name="isLog">if set to <c>true</c> [is log].</param>
        internal void SwapHardwareMapping(UpdateMappingItem firstMappingItem, UpdateMappingItem secondMappingItem, bool isLog = false)
        {
            // Both replacement mappings are built before either original is removed, so each one
            // captures its own assignment interface and project facet while the originals are
            // intact.
            this.SetBuiltState(BuiltState.OutOfDate);

            var firstMapping = this.GetHardwareMapping(firstMappingItem);
            var secondMapping = this.GetHardwareMapping(secondMappingItem);

            // Removes both originals, then adds both replacements. Each device releases usage and
            // then registers it again for its new mapping.
            this.RemoveMapping(firstMappingItem.HardwareMapping);
            this.RemoveMapping(secondMappingItem.HardwareMapping);

            this.AddMapping(firstMapping);
            firstMapping.Device.RegisterUsage(this, "Hardware Mapping");
            this.AddMapping(secondMapping);
            secondMapping.Device.RegisterUsage(this, "Hardware Mapping");

            // Describes the swap from the first facet's point of view: it moved from the second
            // mapping's device path to its own new one. The second message is the mirror. For
            // example, facet F1 moving from D2_x to D1_y.
            string logMessageForSwappedMapping1 = string.Format(
                    CultureInfo.InvariantCulture,
                    "{0} updated for project facet {1} from {2} to {3}",
                    "Mapping",
                    firstMapping.ProjectFacet.Identifier,
                    secondMapping.Device.Identifier + "_" + this.MappingInterfaceFullPath(secondMapping),
                    firstMapping.Device.Identifier + "_" + this.MappingInterfaceFullPath(firstMapping));
            NotificationHelper.SendNotification("Import Mappings", this.EntityFullPath, logMessageForSwappedMapping1, this.EntityType);

            string logMessageForSwappedMapping2 = string.Format(
                    CultureInfo.InvariantCulture,
                    "{0} updated for project facet {1} from {2} to {3}",
                    "Mapping",
                    secondMapping.ProjectFacet.Identifier,
                    firstMapping.Device.Identifier + "_" + this.MappingInterfaceFullPath(firstMapping),
                    secondMapping.Device.Identifier + "_" + this.MappingInterfaceFullPath(secondMapping));

            NotificationHelper.SendNotification("Import Mappings", this.EntityFullPath, logMessageForSwappedMapping2, this.EntityType);

            // Notifications are always sent; the two logger entries are written only when isLog is
            // true.
            if (isLog)
            {
                SvcExecutionContext.Current.ServiceHub.Logger.Info(logMessageForSwappedMapping1);
                SvcExecutionContext.Current.ServiceHub.Logger.Info(logMessageForSwappedMapping2);
            }
        }

        /// <summary>
        /// Gets the hardware mapping.
        /// </summary>
        /// <param name="mappingItem">The mapping item.</param>
        /// <returns>The new hardware mapping.</returns>
        private HardwareMapping GetHardwareMapping(UpdateMappingItem mappingItem)
        {
            // Builds a detached mapping that keeps the existing assignment interface and project
            // facet but uses the item's device and mapping interface. AddMapping attaches it
            // later.
            return new HardwareMapping
            {
                AssignmentInterface = mappingItem.HardwareMapping.AssignmentInterface,
                ProjectFacet = mappingItem.HardwareMapping.ProjectFacet,
                Device = mappingItem.Device,
                MappingInterface = mappingItem.MappingInterface
            };
        }

        /// <summary>
        /// Allows the Executables to decide if they should do something special when they are deploying to the specified IDeploymentService
        /// </summary>
        /// <param name="service">The service</param>
        /// <param name="connectionIpAddress">the IP address of the IDeploymentService where it wants to comunicate</param>
        /// <param name="startEngineAfterDeployment">if true, an stop-init-run command is sent.</param>
        public virtual void DeployService(IDeploymentService service, string connectionIpAddress, bool startEngineAfterDeployment)
        {
        }

        /// <summary>
        /// Gets the control module FileInfo. This module is the one to be deployed.
        /// </summary>
        public virtual FileInfo ExecutableXefFile
        {
            get { return null; }
        }

        /// <summary>
        /// Gets the Executable Identifier to emitt control, cxmm or cprop file.
        /// </summary>
        public virtual string ExecutableIdentifier { get; }

        /// <summary>
        /// Gets all the Engine Backup Contents.
        /// </summary>
        public virtual IList<Content> EngineBackupDataContents
        {
            // Returns a new empty list on each read; derived executables override this with their
            // backup contents.
            get { return new List<Content>(); }
        }

        /// <summary>
        /// Gets all IDeploymentSercives to which this Executable can be deployed to.
        /// </summary>
        public IList<IDeploymentService> DeployableServices
        {
            // Takes each service mapping's handler and keeps only those that implement
            // IDeploymentService. A new list is built on every read.
            get { return this.serviceMappings.Select(m => m.ServiceHandler).OfType<IDeploymentService>().ToList(); }
        }

        /// <summary>
        /// Gets all Communications Clients related to this Executable.
        /// </summary>
        /// <typeparam name="T">The type of the Client Resource.</typeparam>
        /// <returns>Returns a list with confgirable  Communications clients.</returns>
        public IList<T> GetCommunicationClients<T>()
            where T : ClientResource
        {
            // Only the first service mapping's engine is consulted. If there are no service
            // mappings, or that engine is not an IEthernetRoot, the result is an empty list.
            var communicationClients = new List<T>();
            var serviceMapping = this.serviceMappings.FirstOrDefault();
            var ethernetRoot = serviceMapping?.Engine as IEthernetRoot;
            if (ethernetRoot != null)
            {
                var clients = ethernetRoot.CommunicationResources.OfType<T>().ToList();
                foreach (var client in clients)
                {
                    var address = client.CommunicationSocket;
                    // A client is kept only if it has a socket, the socket address does not start
                    // with "0.", and some logical Ethernet network has a connection point on that
                    // exact socket. All networks are queried again for each client.
                    if (address != null && !address.Address.StartsWith("0.", StringComparison.OrdinalIgnoreCase) && SvcExecutionContext.Current.DataProvider.All<LogicalEthernetNetwork>().Any(e => e.ConnectionPoints.Any(c => c.CommunicationSocket == address)))
                    {
                        communicationClients.Add(client);
                    }
                }
            }

            return communicationClients;
        }

        /// <summary>
        /// Gets service handlers port information.
        /// </summary>
        /// <param name="engine">The engine.</param>
        /// <returns>Matrix of ServiceHandler and port.</returns>
        public static IDictionary<ServiceHandler, string> GetServiceHandlersPortInfo(IEngine engine)
        {
            // Engines that are not StationNode return null, not an empty dictionary, so callers
            // must check for null.
            if (!(engine is StationNode))
            {
                return null;
            }

            IDictionary<ServiceHandler, string> services = new Dictionary<ServiceHandler, string>();
            var dataProvider = SvcExecutionContext.Current.DataProvider;
            // The engine argument is used only for the type check. Handlers are collected from
            // every StationNode the data provider returns.
            foreach (var stationNode in dataProvider.All<StationNode>())
            {
                var securedServices = stationNode.ServiceHandlers.OfType<ISecuredServiceHandler>();
                // ports is reset for each station, so a port can appear once per station. Within
                // one station, secured handlers on ports "100", "100", "200" add entries for the
                // first and third only, and blank ports are skipped.
                var ports = new List<string>();
                foreach (var securedService in securedServices)
                {
                    ServiceHandler service = (ServiceHandler)securedService;
                    string port = service.GetPort();
                    if (!string.IsNullOrWhiteSpace(port) && !ports.Contains(port))
                    {
                        ports.Add(port);
                        services.Add(service, port);
                    }
                }
            }

            return services;
        }

        /// <summary>
        /// Gets the communication resources.
        /// </summary>
        /// <typeparam name="T">The type of the resorces.</typeparam>
        /// <param name="engine">The server.</param>
        /// <returns>Communication client resources.</returns>
        public static IList<T> GetCommunicationResourcesInConnectedNetwork<T>(IEngine engine)
        {
            // For an engine that is an EthernetBaseEntity, follows each of its sockets to the
            // connected logical network and collects resources from every root entity attached
            // there. The engine's own root is among them. Any other engine gives an empty list.
            IList<T> communicationResources = new List<T>();
            // Maps a root-entity key to the key of the first network it was processed on. It is
            // shared across all sockets so repeat visits can be detected.
            var ethernetNetworkProcessedRootEntityMapper = new Dictionary<long, long>();
            var connectedRootEntity = engine as EthernetBaseEntity;
            if (connectedRootEntity != null)
            {
                foreach (var ethernetSocket in connectedRootEntity.EthernetSockets)
                {
                    var ethernetNetwork = ethernetSocket.ConnectedNetwork;
                    if (ethernetNetwork != null)
                    {
                        foreach (var connectionPoint in ethernetNetwork.ConnectionPoints)
                        {
                            // Each connection point's socket is traced to its parent's root
                            // entity. Roots that are not EthernetBaseEntity arrive as null and the
                            // helper ignores them.
                            GetCommunicationResourcesFromConnectedRootEntity(connectionPoint.CommunicationSocket.Parent.RootEntity as EthernetBaseEntity, ethernetNetworkProcessedRootEntityMapper, communicationResources, ethernetNetwork);
                        }
                    }
                }
            }

            return communicationResources;
        }

        /// <summary>
        /// Gets the communication resources connected in the network of the ethernet socket.
        /// </summary>
        /// <typeparam name="T">The communication resource type</typeparam>
        /// <param name="connectedRootEntity">The connected root entity.</param>
        /// <param name="processedRootEntityNetworkMapper">The processed root entity and network mapper.</param>
        /// <param name="communicationResources">The communication resources.</param>
        /// <param name="ethernetNetwork">The ethernet network.</param>
        private static void GetCommunicationResourcesFromConnectedRootEntity<T>(
            EthernetBaseEntity connectedRootEntity,
            IDictionary<long, long> processedRootEntityNetworkMapper,
            IList<T> communicationResources,
            LogicalEthernetNetwork ethernetNetwork)
        {
            // On a first visit the helper records the network and adds the root's resources. A
            // later visit on a different network adds them again, and a later visit on the
            // recorded network adds nothing. For example, root R seen on N1, N1, N2 adds on the
            // first and third visits.
            if (connectedRootEntity != null)
            {
                long processedConnectedNetworkKey;
                if (processedRootEntityNetworkMapper.TryGetValue(connectedRootEntity.Key, out processedConnectedNetworkKey))
                {
                    if (processedConnectedNetworkKey != ethernetNetwork.Key)
                    {
                        communicationResources.AddRange(connectedRootEntity.GetCommunicationResourcesConnectedInNetwork<T>(ethernetNetwork));
                    }
                }
                else
                {
                    processedRootEntityNetworkMapper.Add(connectedRootEntity.Key, ethernetNetwork.Key);
                    communicationResources.AddRange(connectedRootEntity.GetCommunicationResourcesConnectedInNetwork<T>(ethernetNetwork));
                }
            }
        }

        /// <summary>
        /// Returns the list of capected servers, in the same network than the client.
        /// </summary>
        /// <typeparam name="T">The resource type.</typeparam>
        /// <param name="communicationClient">The client.</param>
        /// <returns>The list of capected servers.</returns>
        public static IList<T> GetCommunicationServers<T>(ClientResource communicationClient)
            where T : ServerResource
        {
            // Finds the first logical network with a connection point on the client's socket, then
            // collects servers of type T from the other devices on that network.
            var servers = new List<T>();

            // The client's parent is cast to Device so that its own sockets can be excluded below.
            Device device = (Device)communicationClient.Parent;

            var ethernetNetwork = SvcExecutionContext.Current.DataProvider.All<LogicalEthernetNetwork>().FirstOrDefault(e => e.ConnectionPoints.Any(c => c.CommunicationSocket == communicationClient.CommunicationSocket));

            if (ethernetNetwork != null)
            {
                foreach (var connectionPoint in ethernetNetwork.ConnectionPoints)
                {
                    EthernetSocket ethernetSocket = connectionPoint.CommunicationSocket;

                    // Skips sockets on the client's own device and sockets whose address starts
                    // with "0.". Each remaining device is asked for resources of type T that match
                    // this socket and client.
                    if (ethernetSocket.Parent != device && !ethernetSocket.Address.StartsWith("0.", StringComparison.OrdinalIgnoreCase))
                    {
                        var deviceOfServer = ethernetSocket.Parent;
                        servers.AddRange(deviceOfServer.GetPhysicalResourcesForCommunicationMapping<T>(ethernetSocket, communicationClient));
                    }
                }
            }

            // Distinct removes servers that were reached through more than one socket.
            return servers.Distinct().ToList();
        }

        /// <summary>
        /// Use this method to perform any operation prior to installation or to create prerequisites for installation.
        /// Implementation is needed by objects that need to perform any prerequisite operation before Installation/Deployment
        /// </summary>
        /// <param name="entity">this gives the entity for which actions needs to be performed</param>
        /// <param name="entityType">this gives the entitytype for which actions needs to be performed, for ex. IVC, TP</param>
        public virtual void PrerequisiteActionOnDeployable(string entity, string entityType)
        {
            return;
        }

        /// <summary>
        /// The communications mapping is only related with the executable container, but this could have affects over other engine containers.
        /// This method allows executables to handle it.
        /// </summary>
        /// <param name="engine">The target engine.</param>
        /// <param name="serverResource">The server resource removed.</param>
        public virtual void HandleCommunicationMappingsOfRelatedEntities(TopologyRootEntity engine, IoDeviceServer serverResource)
        {
            return;
        }

        /// <summary>
        /// Read the element from the Export.
        /// </summary>
        /// <param name="reader">The reader.</param>
        public override void Read(IReader reader)
        {
            // Base fields are read first. The communication and logical configuration lists are
            // then reset to empty, so imported records are replayed onto a clean state.
            base.Read(reader);
            this.CommunicationMappings = new List<CommunicationMapping>();
            this.LogicalConfigurations = new List<LogicalConfigurationSet>();
            string identifier = reader.Read<string>("Identifier");
            // Strips all whitespace from the imported identifier, for example "My Exec 1" becomes
            // "MyExec1".
            this.Identifier = Regex.Replace(identifier, @"\s+", string.Empty);
            this.Description = reader.Read<string>("Description");
            this.BuiltState = reader.Read<BuiltState>("BuiltState");
            this.ExecutionDomain = reader.Read<string>("ExecutionDomain");
            this.LastBuiltTime = reader.Read<DateTime>("LastBuiltTime");
            // Downgrades the restored state. A stored Built becomes OutOfDate with Rebuild true, a
            // stored OutOfDate stays OutOfDate with Rebuild true, and a stored NotBuilt stays
            // NotBuilt with Rebuild false.
            this.SetBuiltState(BuiltState.OutOfDate, true);
            // Missing service mapping data becomes an empty list, and the setter wraps it in a new
            // References.
            this.ServiceMappings = reader.Read<IList<ServiceMapping>>("ServiceMappings") ?? new List<ServiceMapping>();
            // Each imported service mapping is reparented to this executable and registers usage
            // on its engine and service handler. IsMapped ends true if at least one mapping was
            // read.
            this.serviceMappings.ForEach(
                x =>
                    {
                        x.Parent = this;
                        this.IsMapped = true;
                        ((TopologyRootEntity)x.Engine).RegisterUsage("Service Mapping");
                        x.ServiceHandler.RegisterUsage(this, "Service Mapping");
                    });
            // Communication mappings are read as records, not entities, and replayed through
            // InternalizeCommunicationMappings, which creates the live mappings and client
            // configurations.
            IList<CommunicationMappingRecord> communicationMappingRecords = reader.ReadCollectionByType<IList<CommunicationMappingRecord>>("CommunicationMappings") ?? new List<CommunicationMappingRecord>();
            this.InternalizeCommunicationMappings(communicationMappingRecords);
            // Hardware mappings are read last. Each one is reparented to this executable and
            // registers usage on its device.
            this.HardwareMappings = reader.Read<IList<HardwareMapping>>("HardwareMappings") ?? new List<HardwareMapping>();
            this.hardwareMappings.ForEach(
                s =>
                    {
                        s.Parent = this;
                        s.Device.RegisterUsage(this, "Hardware Mapping");
                    });
        }

        /// <summary>
        /// Export the element to the file.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public override void Write(IWriter writer)
        {
            // Writes the keys that Read expects, in the same order. Communication mappings are
            // first converted to records by BuildCommunicationMappingsForExternalize.
            base.Write(writer);
            writer.Write("Identifier", this.Identifier);
            writer.Write("Description", this.Description);
            writer.Write<BuiltState>("BuiltState", this.BuiltState);
            writer.Write("ExecutionDomain", this.ExecutionDomain);
            writer.Write("LastBuiltTime", this.LastBuiltTime);
            writer.Write<IList<ServiceMapping>>("ServiceMappings", this.serviceMappings);
            var builtCommunicationMappingRecords = this.BuildCommunicationMappingsForExternalize();
            writer.WriteCollectionByType<List<CommunicationMappingRecord>>("CommunicationMappings", builtCommunicationMappingRecords);
            writer.Write<IList<HardwareMapping>>("HardwareMappings", this.hardwareMappings);
        }

        /// <summary>
        /// Builds the communication mappings that will be used in the externalization process.
        /// </summary>
        /// <returns>The records as list.</returns>
        protected virtual List<CommunicationMappingRecord> BuildCommunicationMappingsForExternalize()
        {
            // Exports only MbtcpCommunicationMapping instances, each wrapped in an
            // MbtcpCommunicationMappingRecord. Other mapping types are not written unless an
            // override adds them.
            return this.communicationMappings.OfType<MbtcpCommunicationMapping>().Select(mappingInfo => new MbtcpCommunicationMappingRecord(mappingInfo)).Cast<CommunicationMappingRecord>().ToList();
        }

        /// <summary>
        /// Internalizes the communication mappings for entities.
        /// </summary>
        /// <param name="communicationMappingRecords">The communication mapping records.</param>
        protected virtual void InternalizeCommunicationMappings(IList<CommunicationMappingRecord> communicationMappingRecords)
        {
            // Each record imports itself against this executable, and every message it returns is
            // logged. Its MappingInformation is then applied through ManageCommunicationMapping,
            // which creates the mapping and the client configuration.
            foreach (var modbusTcpMappingRecord in communicationMappingRecords.OfType<MbtcpCommunicationMappingRecord>())
            {
                modbusTcpMappingRecord.Import(this).ForEach(info => SvcExecutionContext.Current.ServiceHub.Logger.Info(info));
                this.ManageCommunicationMapping(modbusTcpMappingRecord.MappingInformation);
            }
        }

        /// <summary>
        /// Gets or sets the CommunicationModule_FileInfo.
        /// </summary>
        [DataMember]
        public virtual FileInfo CommunicationModuleFileInfo
        {
            get
            {
                return null;
            }

            set
            {
            }
        }

        /// <summary>
        /// Gets the folder containers deployed with FolderType and Path.
        /// </summary>
        /// <param name="containers">The list of containers.</param>
        /// <returns>List of FolderChildren.</returns>
        public virtual IList<FolderChildren> FetchDeployedProjectFolderContainerInfo(IList<string> containers)
        {
            return null;
        }

        /// <summary>
        /// Adds the backup data.
        /// </summary>
        /// <param name="info">The information.</param>
        /// <param name="backupDataFile">The backup data file.</param>
        public void AddBackupData(BackupEngineDataInfo info, string backupDataFile)
        {
            // Backup data is stored on the parent's target project; this method and the two after
            // it forward there.
            this.Parent.TargetProject.AddBackupData(info, backupDataFile);
        }

        /// <summary>
        /// Removes the backup data.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        public void RemoveBackupData(string fileName)
        {
            this.Parent.TargetProject.RemoveBackupData(fileName);
        }

        /// <summary>
        /// Finds all backup data.
        /// </summary>
        public IList<BackupEngineDataInfo> FindAllBackupDataInfo()
        {
            return this.Parent.TargetProject.FindAllBackupDataInfo();
        }

        /// <summary>
        /// Returns target project of the executable
        /// </summary>
        public virtual IEntity TargetProject { get { return null; } }

        /// <summary>
        /// Gets the mapped controllers.
        /// </summary>
        /// <returns>List of strings containing controller names.</returns>
        public virtual IList<string> GetMappedControllers()
        {
            return new List<string>();
        }

        /// <summary>
        /// Determines whether [is controller mapped with executable] [the specified controller name].
        /// </summary>
        /// <param name="controllerName">Name of the controller.</param>
        /// <returns>bool.</returns>
        public virtual bool IsControllerMappedWithExecutable(string controllerName)
        {
            return false;
        }

        /// <summary>
        /// check if service mapped to executable.
        /// </summary>
        /// <returns>bool.</returns>
        public virtual bool CheckServiceMapping()
        {
            // True when at least one service mapping exists. DeleteServiceMapping uses it to
            // recompute IsMapped.
            if (!this.serviceMappings.Any())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Gets the data servers.
        /// </summary>
        /// <param name="isContextMenu">if set to <c>true</c> [is context menu].</param>
        /// <returns>List.</returns>
        public virtual List<string> GetDataServers(bool isContextMenu)
        {
            return null;
        }

        /// <summary>
        /// Determines whether [is engine mapped to controller and deployed].
        /// </summary>
        /// <returns>bool.</returns>
        public virtual bool IsEngineMappedToControllerAndDeployed()
        {
            return false;
        }

        /// <summary>
        /// Gets the configured data server key.
        /// </summary>
        /// <param name="identifier">The identifier.</param>
        /// <returns>long.</returns>
        public virtual long GetConfiguredDataServerKey(string identifier)
        {
            return 0L;
        }

        /// <summary>
        /// Gets the mapped engine keys.
        /// </summary>
        /// <returns>List.</returns>
        public IList<long> GetMappedEngineKeys()
        {
            // Null mappings and mappings without an engine are skipped. If two mappings share an
            // engine, its key appears twice.
            var keyList = new List<long>();
            foreach (var serviceMapping in this.serviceMappings)
            {
                if (serviceMapping?.Engine != null)
                {
                    keyList.Add(serviceMapping.Engine.Key);
                }
            }

            return keyList;
        }

        /// <summary>
        /// Acquires the view lock.
        /// </summary>
        /// <param name="purpose">The purpose.</param>
        /// <param name="isManageP2P">if set to <c>true</c> [is manage p2 p].</param>
        public virtual void AcquireViewLock(string purpose, bool isManageP2P)
        {
        }

        /// <summary>
        /// Release the lock acquired.
        /// </summary>
        public virtual void ReleaseAcquiredViewLock()
        {
        }

        /// <summary>
        /// Acquires lock for modification.
        /// </summary>
        /// <param name="purpose">The purpose.</param>
        public virtual void AcquireLockForModification(string purpose)
        {
        }

        /// <summary>
        /// Deletes the communication mapping.
        /// </summary>
        /// <param name="mappingInfo">The mapping information.</param>
        internal void DeleteCommunicationMapping(IList<CommunicationMappingInfo> mappingInfo)
        {
            // For each info, looks up the matching mapping, peer-to-peer or plain. Infos with no
            // match are ignored and leave the build state unchanged.
            this.LockForModification(this.Identifier);

            foreach (var communicationMappingInfo in mappingInfo)
            {
                var communicationMapping = this.GetCommunicationMapping(communicationMappingInfo);
                if (communicationMapping != null)
                {
                    var client = communicationMappingInfo.Client as ClientResource;
                    var server = communicationMappingInfo.Server as ServerResource;
                    // When the client and server are typed resources, only the client's
                    // configuration is updated from the info. The whole mapping is deleted once it
                    // reports empty, so a partial removal keeps the mapping.
                    if (client != null && server != null)
                    {
                        var equipmentConfig = this.GetLogicalConfigurationSet(client.Parent);
                        // First throws if the client has no configuration in its equipment set.
                        var clientConfig = equipmentConfig.Elements.OfType<ClientLogicalConfiguration>().First(c => c.Target == client);
                        communicationMappingInfo.ClientConfig = clientConfig;
                        communicationMapping.UpdateCommunicationConfiguration(communicationMappingInfo);
                        if (communicationMapping.IsEmpty(communicationMappingInfo))
                        {
                            this.DeleteCommunicationMapping(communicationMapping);
                        }
                    }
                    else
                    {
                        // Without a typed client and server pair, the mapping is deleted outright.
                        this.DeleteCommunicationMapping(communicationMapping);
                    }

                    // Rebuild becomes true only if the executable had been built before.
                    this.SetBuiltState(BuiltState.OutOfDate, true);
                }
            }
        }

        /// <summary>
        /// Gets the server resource from communication mapping information.
        /// </summary>
        /// <param name="mappingInfo">Communication mappings.</param>
        /// <returns>Server resource name.</returns>
        public virtual string GetServerResourceFromCommunicationMappingInfo(CommunicationMappingInfo mappingInfo)
        {
            // Returns the identifier of the server resource's parent. The info's Server must be a
            // PhysicalResource, or the cast throws.
            return ((PhysicalResource)mappingInfo.Server).Parent.Identifier;
        }

        /// <summary>
        /// Deletes the communication mapping.
        /// </summary>
        /// <param name="mapping">The mapping.</param>
        /// <exception cref="ServerException">Only one configuration must be allowed.</exception>
        public void DeleteCommunicationMapping(CommunicationMapping mapping)
        {
            // Locks this executable and the root entity that owns the server resource before
            // anything is changed.
            this.LockForModification(this.Identifier);
            var serverEntity = ((ServerResource)mapping.Server).Parent.RootEntity;
            serverEntity.LockForModification(serverEntity.Identifier, "Communication Mapping");
            var clientResource = mapping.Client as ClientResource;
            var serverResource = mapping.Server as ServerResource;
            // Decides whether client usage is released at the end. It stays true when the client's
            // parent has no equipment set, turns false once a set exists, and turns true again
            // only if the client's configuration ends up empty and is removed.
            bool hasToBeDisconnected = true;
            if (clientResource != null && serverResource != null)
            {
                var equipmentConfig = this.LogicalConfigurations.FirstOrDefault(c => c.Target == clientResource.Parent);
                if (equipmentConfig != null)
                {
                    hasToBeDisconnected = false;
                    var configs = equipmentConfig.Elements.OfType<ClientLogicalConfiguration>().Where(c => c.Target == clientResource).ToList();
                    // More than one configuration for one client resource breaks the
                    // one-configuration-per-client rule. This aborts with ServerException before
                    // the set or the mappings are changed.
                    if (configs.Count > 1)
                    {
                        throw new ServerException("More than one configuration was found for the given ClientResource");
                    }

                    if (configs.Count == 1)
                    {
                        // Strips what this mapping contributed to the client configuration, then
                        // removes scanner blocks whose source targets this server.
                        mapping.RemoveAllConfigurationFromClient(configs.First());
                        RemoveScannerItemsForMigration(serverResource, configs.First() as MbTcpClientConfiguration);

                        if (configs.First().IsEmpty())
                        {
                            hasToBeDisconnected = true;
                            // Evicts the emptied client configuration. If the set has no elements
                            // left, the set is removed and evicted as well.
                            this.RemoveElement(equipmentConfig, configs);
                        }
                    }
                }
            }

            // Hardware mappings whose device belongs to the same root entity as the server are
            // removed with this mapping. OnMappingDeleted runs after each removal, with
            // forceDelete false.
            var deletingHardwareMappings = this.hardwareMappings.Where(m => ((Equipment)m.Device).RootEntity == serverEntity).ToList();
            foreach (var deletingHardwareMapping in deletingHardwareMappings)
            {
                this.RemoveMapping(deletingHardwareMapping);
                this.OnMappingDeleted(deletingHardwareMapping, false);
            }

            // Evicts the mapping and marks the build out of date with Rebuild true. The mapping's
            // Client and Server are still read below to release usage.
            this.RemoveMapping(mapping);
            if (hasToBeDisconnected)
            {
                ((Entity)mapping.Client).UnregisterUsage(this);
            }

            // IoDevice mappings also registered a secondary server and up to two target service
            // handlers, so each one present is released here.
            var ioDeviceCommunicationMapping = mapping as IoDeviceCommunicationMapping;
            if (ioDeviceCommunicationMapping != null)
            {
                ((Entity)ioDeviceCommunicationMapping.SecondaryServer).UnregisterUsage(this);
                var targetServiceHandler = ioDeviceCommunicationMapping.TargetServiceHandler;
                if (targetServiceHandler != null)
                {
                    targetServiceHandler.UnregisterUsage(this);
                }

                var targetSecondaryServiceHandler = ioDeviceCommunicationMapping.TargetSecondaryServiceHandler;
                if (targetSecondaryServiceHandler != null)
                {
                    targetSecondaryServiceHandler.UnregisterUsage(this);
                }
            }

            ((Entity)mapping.Server).UnregisterUsage(this);
            // The server root entity's usage is released unless that entity is already marked
            // deleted.
            if (serverEntity.CommitState != EntityState.Deleted)
            {
                serverEntity.UnregisterUsage("Communication Mapping");
            }
        }

        /// <summary>
        /// Removes the scanner items for migration.
        /// </summary>
        /// <param name="serverResource">The server resource.</param>
        /// <param name="modbusTcpClientConfig">The modbus TCP client configuration.</param>
        private static void RemoveScannerItemsForMigration(ServerResource serverResource, MbTcpClientConfiguration modbusTcpClientConfig)
        {
            // Null when the client configuration is not an MbTcpClientConfiguration; then no
            // scanner items are removed.
            if (modbusTcpClientConfig != null)
            {
                modbusTcpClientConfig.LockForModification(modbusTcpClientConfig.Identifier);
                // The blocks are copied with ToList before removal, so the loop does not change
                // the collection it is walking.
                var scannerBlcoks = modbusTcpClientConfig.IoScannerItems.OfType<ClientIoScannerBlock>().Where(p => p.Source.Owner.Target == serverResource).ToList();

                foreach (var scannerBlock in scannerBlcoks)
                {
                    modbusTcpClientConfig.RemoveIoScannerItem(scannerBlock);
                }
            }
        }

        /// <summary>
        /// Removes the element.
        /// </summary>
        /// <param name="equipmentConfig">The equipment configuration.</param>
        /// <param name="configs">The configs.</param>
        private void RemoveElement(LogicalConfigurationSet equipmentConfig, IList<ClientLogicalConfiguration> configs)
        {
            // configs holds exactly one element here, because the caller has already checked the
            // count.
            equipmentConfig.RemoveConfigurationElement(configs.First());
            configs.First().Evict();
            if (!equipmentConfig.Elements.Any())
            {
                this.LogicalConfigurations.Remove(equipmentConfig);
                equipmentConfig.Evict();
            }
        }

        /// <summary>
        /// Deletes the Server communication mapping.
        /// </summary>
        /// <param name="info">CommunicationMappingInfo info.</param>
        internal void DeleteServerCommunicationMapping(CommunicationMappingInfo info)
        {
            this.LockForModification(this.Identifier);

            // Matches a channel by client, server and the key of the client executable that owns
            // it.
            var mapping = this.ServerChannels.FirstOrDefault(m => m.Client == info.Client && m.Server == info.Server && m.Parent.Key == info.ClientExecutableKey);

            if (mapping != null)
            {
                var serverResource = info.Server as ServerResource;
                if (serverResource != null)
                {
                    var controller = serverResource.Parent.RootEntity;
                    // The server's root entity is cast to ControllerBase. Its CPU owns the set
                    // that holds the server configuration.
                    var equipmentConfig = this.GetLogicalConfigurationSet(((ControllerBase)controller).Cpu);
                    var serverConfig = equipmentConfig.Elements.OfType<ServerLogicalConfiguration>().First(c => c.Target == serverResource);
                    info.ServerConfig = serverConfig;
                    // The server resource first updates its configuration from the info. The
                    // channel is deleted only if it then reports empty for this info.
                    serverResource.UpdateCommunicationConfiguration(info);
                    
                    if (mapping.IsEmpty(info))
                    {
                        this.DeleteServerCommunicationMapping(mapping);
                    }

                    this.SetBuiltState(BuiltState.OutOfDate, true);
                }
            }
        }

        /// <summary>
        /// Update the Progress State of the Executable.
        /// </summary>
        /// <param name="item">The Executable Item.</param>
        public virtual void UpdateProgressState(object item)
        {
            // Priority order is Built, then OutOfDate, then any hardware or communication mapping,
            // then any service mapping, else Created. For example, NotBuilt with one service
            // mapping gives "ServiceMapped", and after CreateHardwareMapping adds a hardware
            // mapping it gives "HardwareOrCommunicationMapped".
            if (this.BuiltState == BuiltState.Built)
            {
                this.ProgressState = ExecutableProgressState.Built.ToString();
            }
            else if (this.BuiltState == BuiltState.OutOfDate)
            {
                this.ProgressState = ExecutableProgressState.OutOfDate.ToString();
            }
            else if (this.hardwareMappings.Count > 0 || this.communicationMappings.Count > 0)
            {
                this.ProgressState = ExecutableProgressState.HardwareOrCommunicationMapped.ToString();
            }
            else if (this.serviceMappings.Count > 0)
            {
                this.ProgressState = ExecutableProgressState.ServiceMapped.ToString();
            }
            else
            {
                this.ProgressState = ExecutableProgressState.Created.ToString();
            }

            // The parent group then recomputes the project's progress. This is skipped while the
            // executable has no group or the group has no project.
            if (this.Parent != null && this.Parent.TargetProject != null)
            {
                this.Parent.UpdateProjectProgressState(this);
            }
        }

        /// <summary>
        /// Gets the deletor.
        /// </summary>
        /// <returns>ExecutableGroup.</returns>
        public IDeletor<Executable> GetDeletor()
        {
            // The parent group acts as the deletor, so deletion requests for this executable go
            // through the group.
            return this.Parent;
        }

        /// <summary>
        /// Gets the confirmation message to be displayed before actual delete operation is performed.
        /// </summary>
        /// <returns>The confirmation message.</returns>
        public string ConfirmationMessage()
        {
            // For example, "Are you sure you want to delete Exec1?".
            return string.Format(CultureInfo.InvariantCulture, "Are you sure you want to delete {0}?", this.Identifier);
        }

        /// <summary>
        /// Determines whether this instance can update the specified args.
        /// </summary>
        /// <param name="args">The <see cref="UpdateArgs"/> instance containing the event data.</param>
        /// <param name="reasonNotUpdate">The reason not update.</param>
        /// <returns><code>true</code> if this instance can update the specified args; otherwise, <code>false</code>.</returns>
        public virtual bool CanUpdate(UpdateArgs args, out string reasonNotUpdate)
        {
            reasonNotUpdate = string.Empty;
            return true;
        }

        /// <summary>
        /// Sets the state of the built.
        /// </summary>
        /// <param name="newValue">The new value.</param>
        /// <param name="isRebuild">if set to <c>true</c> [is rebuild].</param>
        public void SetBuiltState(BuiltState newValue, bool isRebuild)
        {
            // Rebuild is computed before the state changes. It is true only when requested and the
            // current state is not NotBuilt: Built with isRebuild true gives true, and NotBuilt
            // gives false whatever is passed.
            this.Rebuild = isRebuild && this.BuiltState != BuiltState.NotBuilt;
            this.SetBuiltState(newValue);
        }

        /// <summary>
        /// Occurs the generated event after when identifier changes.
        /// </summary>
        /// <param name="propName">Name of the prop.</param>
        /// <param name="newValue">The new value.</param>
        protected override void OnIdentifierChanging(string propName, string newValue)
        {
            switch (propName)
            {
                case "Identifier":
                    // Checks run only when an identifier already exists and the new value differs
                    // ignoring case. The first assignment and a case-only rename skip validation.
                    if (!string.IsNullOrEmpty(this.Identifier) && !string.Equals(this.Identifier, newValue, StringComparison.OrdinalIgnoreCase))
                    {
                        string errorMessage;
                        if (this.Parent != null)
                        {
                            // Uniqueness is checked among the parent group's executables. Each
                            // failed rule sends an "Update" notification describing the rejection
                            // before it throws.
                            if (!newValue.IsUnique(this.Parent.Executables, c => c.Identifier, out errorMessage))
                            {
                                NotificationHelper.SendNotification(
                                "Update",
                                this.EntityFullPath,
                                string.Format(
                                    CultureInfo.InvariantCulture,
                                    "{0} ({1}) is  not updated - {2}",
                                    newValue,
                                    "Identifier",
                                    "Identifier is not unique."),
                                this.EntityType);

                                throw new IdentifierNotValidException(this, errorMessage);
                            }
                        }

                        // Rules are checked in order: uniqueness, special characters, empty value,
                        // then length. Only the first failing rule is reported.
                        if (newValue.ContainsSpecialCharacter(true))
                        {
                            NotificationHelper.SendNotification(
                                "Update",
                                this.EntityFullPath,
                                string.Format(
                                    CultureInfo.InvariantCulture,
                                    "{0} ({1}) is  not updated - {2}",
                                    newValue,
                                    "Identifier",
                                    "Special characters except '_' are not allowed."),
                                this.EntityType);

                            throw new IdentifierNotValidException(this, "Special characters except '_' are not allowed.");
                        }

                        if (string.IsNullOrEmpty(newValue))
                        {
                            NotificationHelper.SendNotification(
                                "Update",
                                this.EntityFullPath,
                                string.Format(
                                    CultureInfo.InvariantCulture,
                                    "{0} ({1}) is  not updated - {2}",
                                    newValue,
                                    "Identifier",
                                    "Identifier cannot be empty."),
                                this.EntityType);

                            throw new IdentifierNotValidException(this, "Identifier cannot be empty.");
                        }

                        // Identifiers longer than Constants.IdentifierAllowedLength are rejected;
                        // one exactly that long is accepted.
                        if (newValue.Length > Constants.IdentifierAllowedLength)
                        {
                            errorMessage = string.Format(
                                CultureInfo.CurrentCulture,
                                "Identifier length must be less then or equal to '{0}' characters.",
                                Constants.IdentifierAllowedLength);
                            NotificationHelper.SendNotification(
                                "Update",
                                this.EntityFullPath,
                                string.Format(
                                    CultureInfo.InvariantCulture,
                                    "{0} ({1}) is  not updated - {2}",
                                    newValue,
                                    "Identifier",
                                    errorMessage),
                                this.EntityType);

                            throw new IdentifierNotValidException(this, errorMessage);
                        }
                    }

                    break;
                case "Description":
                    break;
                default:
                    // Any property name other than Identifier or Description throws
                    // NotImplementedException.
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Updates the specified update argument.
        /// </summary>
        /// <param name="args">The update args.</param>
        /// <exception cref="NotImplementedException">Thrown when a PropName is not supported.</exception>
        public virtual void Update(UpdateArgs args)
        {
            // The new value is trimmed and applied to the property named by args.Expression.
            // identifierValue captures the name before a possible rename, so the change
            // notification uses the old identifier.
            this.LockForModification(this.Identifier, "editing the properties");
            string descriptionValue = args.NewValue.ToString().Trim();
            string identifierValue = this.Identifier;
            ActionData actionData = new ActionData() 
            { 
                Entity = this.EntityFullPath, 
                EntityType = this.EntityType, 
                NewValue = descriptionValue,
            };

            // Changes happen inside a TransactionRecord that is marked Complete only after the
            // notification. An exception from a setter leaves it incomplete when it is disposed.
            using (TransactionRecord transaction = new TransactionRecord(
                    "Update",
                    this.EntityFullPath,
                    string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Update", "Executable"),
                    this.EntityType))
            {
                switch (args.Expression)
                {
                    case "Description":
                        actionData.Attribute = "Description";
                        actionData.OldValue = this.Description;
                        this.Description = descriptionValue;
                        break;
                    case "Identifier":
                        actionData.Attribute = "Identifier";
                        actionData.OldValue = this.Identifier;
                        this.Identifier = descriptionValue;
                        break;
                    case "ExecutionDomain":
                        actionData.Attribute = "Executable Domain";
                        actionData.OldValue = this.ExecutionDomain;
                        this.ExecutionDomain = descriptionValue;
                        // Changing ExecutionDomain also broadcasts an ExecutableTagCreated message
                        // to all clients, carrying the new domain name and this database.
                        var message = new ExecutableTagCreated()
                        {
                            IsToAll = true,
                            TagName = descriptionValue,
                            System = this.Database
                        }; 
                        SvcExecutionContext.Current.NotifyClient(message, true);
                        break;
                    default:
                        // Unsupported expressions throw before any notification, so Complete is
                        // never set.
                        throw new NotImplementedException();
                }

                NotificationHelper.SendPropertyChangeNotificationWithAttribute(actionData, identifierValue);

                transaction.Complete = true;
            }
        }

        /// <summary>
        /// Evicts this entity from the database
        /// </summary>
        public override void Evict()
        {
            this.LockForDeletion(this.Identifier);
            // Walks a ToList copy, because deleting a service mapping can change serviceMappings
            // while the loop runs.
            foreach (var serviceMapping in this.serviceMappings.ToList())
            {
                serviceMapping.GetDeletor().Delete(serviceMapping);
            }

            // The remaining lists are cleared without evicting their items before the base
            // eviction runs.
            this.hardwareMappings.Clear();
            this.communicationMappings.Clear();
            this.ServerChannels.Clear();
            this.serviceMappings.Clear();
            base.Evict();
        }

        /// <summary>
        /// Deletes the specified item.
        /// </summary>
        /// <param name="item">The item to delete.</param>
        public void Delete(Mapping item)
        {
            // Dispatches on the mapping's runtime type. Service mappings release engine usage
            // first and are deleted with the deployment check on, so an already deployed service
            // raises AbortOperationException.
            var serviceMapping = item as ServiceMapping;
            if (serviceMapping != null)
            {
                ((TopologyRootEntity)serviceMapping.Engine).UnregisterUsage("Service Mapping");
                this.DeleteServiceMapping(serviceMapping, true);
            }

            var hardwareMapping = item as HardwareMapping;
            if (hardwareMapping != null)
            {
                this.RemoveMapping(hardwareMapping);
            }

            // Peer-to-peer mappings are also CommunicationMapping instances. Returning here keeps
            // them out of the generic communication branch below and sends them to their own
            // deletor.
            var serverMapping = item as PeerToPeerCommunicationMapping;
            if (serverMapping != null)
            {
                ((IDeletable<PeerToPeerCommunicationMapping>)serverMapping).GetDeletor().Delete(serverMapping);
                return;
            }

            var commsMapping = item as CommunicationMapping;
            if (commsMapping != null)
            {
                this.DeleteCommunicationMapping(commsMapping);
            }
        }

        /// <summary>
        /// Determines whether this instance can delete the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="cannotDeleteReason">The cannot Delete Reason.</param>
        /// <returns><code>true</code> if this instance can delete the specified item; otherwise, <code>false</code>.</returns>
        public virtual bool CanDelete(Mapping item, out string cannotDeleteReason)
        {
            cannotDeleteReason = string.Empty;
            return true;
        }

        /// <summary>
        /// Creates the service mapping.
        /// </summary>
        /// <param name="service">The service.</param>
        /// <param name="engine">Line manager.</param>
        public virtual void CreateServiceMapping(PeService service, IEngine engine)
        {
            // The deployment check is requested only when this service already has a mapping, that
            // is, when this call would remap it.
            bool checkDeployed = this.serviceMappings.Any(s => s.PeService.Key == service.Key);
            this.CreateServiceMapping(service, engine, checkDeployed);
        }

        /// <summary>
        /// Maps the service.
        /// </summary>
        /// <param name="service">The service.</param>
        /// <param name="engine">The engine.</param>
        /// <param name="checkDeployed">The check deployed.</param>
        /// <exception cref="AbortOperationException">Thrown to block the operation if service is deployed partially or completely.</exception>
        /// <exception cref="NotSupportedException">Thrown when operation is not supported.</exception>
        internal void CreateServiceMapping(PeService service, IEngine engine, bool checkDeployed)
        {
            var entityState = this.EntityState;
            this.LockForModification(this.Identifier);
            ((Entity)engine).LockForModification(engine.Identifier, "Service Mapping");
            string errorMessage;
            // Remapping a service that is already deployed is refused with
            // AbortOperationException.
            if (checkDeployed && this.IsServiceDeployedAlready(out errorMessage, service))
            {
                throw new AbortOperationException(errorMessage);
            }

            string cannotCreateReason;
            // An empty handler list means the engine cannot host the service. The reason is raised
            // as NotSupportedException in the final branch.
            var serviceHandlers = this.GetServiceMappingHandler(service, engine, out cannotCreateReason);
            string target = engine.Identifier;
            if (serviceHandlers.Any())
            {
                // An existing mapping for the same service is retargeted in place. Its dependent
                // hardware mappings are deleted, old handler and engine usage is released, and
                // then the new engine and handler are assigned.
                var fMapping = this.serviceMappings.FirstOrDefault(e => e.PeService.Key == service.Key);
                if (fMapping != null)
                {
                    new IsEntityInvolvedInMapping() { Target = fMapping, Identifier = "Service Mapping" }.Execute();
                    fMapping.LockForDeletion("Service Mapping");
                    this.DeleteDependantMapping(fMapping, checkDeployed);
                    fMapping.ServiceHandler.UnregisterUsage(this);
                    ((TopologyRootEntity)fMapping.Engine).UnregisterUsage("Service Mapping");
                    fMapping.Engine = engine;
                    ServiceHandler item = null;
                    // A control executable on a station node with several handlers picks the
                    // handler whose key equals MappedServiceHandlerKey, so that key must be set
                    // first. The target text then becomes, for example, "Node1 [Handler2]".
                    // Otherwise the first handler is used.
                    if (engine is StationNode && this is ControlExecutable && serviceHandlers.Count > 1)
                    {
                        item = serviceHandlers.FirstOrDefault(servicehandler => servicehandler.Key.Equals(this.MappedServiceHandlerKey));
                        target = string.Format(CultureInfo.InvariantCulture, "{0} [{1}]", target, item.Identifier);
                    }
                    else
                    {
                        item = serviceHandlers.FirstOrDefault();
                    }

                    item.RegisterUsage(this, "Service Mapping");
                    fMapping.ServiceHandler = item;
                }
                else
                {
                    ServiceHandler item = null;
                    if (engine is StationNode && this is ControlExecutable && serviceHandlers.Count > 1)
                    {
                        item = serviceHandlers.FirstOrDefault(servicehandler => servicehandler.Key.Equals(this.MappedServiceHandlerKey));
                        target = string.Format(CultureInfo.InvariantCulture, "{0} [{1}]", target, item.Identifier);
                    }
                    else
                    {
                        item = serviceHandlers.FirstOrDefault();
                    }

                    // A new mapping is created only when this service has none. It is added
                    // through AddMapping and IsMapped is set to true.
                    fMapping = new ServiceMapping
                    {
                        Engine = engine,
                        PeService = service,
                        ServiceHandler = item
                    };
                    item.RegisterUsage(this, "Service Mapping");
                    this.AddMapping(fMapping);
                    this.IsMapped = true;
                }

                ((TopologyRootEntity)engine).RegisterUsage("Service Mapping");
                // Engine usage is registered in both branches before the "Create" notification,
                // for example "Mapping created between Exec1 and Node1".
                NotificationHelper.SendNotification("Create", this.EntityFullPath, string.Format(CultureInfo.InvariantCulture, "{0} created between {1} and {2}", "Mapping", this.Identifier, target), this.EntityType);
            }
            else
            {
                throw new NotSupportedException(cannotCreateReason);
            }
        }

        /// <summary>
        /// Gets Mapping Interface Full Path of Hardware Mapping.
        /// </summary>
        /// <param name="hardwareMapping">Hardware Mapping.</param>
        public string MappingInterfaceFullPath(HardwareMapping hardwareMapping)
        {
            var mappingInterfaceFullPath = string.Empty;
            // With a parent path the result is ParentPath.Identifier, for example "Rack1.Slot3".
            // Without one it falls back to this executable's Identifier, not the interface's.
            if (!string.IsNullOrEmpty(hardwareMapping.MappingInterface.ParentPath))
            {
                var path = new StringBuilder(hardwareMapping.MappingInterface.ParentPath);
                path.Append('.');
                mappingInterfaceFullPath = path.Append(hardwareMapping.MappingInterface.Identifier).ToString();
            }
            else
            {
                mappingInterfaceFullPath = this.Identifier;
            }

            return mappingInterfaceFullPath;
        }

        /// <summary>
        /// Builds the hardware mapping.
        /// </summary>
        /// <param name="mappingItems">The mapping items.</param>
        /// <param name="isImport">if true, import hardwaremapping.</param>
        internal void CreateHardwareMapping(IList<MappingItem> mappingItems, bool isImport = false)
        {
            var entityState = this.EntityState;
            this.LockForModification(this.Identifier);
            foreach (var mappingItem in mappingItems)
            {
                // An item is mapped only when both interfaces share a template identifier and have
                // different roles. Other items are skipped with no notification.
                if (mappingItem.MappingInterface.TemplateIdentifier == mappingItem.AssignmentInterface.TemplateIdentifier && mappingItem.AssignmentInterface.Role != mappingItem.MappingInterface.Role)
                {
                    mappingItem.Device.LockForModification(mappingItem.Device.Identifier, "Hardware Mapping", false);
                    var hardwareMapping = new HardwareMapping
                    {
                        AssignmentInterface = mappingItem.AssignmentInterface,
                        ProjectFacet = mappingItem.ProjectFacet,
                        Device = mappingItem.Device,
                        MappingInterface = mappingItem.MappingInterface
                    };
                    // The path is computed before AddMapping, and the message reads, for example,
                    // "Mapping created between Dev1_Rack1.Slot3 and Facet1".
                    string mappingInterfaceFullPath = this.MappingInterfaceFullPath(hardwareMapping);
                    this.AddMapping(hardwareMapping);
                    string logMessage = string.Format(CultureInfo.InvariantCulture, "{0} created between {1} and {2}", "Mapping", hardwareMapping.Device.Identifier + "_" + mappingInterfaceFullPath, hardwareMapping.ProjectFacet.Identifier);
                    NotificationHelper.SendNotification(isImport ? "Import Mappings" : "Create", this.EntityFullPath, logMessage, this.EntityType);
                    if (isImport)
                    {
                        SvcExecutionContext.Current.ServiceHub.Logger.Info(logMessage);
                    }

                    mappingItem.Device.RegisterUsage(this, "Hardware Mapping");
                }
            }

            // Progress is refreshed after all items. AddMapping does not refresh it for an
            // executable that was never built, because SetBuiltState skips that case.
            this.UpdateProgressState(this);
        }

        /// <summary>
        /// Deletes the hardware mapping.
        /// </summary>
        /// <param name="hardwareMappings">The hardware mappings.</param>
        internal void DeleteHardwareMapping(IList<HardwareMapping> hardwareMappings)
        {
            this.LockForModification(this.Identifier);
            // Deletion runs inside an "Unmap Hardware" TransactionRecord that is marked Complete
            // only if every mapping is removed without an exception.
            using (TransactionRecord transaction = new TransactionRecord(
                    "Unmap Hardware",
                    this.EntityFullPath,
                    string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Unmap Hardware", "Executable"),
                    this.EntityType))
            {
                this.DeleteHardwareMappingInternal(hardwareMappings);
                transaction.Complete = true;
            }
        }

        /// <summary>
        /// Determines whether the folder is mapped to project containers.
        /// </summary>
        /// <param name="folderKey">The folder key.</param>
        /// <returns><code>true</code> if the specified folder key is mapped to project containers; otherwise, <code>false</code>.</returns>
        public virtual bool IsFolderMappedToProjectContainers(long folderKey)
        {
            return false;
        }

        /// <summary>
        /// Gets or sets a value indicating whether IsConfigurationChangesDone.
        /// </summary>
        [Persistent]
        public bool IsConfigurationChangesDone
        {
            get
            {
                return this.isConfigurationChangesDone;
            }

            set
            {
                if (this.isConfigurationChangesDone != value)
                {
                    var oldValue = this.isConfigurationChangesDone; 
                    this.isConfigurationChangesDone = value;
                    // Passes false as OnModified's last argument, unlike most persisted setters in
                    // this class.
                    this.OnModified("IsConfigurationChangesDone", value, oldValue, false);
                }
            }
        }

        /// <summary>
        /// Determines whether this instance can build all.
        /// </summary>
        /// <param name="cannotReason">The cannot reason.</param>
        /// <returns><code>true</code> if this instance can build all; otherwise, <code>false</code>.</returns>
        public virtual bool CanBuildAll(out string cannotReason)
        {
            // Build-all eligibility is the same as generate-and-build eligibility unless a derived
            // type overrides either one.
            return this.CanGenerateAndBuild(out cannotReason);
        }

        /// <summary>
        /// Gen and Builds the exec.
        /// </summary>
        /// <returns>The result.</returns>
        public virtual GenerateAndBuildResult GenerateAndBuild()
        {
            return new GenerateAndBuildResult();
        }

        /// <summary>
        /// Determines whether this instance can generate and build.
        /// </summary>
        /// <param name="cannotReason">The cannot reason.</param>
        /// <returns><code>true</code> if this instance can generate and build; otherwise, <code>false</code>.</returns>
        public virtual bool CanGenerateAndBuild(out string cannotReason)
        {
            cannotReason = string.Empty;
            bool canGenerateAndBuild = true;
            // Fails only when there is no service mapping, with the reason "Service Mapping is not
            // performed".
            if (!this.serviceMappings.Any())
            {
                cannotReason = "Service Mapping is not performed";
                canGenerateAndBuild = false;
            }

            return canGenerateAndBuild;
        }

        /// <summary>
        /// Determines whether this instance [can generate and build with hot configuration enabled].
        /// </summary>
        /// <returns><c>true</c> if this instance [can generate and build with hot configuration enabled]; otherwise, <c>false</c>.</returns>
        public virtual bool CheckForAutoAssignment()
        {
            return false;
        }

        /// <summary>
        /// Update the signature (Project Key + Executable Key + Random Guid + Built Time).
        /// </summary>
        public void UpdateSignature()
        {
            // The signature joins project key, executable key, a fresh Guid and the last build
            // time with no separators. Because the Guid is random, each call gives a new signature
            // even for the same build.
            string randGuid = Guid.NewGuid().ToString();

            // Each component is written without zero padding, so day 5 becomes "5", not "05", and
            // millisecond 42 becomes "42".
            string builtTime = string.Format(
                CultureInfo.InvariantCulture,
                "{0}{1}{2}{3}{4}{5}{6}",
                this.LastBuiltTime.Day.ToString(CultureInfo.InvariantCulture),
                this.LastBuiltTime.Month.ToString(CultureInfo.InvariantCulture),
                this.LastBuiltTime.Year.ToString(CultureInfo.InvariantCulture),
                this.LastBuiltTime.Hour.ToString(CultureInfo.InvariantCulture),
                this.LastBuiltTime.Minute.ToString(CultureInfo.InvariantCulture),
                this.LastBuiltTime.Second.ToString(CultureInfo.InvariantCulture),
                this.LastBuiltTime.Millisecond.ToString(CultureInfo.InvariantCulture));

            this.Signature = string.Format(
                CultureInfo.InvariantCulture,
                "{0}{1}{2}{3}",
                this.Parent.TargetProject.Key.ToString(CultureInfo.InvariantCulture),
                this.Key.ToString(CultureInfo.InvariantCulture),
                randGuid,
                builtTime);
        }
        
        /// <summary>
        /// Sets the state of the built.
        /// </summary>
        /// <param name="newValue">The new value.</param>
        public void SetBuiltState(BuiltState newValue)
        {
            // Locks first, then applies the rule. A change from NotBuilt to OutOfDate is ignored
            // and also skips the progress refresh, while any other change is stored. For example,
            // Built to OutOfDate gives progress "OutOfDate", and OutOfDate to OutOfDate changes
            // nothing but still refreshes progress.
            this.LockForModification(Utils.GetIdentifier(this));
            bool hardwareMapShouldNotBeSet = true;
            if (this.BuiltState != newValue)
            {
                if (this.BuiltState == BuiltState.NotBuilt && newValue == BuiltState.OutOfDate)
                {
                    hardwareMapShouldNotBeSet = false;
                }
                else
                {
                    this.BuiltState = newValue;
                }
            }

            if (hardwareMapShouldNotBeSet)
            {
                this.UpdateProgressState(this);
            }
        }

        /// <summary>
        /// Adds the mapping.
        /// </summary>
        /// <param name="item">The item.</param>
        protected void AddMapping(Mapping item)
        {
            // Service mappings refresh progress directly. Hardware mappings mark the build out of
            // date without Rebuild, and communication mappings mark it with Rebuild. Each branch
            // sets the mapping's Parent to this executable after adding it.
            var serviceMapping = item as ServiceMapping;
            if (serviceMapping != null)
            {
                this.serviceMappings.Add(serviceMapping);
                item.Parent = this;
                this.UpdateProgressState(this);
            }

            var hardwareMapping = item as HardwareMapping;
            if (hardwareMapping != null)
            {
                this.SetBuiltState(BuiltState.OutOfDate);
                this.hardwareMappings.Add(hardwareMapping);
                item.Parent = this;
            }

            var communicationMapping = item as CommunicationMapping;
            if (communicationMapping != null)
            {
                this.SetBuiltState(BuiltState.OutOfDate, true);
                this.communicationMappings.Add(communicationMapping);
                item.Parent = this;
            }
        }

        /// <summary>
        /// Removes the mapping.
        /// </summary>
        /// <param name="item">The item.</param>
        protected void RemoveMapping(Mapping item)
        {
            // The "deleting mapping(s)" purpose is reused for this executable's lock and for every
            // device and root-entity lock below.
            string purpose = string.Format(CultureInfo.InvariantCulture, "deleting {0}", "mapping(s)");
            this.LockForModification(this.Identifier, purpose);
            var serviceMapping = item as ServiceMapping;
            if (serviceMapping != null)
            {
                // Service mappings release their handler usage, leave the list and are evicted.
                // Engine usage is not touched here; Delete and CreateServiceMapping release it
                // themselves.
                serviceMapping.LockForDeletion("Service Mapping");
                serviceMapping.ServiceHandler.UnregisterUsage(this);
                this.serviceMappings.Remove(serviceMapping);
                serviceMapping.Evict();
            }

            var hardwareMapping = item as HardwareMapping;
            if (hardwareMapping != null)
            {
                // Hardware mappings lock both the device and its root entity, with both locks
                // naming the device identifier, before device usage is released and the mapping
                // evicted.
                hardwareMapping.LockForDeletion("Hardware Mapping");
                hardwareMapping.Device.LockForModification(hardwareMapping.Device.Identifier, purpose);
                hardwareMapping.Device.RootEntity.LockForModification(hardwareMapping.Device.Identifier, purpose);
                hardwareMapping.Device.UnregisterUsage(this);
                this.SetBuiltState(BuiltState.OutOfDate);
                this.hardwareMappings.Remove(hardwareMapping);
                hardwareMapping.Evict();
            }

            var communicationMapping = item as CommunicationMapping;
            if (communicationMapping != null)
            {
                // Communication mappings lock the devices and root entities on both the server and
                // client sides, then mark the build out of date. Rebuild is then forced true, even
                // for an executable that was never built.
                communicationMapping.LockForDeletion(Utils.GetIdentifier(communicationMapping));
                var serverResource = communicationMapping.Server as ServerResource;
                if (serverResource != null)
                {
                    var device = serverResource.Parent;
                    var rootEntity = device.RootEntity;
                    device.LockForModification(device.Identifier, purpose);
                    rootEntity.LockForModification(rootEntity.Identifier, purpose);
                }

                var clientResource = communicationMapping.Client as ClientResource;
                if (clientResource != null)
                {
                    var device = clientResource.Parent;
                    var rootEntity = device.RootEntity;
                    device.LockForModification(device.Identifier, purpose);
                    rootEntity.LockForModification(rootEntity.Identifier, purpose);
                }

                this.SetBuiltState(BuiltState.OutOfDate, true);
                this.Rebuild = true;
                this.communicationMappings.Remove(communicationMapping);
                communicationMapping.Evict();
            }

            // Progress is refreshed once at the end, whatever kind of mapping was removed.
            this.UpdateProgressState(this);
        }

        /// <summary>
        /// Gets the service mapping handler.
        /// </summary>
        /// <param name="service">The service.</param>
        /// <param name="engine">The engine.</param>
        /// <param name="cannotCreate">The cannot create.</param>
        /// <returns>The list of service handler.</returns>
        public virtual IList<ServiceHandler> GetServiceMappingHandler(PeService service, IEngine engine, out string cannotCreate)
        {
            // The base lookup returns no handlers. Unless overridden, CreateServiceMapping
            // therefore throws NotSupportedException and GetCompatibleEngines returns an empty
            // list.
            cannotCreate = string.Empty;
            return new List<ServiceHandler>();
        }

        /// <summary>
        /// Gets the compatible engines.
        /// </summary>
        /// <param name="service">The service.</param>
        /// <returns>The list.</returns>
        public virtual IList<EngineInfo> GetCompatibleEngines(PeService service)
        {
            var listOfServices = new List<EngineInfo>();
            // Each topology root entity that is an IEngine is tested. Only engines with at least
            // one handler are listed, together with all of their handlers.
            var engines = SvcExecutionContext.Current.DataProvider.All<TopologyRootEntity>().OfType<IEngine>().ToList();
            foreach (var engine in engines)
            {
                this.AddEngines(service, listOfServices, engine);
            }

            return listOfServices;
        }

        /// <summary>
        /// Determines whether this instance [can accecpt service mapping]
        /// </summary>
        /// <param name="service">The service.</param>
        /// <param name="listOfServices">The list of services.</param>
        /// <param name="engine">The engine.</param>
        public void AddEngines(PeService service, List<EngineInfo> listOfServices, IEngine engine)
        {
            string cannotCreate;
            var serviceHandlers = this.GetServiceMappingHandler(service, engine, out cannotCreate);
            if (serviceHandlers.Any())
            {
                listOfServices.Add(new EngineInfo() { Engine = engine, ServiceHandler = serviceHandlers });
            }
        }

        /// <summary>
        /// Deletes the mapping.
        /// </summary>
        /// <param name="service">The service.</param>
        public void DeleteServiceMapping(PeService service)
        {
            this.LockForModification(this.Identifier);
            string errorMessage;
            // Refused with AbortOperationException if the service is already deployed. Otherwise
            // the service's mapping, if any, is deleted inside a "Map Service" TransactionRecord.
            if (this.IsServiceDeployedAlready(out errorMessage, service))
            {
                throw new AbortOperationException(errorMessage);
            }

            using (TransactionRecord transaction = new TransactionRecord(
                    "Map Service",
                    this.EntityFullPath,
                    string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Map Service", "Executable"),
                    this.EntityType))
            {
                var mapping = this.serviceMappings.FirstOrDefault(e => e.PeService.Key == service.Key);
                if (mapping != null)
                {
                    new IsEntityInvolvedInMapping() { Target = mapping, Identifier = "Service Mapping" }.Execute();
                    mapping.LockForDeletion("Service Mapping");
                    ((Entity)mapping.Engine).LockForViewingWithinTransactionScope(mapping.Engine.Identifier, "Service Mapping");
                    // Deletion goes through the mapping's deletor, and its Engine and
                    // ServiceHandler are still read afterwards to build the notification text.
                    mapping.GetDeletor().Delete(mapping);
                    string target = mapping.Engine.Identifier;
                    // Adds the handler in brackets for control executables on station nodes with
                    // several handlers, for example "Node1 [Handler2]".
                    if (mapping.Engine is StationNode && this is ControlExecutable && mapping.Engine.ServiceHandlers.Count > 1)
                    {
                        target = string.Format(CultureInfo.InvariantCulture, "{0} [{1}]", target, mapping.ServiceHandler.Identifier);
                    }

                    NotificationHelper.SendNotification("Delete", this.EntityFullPath, string.Format(CultureInfo.InvariantCulture, "{0} deleted between {1} and {2}", "Mapping", this.Identifier, target), this.EntityType);
                }

                transaction.Complete = true;
            }
        }

        /// <summary>
        /// Deletes the mapping.
        /// </summary>
        /// <param name="serviceMapping">The service mapping.</param>
        /// <param name="isDeployementNeedsToBeChecked">if set to <c>true</c> [is deployement needs to be checked].</param>
        /// <exception cref="AbortOperationException">Thrown to block the operation if service is deployed partially or completely.</exception>
        public virtual void DeleteServiceMapping(ServiceMapping serviceMapping, bool isDeployementNeedsToBeChecked = false)
        {
            this.LockForModification(this.Identifier);
            string errorMessage;
            // Deployment is checked only when requested; Delete requests the check.
            if (isDeployementNeedsToBeChecked && this.IsServiceDeployedAlready(out errorMessage, serviceMapping.PeService))
            {
                throw new AbortOperationException(errorMessage);
            }

            serviceMapping.LockForDeletion("Service Mapping");
            // Order matters: dependent mappings go first, then the service mapping itself.
            // IsMapped is then recomputed, and once no service mapping is left the built content
            // is cleared.
            this.DeleteDependantMapping(serviceMapping, true);
            this.RemoveMapping(serviceMapping);
            this.IsMapped = this.CheckServiceMapping();
            if (!this.serviceMappings.Any())
            {
                this.ClearExecutableContent();
            }
        }

        /// <summary>
        /// This method needs to be called to clear Html and xef if every service mapping is deleted.
        /// </summary>
        public virtual void ClearExecutableContent()
        {
            // NotBuilt is stored directly, because SetBuiltState only ignores the
            // NotBuilt-to-OutOfDate change. LastBuiltTime resets to DateTime.MinValue.
            this.SetBuiltState(BuiltState.NotBuilt);
            this.LastBuiltTime = DateTime.MinValue;
        }

        /// <summary>
        /// Determines whether this instance is deployed already.
        /// </summary>
        /// <param name="errorMessage">The error message.</param>
        /// <returns><c>true</c> if this instance is deployed already; otherwise, <c>false</c>.</returns>
        public virtual bool IsDeployedAlready(out string errorMessage)
        {
            errorMessage = string.Empty;
            return false;
        }

        /// <summary>
        /// Determines whether [is service deployed already].
        /// </summary>
        /// <param name="errorMessage">The error message.</param>
        /// <param name="service">The service.</param>
        /// <returns><c>true</c> if [is service deployed already]; otherwise, <c>false</c>.</returns>
        public virtual bool IsServiceDeployedAlready(out string errorMessage, PeService service)
        {
            errorMessage = string.Empty;
            return false;
        }

        /// <summary>
        /// Deletes the dependant mapping.
        /// </summary>
        /// <param name="serviceMapping">The service mapping.</param>
        /// <param name="clear">if set to <c>true</c> [clear].</param>
        protected virtual void DeleteDependantMapping(ServiceMapping serviceMapping, bool clear)
        {
            // The base implementation removes every hardware mapping through a copy of the list,
            // whichever service mapping is passed.
            foreach (var mapping in this.hardwareMappings.ToList())
            {
                this.RemoveMapping(mapping);
            }
        }

        /// <summary>
        /// Gets all Service Entity for which this executable should be downloaded.
        /// </summary>
        /// <param name="engine">The target engine.</param>
        /// <returns>All Service Entity for which this executable should be downloaded.</returns>
        public IList<Entity> GetDeployableServiceEntities(IEngine engine)
        {
            // Collects the PeService of each service mapping whose engine key equals the given
            // engine's key.
            var serviceEntities = new List<Entity>();
            foreach (var serviceMapping in this.serviceMappings)
            {
                if (serviceMapping.Engine.Key == engine.Key)
                {
                    serviceEntities.Add(serviceMapping.PeService);
                }
            }

            return serviceEntities;
        }

        /// <summary>
        /// Gets the compatible hardware mapping information.
        /// </summary>
        /// <returns>The mappable devices and network information.</returns>
        internal HardwareMappingInfoResult GetCompatibleDataForHardwareMapping()
        {
            HardwareMappingInfoResult result = new HardwareMappingInfoResult();

            // With no service mappings, the default result is returned unchanged.
            if (this.serviceMappings.Any())
            {
                ServiceMapping serviceMapping = this.serviceMappings.First();
                var devices = new List<Device>();
                // Only the first service mapping's engine is used. IsSuccess is true only when
                // that engine is an IHardwareMappableDevice.
                var mappableEngine = serviceMapping.Engine as IHardwareMappableDevice;
                if (mappableEngine != null)
                {
                    result.MappableNetworkInfo = mappableEngine.MappableNetworkInfo;
                    devices = mappableEngine.MappableDevices.ToList();
                    result.IsSuccess = true;
                }

                foreach (var communicationMapping in this.communicationMappings)
                {
                    var serverResource = communicationMapping.Server as ServerResource;
                    if (serverResource != null)
                    {
                        var parentDevice = (Device)serverResource.Parent;
                        // A server device on another root entity adds all of that root's mappable
                        // devices. This is skipped when the device is already listed or its root
                        // is an engine, and the cast requires the root to be an
                        // IHardwareMappableDevice.
                        if (parentDevice != null && !devices.Contains(parentDevice) && (parentDevice.RootEntity as IEngine) == null)
                        {
                            devices.AddRange(((IHardwareMappableDevice)parentDevice.RootEntity).MappableDevices);
                        }
                    }
                }

                result.MappableDevices = devices;
            }

            return result;
        }

        /// <summary>
        /// Deletes the hardware mapping.
        /// </summary>
        /// <param name="hardwareMappings">The hardware mappings.</param>
        /// <param name="isImport">if true, the deletion is part of an import.</param>
        internal void DeleteHardwareMappingInternal(IList<HardwareMapping> hardwareMappings, bool isImport = false)
        {
            // Null entries are filtered out. For each remaining mapping, OnMappingDeleted runs
            // before RemoveMapping, so overrides still see the mapping attached.
            var deletingHardwareMapping = hardwareMappings.Where(mapping => mapping != null);
            foreach (var hardwareMapping in deletingHardwareMapping)
            {
                hardwareMapping.Device.LockForModification(hardwareMapping.Device.Identifier, "Hardware Mapping");

                this.OnMappingDeleted(hardwareMapping, false);
                this.RemoveMapping(hardwareMapping);

                // The message is built after removal from the values still held by the mapping
                // object, for example "Mapping deleted between Dev1_Rack1.Slot3 and Facet1".
                string logMessage = string.Format(
                    CultureInfo.InvariantCulture,
                    "{0} deleted between {1} and {2}",
                    "Mapping",
                    hardwareMapping.Device.Identifier + "_" + this.MappingInterfaceFullPath(hardwareMapping),
                    hardwareMapping.ProjectFacet.Identifier);
                NotificationHelper.SendNotification(isImport ? "Import Mappings" : "Delete", this.EntityFullPath, logMessage, this.EntityType);
                if (isImport)
                {
                    SvcExecutionContext.Current.ServiceHub.Logger.Info(logMessage);
                }
            }
        }

        /// <summary>
        /// Called when [mapping deleted].
        /// </summary>
        /// <param name="mapping">The mapping.</param>
        /// <param name="forceDelete">if set to <c>true</c> [force delete].</param>
        public virtual void OnMappingDeleted(HardwareMapping mapping, bool forceDelete)
        {
        }

        /// <summary>
        /// Gets the logical configuration set.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <returns>The result.</returns>
        public LogicalConfigurationSet GetLogicalConfigurationSet(Equipment owner)
        {
            // Returns the existing set for the owner if there is one. Otherwise a set is created
            // and added only when some service-mapped engine holds equipment with the owner's
            // identifier. A null owner, or an owner no engine holds, gives null.
            LogicalConfigurationSet equipmentConfig = null;
            if (owner != null)
            {
                equipmentConfig = this.LogicalConfigurations.FirstOrDefault(c => c.Target == owner);
                if (equipmentConfig == null)
                {
                    // Each service mapping's Engine is cast to ControllerBase, so this lookup
                    // expects controller engines.
                    if (this.serviceMappings.Select(mapping => (ControllerBase)mapping.Engine).Any(controller => controller.GetEquipment(owner.Identifier) != null))
                    {
                        equipmentConfig = new LogicalConfigurationSet(owner);
                        this.LogicalConfigurations.Add(equipmentConfig);
                    }
                }
            }

            return equipmentConfig;
        }

        /// <summary>
        /// Manages the communication mapping, depending on executables.
        /// </summary>
        /// <param name="mappingInfo">Modbus TCP based mapping that is to be updated or created.</param>
        public void ManageCommunicationMapping(IList<CommunicationMappingInfo> mappingInfo)
        {
            var entityState = this.EntityState;
            this.LockForModification(this.Identifier);
            // For each info, the mapping is created or reused, the client gets a configuration in
            // its equipment set, a scanner order is assigned, and the mapping writes the
            // configuration. The build is marked out of date for every info, typed or not.
            foreach (var communicationMappingInfo in mappingInfo)
            {
                var communicationMapping = this.CreateCommunicationMapping(communicationMappingInfo);
                var client = communicationMappingInfo.Client as ClientResource;
                var server = communicationMappingInfo.Server as ServerResource;
                if (client != null && server != null)
                {
                    var equipmentConfig = this.GetLogicalConfigurationSet(client.Parent);
                    // An existing configuration for the client is reused. Otherwise the client
                    // creates one, and it is added to the set before being attached to the info.
                    var clientConfig = equipmentConfig.Elements.OfType<ClientLogicalConfiguration>().FirstOrDefault(c => c.Target == client);
                    if (clientConfig != null)
                    {
                        communicationMappingInfo.ClientConfig = clientConfig;
                    }
                    else
                    {
                        clientConfig = client.CreateConfiguration();
                        equipmentConfig.AddConfigurationElement(clientConfig);
                        communicationMappingInfo.ClientConfig = clientConfig;
                    }

                    // The order is assigned before UpdateCommunicationConfiguration, so the
                    // configuration update sees it.
                    this.UpdateOrderForScannerItem(communicationMappingInfo);

                    communicationMapping.UpdateCommunicationConfiguration(communicationMappingInfo);
                }

                this.SetBuiltState(BuiltState.OutOfDate, true);
            }
        }

        /// <summary>
        /// Updates the order for scanner item.
        /// </summary>
        /// <param name="info">The information.</param>
        private void UpdateOrderForScannerItem(CommunicationMappingInfo info)
        {
            // Collects the Order of every client scanner block in all configuration sets and sets
            // the info's Order to the maximum plus one, for example 1, 4, 2 gives 5. With no
            // blocks, the info keeps its own Order. The cast requires an MbTcpMappingInfo.
            MbTcpMappingInfo mbTcpMappingInfo = (MbTcpMappingInfo)info;
            List<int> orders = new List<int>();
            foreach (var logicalConfigurationSet in this.LogicalConfigurations)
            {
                orders.AddRange(logicalConfigurationSet.Elements.OfType<MbTcpClientConfiguration>().SelectMany(clientConfiguration => clientConfiguration.IoScannerItems.OfType<ClientIoScannerBlock>(), (clientConfiguration, scannerBlock) => scannerBlock.Order));
            }

            if (orders.Any())
            {
                mbTcpMappingInfo.Order = orders.Max() + 1;
            }
        }

        /// <summary>
        /// Creates the communication mapping.
        /// </summary>
        /// <param name="info">The mapping information between logical and physical communication resources.</param>
        /// <returns>
        /// The communication mapping. The type depends on the mapping information provided.
        /// </returns>
        protected virtual CommunicationMapping CreateCommunicationMapping(CommunicationMappingInfo info)
        {
            var engine = ((ServerResource)info.Server).Parent.RootEntity;
            var ioDeviceCommunicationMappingInfo = info as IoDeviceCommunicationMappingInfo;
            engine.LockForModification(engine.Identifier, "Communication Mapping");
            // Reuses a mapping with the same client and server. Only a newly created mapping
            // registers usage, so calling this again for the same pair does not register twice.
            var communicationMapping = this.communicationMappings.FirstOrDefault(m => m.Client == info.Client && m.Server == info.Server);
            if (communicationMapping == null)
            {
                communicationMapping = new CommunicationMapping { Client = info.Client, Server = info.Server };
                this.AddMapping(communicationMapping);
                ((Entity)info.Client).RegisterUsage(this, "Communication Mapping");
                ((Entity)info.Server).RegisterUsage(this, "Communication Mapping");
                // For IoDevice mapping infos, the secondary server is registered as well, and the
                // server's root entity is always registered for a new mapping.
                if (ioDeviceCommunicationMappingInfo != null)
                {
                    ((Entity)ioDeviceCommunicationMappingInfo.SecondaryServer).RegisterUsage(this, "Communication Mapping");
                }

                engine.RegisterUsage("Communication Mapping");
            }

            // Progress is refreshed whether or not a new mapping was created.
            this.UpdateProgressState(this);
            return communicationMapping;
        }

        /// <summary>
        /// Updates the communication mapping.
        /// </summary>
        /// <param name="mappingInfo">Mapping Informations.</param>
        public void UpdateCommunicationMapping(IEnumerable<CommunicationMappingInfo> mappingInfo)
        {
            // Each info is looked up and the build marked out of date. The base lookup only locks
            // the server's root entity and returns the existing mapping, or null.
            this.LockForModification(this.Identifier);
            foreach (var communicationMappingInfo in mappingInfo)
            {
                this.UpdateCommunicationMapping(communicationMappingInfo);
                this.SetBuiltState(BuiltState.OutOfDate, true);
            }
        }

        /// <summary>
        /// Updates the communication mapping.
        /// </summary>
        /// <param name="info">Mapping info.</param>
        /// <returns>Communication Mapping.</returns>
        protected virtual CommunicationMapping UpdateCommunicationMapping(CommunicationMappingInfo info)
        {
            var engine = ((ServerResource)info.Server).Parent.RootEntity;
            engine.LockForModification(engine.Identifier, "Communication Mapping");
            return this.communicationMappings.FirstOrDefault(m => m.Client == info.Client && m.Server == info.Server);
        }

        /// <summary>
        /// Manages the server communication mapping.
        /// </summary>
        /// <param name="info">The information.</param>
        public void ManageServerCommunicationMapping(CommunicationMappingInfo info)
        {
            var entityState = this.EntityState;
            this.LockForModification(this.Identifier);
            // Adds a channel only when none exists for the same client, server and client
            // executable. The new channel's Parent is the client executable opened by key, and
            // PartnerExecutable is this executable.
            var mapping = this.ServerChannels.FirstOrDefault(m => m.Client == info.Client && m.Server == info.Server && m.Parent.Key == info.ClientExecutableKey);
            if (mapping == null)
            {
                var clientExec = SvcExecutionContext.Current.DataProvider.Open<Executable>(info.ClientExecutableKey);
                this.ServerChannels.Add(new PeerToPeerCommunicationMapping() { Client = info.Client, Server = info.Server, PartnerExecutable = this, Parent = clientExec });
            }

            var serverResource = info.Server as ServerResource;
            if (serverResource != null)
            {
                // The server's root entity is locked and cast to ControllerBase. Its CPU's set
                // receives the server configuration, which the server resource creates when it is
                // missing.
                var controller = serverResource.Parent.RootEntity;
                controller.LockForModification(controller.Identifier, "Communication Mapping");
                var equipmentConfig = this.GetLogicalConfigurationSet(((ControllerBase)controller).Cpu);
                var serverConfig = equipmentConfig.Elements.OfType<ServerLogicalConfiguration>().FirstOrDefault(c => c.Target == serverResource);
                if (serverConfig != null)
                {
                    info.ServerConfig = serverConfig;
                }
                else
                {
                    serverConfig = serverResource.CreateConfiguration();
                    equipmentConfig.AddConfigurationElement(serverConfig);
                    info.ServerConfig = serverConfig;
                }

                serverResource.UpdateCommunicationConfiguration(info);
                this.SetBuiltState(BuiltState.OutOfDate, true);
            }
        }

        /// <summary>
        /// Gets the communication mapping.
        /// </summary>
        /// <param name="info">The Communication information.</param>
        /// <returns>The returns Communication mapping.</returns>
        private CommunicationMapping GetCommunicationMapping(CommunicationMappingInfo info)
        {
            CommunicationMapping mapping;
            // Peer-to-peer lookups also require PartnerExecutable's key to equal
            // ServerExecutableKey; plain lookups match only client and server.
            if (info.IsPeerToPeer)
            {
                mapping = this.communicationMappings.OfType<PeerToPeerCommunicationMapping>().FirstOrDefault(m => m.Client == info.Client && m.Server == info.Server && m.PartnerExecutable.Key == info.ServerExecutableKey);
            }
            else
            {
                mapping = this.communicationMappings.FirstOrDefault(m => m.Client == info.Client && m.Server == info.Server);
            }

            return mapping;
        }

        /// <summary>
        /// Sets the validity status.
        /// </summary>
        /// <param name="buildResult">The build Result.</param>
        public void SetValidityStatus(BuildResult buildResult)
        {
            // Warning when the build result has warning messages or embedded warnings, otherwise
            // None. A null result gives None.
            this.ValidityStatus = (buildResult != null) && (buildResult.Summary.WarningMessages.Any() || buildResult.Summary.EmbeddedWarningCount > 0) ? ValidityStatusType.Warning : ValidityStatusType.None;
            // HasWarningOrError supplies the project's current status. When it is Error, nothing
            // else here is changed.
            var currentProjectValidityStatus = this.Parent.TargetProject.HasWarningOrError();

            var exes = this.Parent.Executables;
            if (currentProjectValidityStatus != ValidityStatusType.Error)
            {
                // The sibling with the same identifier, normally this entity, receives the new
                // status.
                var matchingExecutable = exes.FirstOrDefault(p => p.Identifier == this.Identifier);
                if (matchingExecutable != null)
                {
                    matchingExecutable.ValidityStatus = this.ValidityStatus;
                }

                if (this.Parent.TargetProject.CommitState != EntityState.Deleted)
                {
                    // Roll-up: any Error sibling makes the project Error, otherwise any Warning
                    // makes it Warning, otherwise the project keeps the value HasWarningOrError
                    // returned. This is skipped for a project marked deleted.
                    if (exes.Any(p => p.ValidityStatus == ValidityStatusType.Error))
                    {
                        this.Parent.TargetProject.ValidityStatus = ValidityStatusType.Error;
                    }
                    else if (exes.Any(p => p.ValidityStatus == ValidityStatusType.Warning))
                    {
                        this.Parent.TargetProject.ValidityStatus = ValidityStatusType.Warning;
                    }
                    else
                    {
                        this.Parent.TargetProject.ValidityStatus = currentProjectValidityStatus;
                    }
                }
            }
        }

        /// <summary>
        /// Sets the error validity.
        /// </summary>
        public void SetErrorValidity()
        {
            // Opens a new execution context scope and reloads this executable by key inside it. It
            // and its project are set to Error inside that request, not on this instance.
            var context = SvcExecutionContext.Current.ServiceHub.CreateNewExecutionContextScope(this.Database, SvcExecutionContext.Current.Info);
            context.ExecuteRequest(() =>
            {
                var executable = SvcExecutionContext.Current.DataProvider.Open<Executable>(this.Key);
                executable.ValidityStatus = ValidityStatusType.Error;
                executable.Parent.TargetProject.ValidityStatus = ValidityStatusType.Error;
            });
        }

        /// <summary>
        /// Clears the validity status.
        /// </summary>
        public void ClearValidityStatus()
        {
            this.ValidityStatus = ValidityStatusType.None;
        }

        /// <summary>
        /// Gets the filebasedon name.
        /// </summary>
        /// <param name="filename">The filename.</param>
        /// <returns>The Output file.</returns>
        public virtual FileInfo GetFilebasedonName(string filename)
        {
            return null;
        }

        /// <summary>
        /// Updates the executable content file.
        /// </summary>
        /// <param name="projectSignature">The project signature.</param>
        /// <param name="executableFile">The executable file.</param>
        public virtual void UpdateExecutableContentFile(object projectSignature, FileInfo executableFile)
        {
            // The base implementation always throws NotImplementedException; derived executables
            // that handle content files override it.
            throw new NotImplementedException();
        }

        /// <summary>
        /// Clears the executable signature.
        /// </summary>
        public virtual void ClearExecutableSignature()
        {
        }

        /// <summary>
        /// Cleanups the generated files on abort.
        /// </summary>
        public void CleanupGeneratedFilesOnAbort()
        {
            // The name joins database, project identifier and executable identifier with
            // underscores and adds ".xml". The file is "Temp_" plus that name in the system temp
            // folder, for example "Temp_Db1_P1_Exec1.xml", and it is deleted only if it exists.
            string controlFileName = string.Format("{0}_{1}_{2}{3}", this.Database, this.Parent.TargetProject.Identifier, this.Identifier, ".xml");
            var controlFilePath = Path.Combine(Path.GetTempPath(), "Temp_" + controlFileName);

            if (File.Exists(controlFilePath))
            {
                File.Delete(controlFilePath);
            }
        }

        /// <summary>
        /// Gets the executable mapped engine.
        /// </summary>
        /// <param name="engine">The engine.</param>
        /// <returns>The result.</returns>
        public virtual IEngine GetExecutableMappedEngine(IEngine engine)
        {
            // The base implementation maps an engine to itself; derived executables may redirect
            // it.
            return engine;
        }

        /// <summary>
        /// Gets the default port address.
        /// </summary>
        /// <returns>Default port address.</returns>
        public virtual string GetCommunicationPort()
        {
            // The base implementation returns a fixed port string; derived executables may
            // override it.
            return "502";
        }

        /// <summary>
        /// Gets or sets the Identifier.
        /// </summary>
        string IDeployable.Identifier
        {
            get
            {
                // The explicit IDeployable members forward to this entity's Identifier and
                // Description properties, so changes made through the interface use the same
                // setters.
                return this.Identifier;
            }

            set
            {
                this.Identifier = value;
            }
        }

        /// <summary>
        /// Gets or sets the Description.
        /// </summary>
        string IDeployable.Description
        {
            get
            {
                return this.Description;
            }

            set
            {
                this.Description = value;
            }
        }
    }
}
