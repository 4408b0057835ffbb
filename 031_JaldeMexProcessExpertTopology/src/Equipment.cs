/*
 * Equipment is the abstract base for a persistent device node in a topology tree, holding child
 * equipment, a parent and root entity, physical resources, a logical configuration set and a
 * template-derived TopologyInstance. Most recursive queries and operations (sockets, communication
 * resources, mappable devices, eviction, locking, template updates, move notifications) walk the
 * children depth-first. Changes to identifier, description or area are copied into the instance's
 * $Name, $Description and $Area parameters. Instance parameter updates do the reverse, raising
 * HasImplicitParameterHandled so those copies are skipped, then reapplying the template. Read
 * rebuilds the node and its back-links and keeps the instance parameters aside, so ReadComplete
 * must run afterwards to apply them; Write stores fields in the same order Read consumes them.
 */
#define CODE_ANALYSIS
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Core.Helper;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Topology.ConfigurationGeneration;
using JaldeMex.ProcessExpert.Topology.Transient;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using HelperClass = JaldeMex.ProcessExpert.Core.Helper;

namespace JaldeMex.ProcessExpert.Topology
{

    /// <summary>
    /// The Persistent fields drive the entity's own storage, while only members marked DataMember
    /// take part in data contract serialization.
    /// </summary>
    [Persistible]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology")]
    public abstract class Equipment : BaseEntity, IExternalizableExtension, ITemplatizedTopologyEntity, ITopologyEntity, IEntity, IExternalizable, ITemplateUpdateable, INotificationInfoProvider, IUpdatable, IUpdateTemplateTarget, IDeletor<PhysicalResource>, IGeneratable
    {
        /// <summary>
        /// Cache for the configuration generation agent; it is overwritten on every read of
        /// GenerationAgent, so it only holds the latest lookup.
        /// </summary>
        private IConfigurationGenerationAgent generationAgent;

        [Persistent]
        private string hardwareReferenceTag;

        [Persistent]
        private string area;

        /// <summary>
        /// Held through a Reference wrapper and handed out as a TopologyInstance by the
        /// ReferenceInstance property.
        /// </summary>
        [DataMember(Name = "ReferenceInstance")]
        [Persistent]
        private Reference<TopologyInstance> referenceInstance;

        /// <summary>
        /// Owned list of child equipment; the Children setter always rewraps incoming lists with
        /// this entity as owner under the name "Children".
        /// </summary>
        [DataMember(Name = "Children")]
        [Persistent]
        private References<Equipment> children;

        [Persistent]
        [DataMember(Name = "RootEntity")]
        private Reference<TopologyRootEntity> rootEntity;

        [Persistent]
        [DataMember(Name = "PhysicalConfiguration")]
        private Reference<LogicalConfigurationSet> physicalConfiguration;

        [Persistent]
        [DataMember(Name = "PhysicalResources")]
        private References<PhysicalResource> physicalResources;

        /// <summary>
        /// Instance parameters captured by Read through an out argument and applied to the
        /// reference instance later by ReadComplete; this field is not persisted.
        /// </summary>
        private IList<ParameterRecord> parameters;

        /// <summary>
        /// The collections are created before anything else so later setters and hooks find them
        /// present. ReferenceInstance is assigned before Identifier, so whenever
        /// OnIdentifierChanged runs it already finds the instance for $Name.
        /// OnReferenceInstanceChanged is virtual, so a subclass override runs here before the
        /// subclass constructor body.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Scope = "member", Justification = "OK to suppress since calling logic ca't be changed ")]
        protected Equipment(string identifier, TopologyInstance instance)
        {
            this.Children = new List<Equipment>();
            this.PhysicalResources = new References<PhysicalResource>();
            this.PhysicalConfiguration = new LogicalConfigurationSet(this);
            this.ReferenceInstance = instance;
            this.Identifier = identifier;
        }

        /// <summary>
        /// With a null instance the ReferenceInstance setter sees no change (null equals null), so
        /// neither OnModified nor OnReferenceInstanceChanged fires.
        /// </summary>
        protected Equipment(string identifier)
            : this(identifier, null)
        {
        }

        #region Properties

        [Persistent]
        [DataMember]
        public string HardwareReferenceTag
        {
            get
            {
                return this.hardwareReferenceTag;
            }

            set
            {
                // Only a real change calls OnModified, which receives the new value first and the
                // previous one second.
                if (this.hardwareReferenceTag != value)
                {
                    string previous = this.hardwareReferenceTag;
                    this.hardwareReferenceTag = value;
                    this.OnModified(value, previous);
                }
            }
        }


        /// <summary>
        /// The setter calls OnAreaChanging with the new value before assigning and OnAreaChanged
        /// with the old value after OnModified; the post hook is where $Area is pushed into the
        /// instance.
        /// </summary>
        [Trigger(TriggerOrder.Pre, "OnAreaChanging")]
        [Trigger(TriggerOrder.Post, "OnAreaChanged")]
        [Persistent]
        public string Area
        {
            get
            {
                return this.area;
            }
            set
            {
                if (this.area != value)
                {
                    this.OnAreaChanging("Area", value);
                    string previous = this.area;
                    this.area = value;
                    this.OnModified(value, previous);
                    this.OnAreaChanged("Area", previous);
                }
            }
        }


        /// <summary>
        /// Exposes the area field to the data contract under the name "Area", since the public Area
        /// property carries no DataMember attribute.
        /// </summary>
        [DataMember(Name = "Area")]
        private string Areak__BackingProperty
        {
            get
            {
                return this.area;
            }
            set
            {

            }

        }


        [Trigger(TriggerOrder.Post, "OnReferenceInstanceChanged")]
        [Persistent]
        public TopologyInstance ReferenceInstance
        {
            get
            {
                return this.referenceInstance;
            }
            // After OnModified, OnReferenceInstanceChanged receives the previous instance so
            // subclasses can react to the swap.
            protected set
            {
                if (this.referenceInstance != value)
                {
                    TopologyInstance previous = this.referenceInstance;
                    this.referenceInstance = value;
                    this.OnModified(value, previous);
                    this.OnReferenceInstanceChanged("ReferenceInstance", previous);
                }
            }
        }


        /// <summary>
        /// Each get builds a new read-only wrapper, so callers cannot add or remove children
        /// through it; changes go through AddChild and RemoveChild.
        /// </summary>
        [Persistent]
        [ExposeAsReadOnly]
        public IList<Equipment> Children
        {
            get
            {
                return new ReadOnlyCollection<Equipment>(this.children);
            }

            private set
            {
                if (this.children != value)
                {
                    IList<Equipment> previous = this.children;
                    // Wrapping in a new References ties the list to this owner and property name,
                    // so the previous list is not shared.
                    this.children = new References<Equipment>(value, this, "Children", false);
                    this.OnModified(value, previous);
                }
            }
        }


        /// <summary>
        /// Backed by the parent field declared further down; AddChild sets it and Read restores it
        /// for every child after loading.
        /// </summary>
        [Persistent]
        public Equipment ParentEquipment
        {
            get
            {
                return this.parent;
            }
            private set
            {
                if (this.parent != value)
                {
                    Equipment previous = this.parent;
                    this.parent = value;
                    this.OnModified("ParentEquipment", value, previous, false);
                }
            }
        }


        /// <summary>
        /// Internal setter; AddChild copies the parent's root here, and FullPath depends on it
        /// being set.
        /// </summary>
        [Persistent]
        public TopologyRootEntity RootEntity
        {
            get
            {
                return this.rootEntity;
            }
            internal set
            {
                if (this.rootEntity != value)
                {
                    TopologyRootEntity previous = this.rootEntity;
                    this.rootEntity = value;
                    this.OnModified(value, previous);
                }
            }
        }


        [Persistent]
        public LogicalConfigurationSet PhysicalConfiguration
        {
            get
            {
                return this.physicalConfiguration;
            }
            private set
            {
                if (this.physicalConfiguration != value)
                {
                    LogicalConfigurationSet previous = this.physicalConfiguration;
                    this.physicalConfiguration = value;
                    this.OnModified(value, previous);
                }
            }
        }


        [Persistent]
        public References<PhysicalResource> PhysicalResources
        {
            get
            {
                return this.physicalResources;
            }
            private set
            {
                if (this.physicalResources != value)
                {
                    IList<PhysicalResource> previous = this.physicalResources;
                    this.physicalResources = new References<PhysicalResource>(value, this, "PhysicalResources", false);
                    this.OnModified(value, previous);
                }
            }
        }

        protected bool HasImplicitParameterHandled { get; set; }

        [Persistent]
        private Reference<Equipment> parent;

        /// <summary>
        /// Built recursively from the top ancestor down; for a child "CPU" under a top-level
        /// "Rack1" this yields "Rack1\CPU", and a node without a parent returns just its
        /// Identifier.
        /// </summary>
        public string HierarchyPath
        {
            get
            {
                if (this.ParentEquipment == null)
                {
                    return this.Identifier;
                }
                return this.ParentEquipment.HierarchyPath + "\\" + this.Identifier;
            }
        }
        #endregion

        #region Override Inherited Properties

        /// <summary>
        /// Prefixes the root entity's path: with root path "Plant" the child above gives
        /// "Plant\Rack1\CPU"; RootEntity must be set before this is read.
        /// </summary>
        public override string FullPath
        {
            get
            {
                return RootEntity.FullPath + "\\" + HierarchyPath;
            }
        }

        public override string EntityType
        {
            get
            {
                // This type name is passed to the update helper in Update and to notifications.
                return "Device";
            }
        }

        #endregion

        #region Query Methods

        /// <summary>
        /// The base version ignores both socket and clientResource and simply returns every
        /// physical resource of type T; overrides can narrow by them.
        /// </summary>
        public virtual IList<T> GetPhysicalResourcesForCommunicationMapping<T>(CommunicationSocket socket, ClientResource clientResource)
        {
            return this.PhysicalResources.OfType<T>().ToList();
        }

        /// <summary>
        /// The base version contributes no sockets of its own and only gathers those of its
        /// children, so a leaf returns an empty list unless a subclass overrides it.
        /// </summary>
        public virtual IList<EthernetSocket> AllEthernetSockets
        {
            get
            {
                var sockets = new List<EthernetSocket>();
                foreach (var child in this.children)
                {
                    sockets.AddRange(child.AllEthernetSockets);
                }

                return sockets;
            }
        }

        /// <summary>
        /// Collects children's results first, then this node's own CommunicationResource items,
        /// giving a depth-first order with descendants before the owner.
        /// </summary>
        public virtual IList<CommunicationResource> AllCommunicationResources
        {
            get
            {
                var resources = new List<CommunicationResource>();
                foreach (var child in this.children)
                {
                    resources.AddRange(child.AllCommunicationResources);
                }

                resources.AddRange(this.PhysicalResources.OfType<CommunicationResource>());

                return resources;
            }
        }

        /// <summary>
        /// Every read queries the agent repository again and picks the first agent whose
        /// CanGenerate accepts this equipment; FirstOrDefault gives null when none does.
        /// </summary>
        IConfigurationGenerationAgent GenerationAgent
        {
            get
            {
                var generationAgents = TopoAgentRepository.Instance.GetAgents<IConfigurationGenerationAgent>();

                this.generationAgent = generationAgents.FirstOrDefault((a) => a.CanGenerate(this));
                return this.generationAgent;
            }
        }

        /// <summary>
        /// Post-order walk: descendants come first, and this node is appended only when it has a
        /// mapping interface.
        /// </summary>
        public IList<Equipment> AllMappableDevices
        {
            get
            {
                var resources = new List<Equipment>();

                foreach (var child in this.children)
                {
                    resources.AddRange(child.AllMappableDevices);
                }

                // mapping allowed only if reference instance has a mapping interface
                if (this.HasMappingInterface)
                    resources.Add(this);

                return resources;
            }
        }

        /// <summary>
        /// True only when a reference instance exists and exposes at least one enabled interface of
        /// type Mapping; otherwise false.
        /// </summary>
        public bool HasMappingInterface
        {
            get
            {
                if (this.ReferenceInstance != null)
                {
                    return this.ReferenceInstance.ExposedInterfaces.Any(
                        @interface => @interface.InterfaceType == InterfaceType.Mapping && @interface.IsEnabled);
                }

                return false;
            }
        }

        #endregion

        #region Evict

        /// <summary>
        /// Tears down in a fixed order: own physical resources, configuration, interface links and
        /// reference instance, then every child recursively, then the base entity, and finally
        /// reports "Completed" progress, which each nested Equipment also does for itself.
        /// </summary>
        public override void Evict()
        {
            // Remove IO and other physical resources
            foreach (var resource in this.PhysicalResources)
            {
                resource.Evict();
            }

            this.PhysicalResources.Clear();

            // Remove configuration
            this.PhysicalConfiguration.Evict();

            // Remove template
            if (this.ReferenceInstance != null)
            {
                // Iterates a copied list so deleting links does not change the collection being
                // enumerated.
                foreach (var link in this.ReferenceInstance.InterfaceLinks.ToList())
                {
                    Instantiation.Domain.DeleteInterfaceLink(link);
                }

                ((Entity)this.ReferenceInstance).Evict();

                if (this.PhysicalConfiguration != null)
                {
                    this.PhysicalConfiguration.Evict();
                }
            }

            // Remove all children
            foreach (var child in this.Children)
            {
                child.Evict();
            }

            this.children.Clear();

            base.Evict();

            SvcExecutionContext.Current.AuditProvider.Progress("Completed");
        }
        #endregion

        /// <summary>
        /// Only the direct child receives this node's RootEntity; descendants the child already has
        /// keep whatever root they had.
        /// </summary>
        protected void AddChild(Equipment equipment)
        {
            this.children.Add(equipment);
            equipment.RootEntity = this.RootEntity;
            equipment.ParentEquipment = this;
        }

        /// <summary>
        /// Only drops the child from the list; its ParentEquipment and RootEntity are left as they
        /// were.
        /// </summary>
        protected void RemoveChild(Equipment equipment)
        {
            this.children.Remove(equipment);
        }

        #region PhysicalResource Handling

        /// <summary>
        /// Parent is set before the resource is added to the collection.
        /// </summary>
        public void AddPhysicalResource(PhysicalResource physicalResource)
        {
            physicalResource.Parent = this;
            this.PhysicalResources.Add(physicalResource);
        }

        /// <summary>
        /// Unlike Delete, this neither evicts the resource nor resets its Parent.
        /// </summary>
        public void RemovePhysicalResource(PhysicalResource physicalResource)
        {
            this.PhysicalResources.Remove(physicalResource);
        }

        #endregion

        #region Template Handling

        /// <summary>
        /// Returns the reference instance's exposed parameters directly, so a reference instance
        /// must be present.
        /// </summary>
        [SuppressMessage(
"Microsoft.Design",
"CA1024:UsePropertiesWhereAppropriate",
Justification = "Supression is OK here")]

        public virtual IList<InstanceParameter> GetInstanceParameters()
        {
            return this.ReferenceInstance.ExposedParameters;
        }

        /// <summary>
        /// Configures the instance parameter.
        /// </summary>
        /// <param name="parameterFullPath">The parameter full path.</param>
        /// <param name="value">The value.</param>
        public void ConfigureInstanceParameter(string parameterFullPath, string value)
        {
            // The value is read back from the instance after setting, so the update hook receives
            // the value as the instance stored it rather than the raw input.
            this.ReferenceInstance.SetParameterValue(parameterFullPath, value);
            this.OnInstanceParameterUpdated(parameterFullPath, this.ReferenceInstance.GetParameterValue(parameterFullPath));
        }

        /// <summary>
        /// Configures the instance parameter.
        /// </summary>
        /// <param name="parameterValuePairs">The parameter value to be set - key: parameter friendly path value: value.</param>
        public void ConfigureInstanceParameters(IEnumerable<Tuple<string, string>> parameterValuePairs)
        {
            // Hands OnInstanceParameterUpdated to the instance as the callback for the parameter
            // updates.
            this.ReferenceInstance.SetParameterValues(parameterValuePairs, OnInstanceParameterUpdated);
        }

        /// <summary>
        /// The flag is raised while the helper and ApplyTemplate run, so identifier, description
        /// and area hooks triggered meanwhile do not write back into $Name, $Description or $Area;
        /// it is lowered again afterwards.
        /// </summary>
        protected virtual void OnInstanceParameterUpdated(string parameterFullPath, string value)
        {
            this.HasImplicitParameterHandled = true;
            EntityUpdateHelper.OnImplicitParameterUpdated(this, parameterFullPath, value);
            this.ApplyTemplate();
            this.HasImplicitParameterHandled = false;
        }

        #endregion

        #region Override Inherited Methods

        /// <summary>
        /// Copies the new identifier into the instance's $Name unless the change itself came from
        /// an instance parameter update, then lets the base continue.
        /// </summary>
        protected override void OnIdentifierChanged(string propName, string oldValue)
        {
            if (!this.HasImplicitParameterHandled)
            {
                var instance = this.ReferenceInstance;
                if (instance != null)
                {
                    instance.SetParameterValue("$Name", this.Identifier);
                }
            }

            base.OnIdentifierChanged(propName, oldValue);
        }

        /// <summary>
        /// Same pattern as OnIdentifierChanged, targeting the $Description parameter.
        /// </summary>
        protected override void OnDescriptionChanged(string propName, string oldValue)
        {
            if (!this.HasImplicitParameterHandled)
            {
                var instance = this.ReferenceInstance;
                if (instance != null)
                {
                    instance.SetParameterValue("$Description", this.Description);
                }
            }

            base.OnDescriptionChanged(propName, oldValue);
        }

        /// <summary>
        /// Empty hook called before the area field changes, with the incoming value.
        /// </summary>
        protected virtual void OnAreaChanging(string propName, string value)
        {
        }

        /// <summary>
        /// Mirrors the area into $Area under the same flag guard; there is no base call here.
        /// </summary>
        protected virtual void OnAreaChanged(string propName, string oldValue)
        {
            if (!this.HasImplicitParameterHandled)
            {
                var instance = this.ReferenceInstance;
                if (instance != null)
                {
                    instance.SetParameterValue("$Area", this.Area);
                }
            }
        }

        protected virtual void OnReferenceInstanceChanged(string propName, TopologyInstance oldValue)
        {
        }

        #endregion

        #region IUpdatable Members

        /// <summary>
        /// The base implementation accepts every update with an empty reason.
        /// </summary>
        public virtual bool CanUpdate(UpdateArgs args, out string reasonNotUpdate)
        {
            reasonNotUpdate = string.Empty;
            return true;
        }

        /// <summary>
        /// Locks this entity for modification before delegating the property update to the helper
        /// with the "Device" type.
        /// </summary>
        public virtual void Update(UpdateArgs args)
        {
            this.LockForModification(this.Identifier, "editing the properties", true);
            EntityUpdateHelper.UpdateTemplatizedTopologyEntity(this, args, this.EntityType);
        }

        public override string NotificationEntityDisplayName
        {
            get
            {
                return this.Identifier;
            }
        }

        #endregion

        #region IDeletor<PhysicalResource> Members

        /// <summary>
        /// All steps run inside a transaction record: lock this device, lock the item for deletion,
        /// remove it, evict it and send a notification; Complete is set only after all of them
        /// return.
        /// </summary>
        public void Delete(PhysicalResource item)
        {
            using (var tr = new TransactionRecord("Delete", item.FullPath, string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Delete", item.EntityType), item.EntityType, false))
            {
                this.LockForModification(this.Identifier);
                item.LockForDeletion(item.Identifier, true);

                this.RemovePhysicalResource(item);
                item.Evict();

                NotificationHelper.SendNotification("Delete", this.FullPath, string.Format(CultureInfo.InvariantCulture, "{0} is deleted", item.Identifier), "Device", false);
                tr.Complete = true;
            }
        }

        /// <summary>
        /// Always allows deletion and leaves the reason empty.
        /// </summary>
        public bool CanDelete(PhysicalResource item, out string cannotDeleteReason)
        {
            cannotDeleteReason = string.Empty;
            return true;
        }

        #endregion

        #region IUpdateTemplateTarget Members

        /// <summary>
        /// Order of the result: this device if a newer template version exists, then updateable
        /// entities from every child subtree, then those reported by ServiceHandler resources.
        /// </summary>
        public virtual IEnumerable<ITemplatizedTopologyEntity> FetchUpdateableEntities()
        {
            var entities = new List<ITemplatizedTopologyEntity>();

            if (EntityUpdateHelper.HasNewTemplateVersion(this))
            {
                entities.Add(this);
            }

            entities.AddRange(from e in this.children from m in e.FetchUpdateableEntities() select m);
            entities.AddRange(from service in this.PhysicalResources.OfType<ServiceHandler>() from e in service.FetchUpdateableEntities() select e);
            return entities;
        }

        /// <summary>
        /// ApplyTemplate is passed to the helper as the step that reapplies the new template, and
        /// the helper returns the deleted interface links.
        /// </summary>
        public virtual void UpdateTemplate(string templateIdentifier, string templateVersion, out IList<InterfaceLink> deletedInterfaceLinks)
        {
            deletedInterfaceLinks = EntityUpdateHelper.UpdateTemplate(this, templateIdentifier, templateVersion, this.ApplyTemplate);
        }

        /// <summary>
        /// True only when the latest template for the same identifier has a version that compares
        /// strictly greater than the instance's; equal versions give false.
        /// </summary>
        public bool CanUpdate()
        {
            return Templatization.Domain.GetLatestTemplate(this.ReferenceInstance.Template.Identifier).Version.CompareTo(this.ReferenceInstance.Template.Version) > 0;
        }

        /// <summary>
        /// Children reapply first, then each physical resource receives this reference instance,
        /// then every element of the configuration set when one exists.
        /// </summary>
        public virtual void ApplyTemplate()
        {
            foreach (var child in this.children)
            {
                child.ApplyTemplate();
            }

            foreach (var resource in this.PhysicalResources)
            {
                resource.ApplyTemplate(this.ReferenceInstance);
            }

            if (this.PhysicalConfiguration != null)
            {
                foreach (var element in this.PhysicalConfiguration.Elements)
                {
                    element.ApplyTemplate();
                }
            }
        }

        #endregion

        #region IGeneratable

        /// <summary>
        /// Delegates to the agent picked by GenerationAgent for this equipment.
        /// </summary>
        public virtual bool GenerateConfiguration(ConfigurationGenerationContext context)
        {
            return GenerationAgent.GenerateConfiguration(context);
        }

        /// <summary>
        /// The base version always reports that generation is possible.
        /// </summary>
        public virtual bool CanGenerate(ConfigurationGenerationContext context)
        {
            return true;
        }

        #endregion

        #region DB Support

        /// <summary>
        /// Pre-order: this device is locked before its children, and each child locks its own
        /// subtree.
        /// </summary>
        public override void LockHierarchyForModification()
        {
            this.LockForModification(this.Identifier);
            foreach (var device in this.children)
            {
                device.LockHierarchyForModification();
            }
        }

        #endregion

        #region Notification

        /// <summary>
        /// The same oldPath and targetPath are forwarded to every descendant, so child messages
        /// report the moved ancestor's paths. With an instance, the message names it together with
        /// its template identifier and version.
        /// </summary>
        public void SendMoveNotification(string oldPath, string targetPath)
        {
            var content = this.ReferenceInstance != null
                              ? string.Format(
                                  CultureInfo.InvariantCulture,
                                  "{0} ({1} [{2}]) is moved from ({3}) to ({4})",
                                  this.ReferenceInstance.Identifier,
                                  this.ReferenceInstance.Template.Identifier,
                                  this.ReferenceInstance.Template.Version,
                                  oldPath,
                                  targetPath)
                              : string.Format(CultureInfo.InvariantCulture, "{0} is moved from ({1}) to ({2})", this.Identifier, this.FullPath, targetPath);

            NotificationHelper.SendNotification("Update", this.FullPath, content, this.EntityType);

            foreach (var child in this.children)
            {
                child.SendMoveNotification(oldPath, targetPath);
            }
        }

        #endregion

        #region Read/ReadComplete/Write

        /// <summary>
        /// Fresh empty collections are installed before base.Read. Fields are then read in the
        /// order Write stores them, and the reference instance's parameters are kept in the
        /// parameters field for ReadComplete.
        /// </summary>
        public override void Read(IReader reader)
        {
            this.Children = new List<Equipment>();
            this.PhysicalResources = new References<PhysicalResource>();
            base.Read(reader);

            this.HardwareReferenceTag = reader.Read<string>(Entity.NameOf(() => this.HardwareReferenceTag));
            this.Area = reader.Read<string>(Entity.NameOf(() => this.Area));
            this.ReferenceInstance = reader.ReadReferenceInstance(this.Identifier, out this.parameters);
            this.Children = reader.ReadCollectionByType<IList<Equipment>>(Entity.NameOf(() => this.Children));
            var resources = reader.ReadCollection<PhysicalResource>(Entity.NameOf(() => this.PhysicalResources));
            // Only resources whose IsValid is true are kept; a missing collection becomes null.
            this.PhysicalResources = resources == null ? null : new References<PhysicalResource>(resources.Where((item) => item.IsValid), this, "PhysicalResources", false);
            this.PhysicalConfiguration = reader.Read<LogicalConfigurationSet>(Entity.NameOf(() => this.PhysicalConfiguration));

            // Back-links are rebuilt here: each child's ParentEquipment and each resource's Parent
            // point to this node.
            this.children.ForEach(child => child.ParentEquipment = this);
            this.PhysicalResources.ForEach(resource => resource.Parent = this);

            if (this.PhysicalConfiguration != null)
            {
                // The configuration's Target is restored to this equipment before scanner blocks
                // are resolved.
                this.PhysicalConfiguration.Target = this;
                // Each ServerIoScannerBlock in the Modbus TCP client and server configurations
                // gets its IoScannerElement by looking up its stored IoScannerElementPath in the
                // reference instance.
                this.PhysicalConfiguration.Elements.OfType<MbTcpClientConfiguration>().SelectMany(e => e.IoScannerItems).OfType<ServerIoScannerBlock>().ForEach(s => s.IoScannerElement = this.ReferenceInstance.GetElement(s.IoScannerElementPath));
                this.PhysicalConfiguration.Elements.OfType<MbTcpServerLogicalConfiguration>().SelectMany(e => e.IoScannerItems).OfType<ServerIoScannerBlock>().ForEach(s => s.IoScannerElement = this.ReferenceInstance.GetElement(s.IoScannerElementPath));
            }
        }

        /// <summary>
        /// Applies the parameters kept by Read to the reference instance, then recurses into each
        /// child, so calling it once on the top node after Read covers the whole tree.
        /// </summary>
        public virtual void ReadComplete()
        {
            this.ReferenceInstance.SetInstanceParameters(this.parameters);
            this.children.ForEach(child => child.ReadComplete());
        }

        /// <summary>
        /// Writes base data, reference tag, area, reference instance, children, physical resources
        /// and configuration in the order Read expects; parent links are not written here and Read
        /// rebuilds them from the child lists.
        /// </summary>
        public override void Write(IWriter writer)
        {
            base.Write(writer);

            // Reference Tag
            writer.Write(Entity.NameOf(() => this.HardwareReferenceTag), this.HardwareReferenceTag);

            // Taxonomy
            writer.Write(Entity.NameOf(() => this.Area), this.Area);

            writer.WriteReferenceInstance(this.ReferenceInstance);

            writer.Write(Entity.NameOf(() => this.Children), (IList<Equipment>)this.children);
            writer.Write(Entity.NameOf(() => this.PhysicalResources), this.PhysicalResources);
            writer.Write(Entity.NameOf(() => this.PhysicalConfiguration), this.PhysicalConfiguration);
        }

        #endregion
    }
}
