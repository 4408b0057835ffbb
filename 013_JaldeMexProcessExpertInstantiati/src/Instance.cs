/*
 * Keeps a persisted record of one instantiated process template in step with a solver model built
 * from that template, and holds the rule-validity flags that follow from it. The solver is loaded
 * lazily through SolverInstance, and its exposed parameters, interfaces, elements and document
 * links are mirrored as child entities in the exposed collections, which form the hybrid model.
 * Changes enter through the SetParameterValue family, UpdateIdentifier, the interface-link methods
 * or UpdateTemplate, and each ends in SyncHybridModelAndValidate. That method copies solver state
 * back into the children, records modified parameters, refreshes the validity flags and propagates
 * to linked instances. Pending changes reach the InstanceData store when the entity is committed
 * or unloaded.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using JaldeMex.ProcessExpert.FoundationEssentials.Messaging;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Solver;
using JaldeMex.ProcessExpert.Templatization;
using SolverTemplate = JaldeMex.ProcessExpert.Solver.Template;
using Template = JaldeMex.ProcessExpert.Templatization.Template;
using Composite = JaldeMex.ProcessExpert.Solver.Composite;
using Parameter = JaldeMex.ProcessExpert.Solver.Parameter;

namespace JaldeMex.ProcessExpert.Instantiation
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Instantiation")]
    [Persistible]
    public abstract class Instance : BaseEntity
    {
        #region Fields

        /// <summary>
        /// Lazily filled from InstanceData by the ExternalLinkInfo property, and replaced whenever
        /// SyncSolverInstanceData runs.
        /// </summary>
        private ExternalLinkInfo externalLinkInfo;
        /// <summary>
        /// Cache behind SolverInstance. While it is null, the next read rebuilds the solver from
        /// the template; Unload and ReloadSolverInstance null it to force that.
        /// </summary>
        private SolverTemplate solverTemplateInstance;
        /// <summary>
        /// Re-entrancy guard for SyncHybridModelAndValidate. Syncing can call back into that method
        /// (SyncExposedParameter calls SetParameterValues), and the guard keeps the inner call from
        /// re-running validation and linked-instance propagation.
        /// </summary>
        private bool isupdateProcessRunning;
        /// <summary>
        /// Set the first time an exposed interface becomes disabled, so InterfaceDisableEvent is
        /// raised at most once. Nothing in this class resets it.
        /// </summary>
        private bool isEventRaised;
        /// <summary>
        /// Structural change flag. Together with ModifiedParameters it decides IsModified, which
        /// gates writing to InstanceData and updating the timestamp.
        /// </summary>
        private bool isModified;

        [Persistent]
        private string area;

        [DataMember(Name = "ExposedElements")]
        [Persistent]
        private References<InstanceStruct> exposedElements;

        [Persistent]
        [DataMember(Name = "ExposedInterfaces")]
        private References<InstanceInterface> exposedInterface;

        [Persistent]
        [DataMember(Name = "ExposedParameters")]
        private References<InstanceParameter> exposedParameter;

        [Persistent]
        [DataMember(Name = "DocumentLinks")]
        private References<InstanceDocumentLink> documentLink;

        [Persistent]
        [DataMember(Name = "InterfaceLinks")]
        private References<InterfaceLink> interfaceLinks;

        [Persistent]
        private bool isDataValid;

        [Persistent]
        private bool isElementRuleValid;

        [Persistent]
        private bool isInterfaceElementRuleValid;

        [Persistent]
        private bool isInterfaceRuleValid;

        [Persistent]
        private bool isValid;

        [Persistent]
        private string name;

        [Persistent]
        [DataMember(Name = "Parent")]
        private Reference<Folder> parent;

        [DataMember(Name = "Template")]
        [Persistent]
        private Reference<Template> template;

        [Persistent(Indexed = true)]
        private string templateIdentifier;

        [Persistent]
        private Reference<InstanceData> instanceData;

        [Persistent]
        private DateTime lastModificationTime;

        [Persistent(Indexed = true)]
        [DataMember(Name = "FolderHierarchy")]
        private References<Folder> folderHierarchy;

        [Persistent]
        private bool hasMagicFunction;

        #endregion

        #region Constructor

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Scope = "member", Justification = "OK")]
        protected Instance(string templateIdentifier, string templateVersion)
        {
            // Picks the first template that matches both identifier and version. It must be
            // assigned before anything touches SolverInstance, because the solver is loaded from
            // Template. The setter also fills TemplateIdentifier through OnTemplateChanged.
            Template = Templatization.Domain.GetAllTemplates(templateIdentifier, new Version(templateVersion)).FirstOrDefault();
            Template.LockForModification(templateIdentifier);
            // A new instance counts as modified even before any parameter changes, so its first
            // commit or unload writes InstanceData.
            isModified = true;
            // The collections have to exist before the Create methods below add to them.
            Init();
            // This first read of SolverInstance loads the solver. Because no InstanceData exists
            // yet, SyncSolverInstanceData creates a new one instead of synchronizing.
            SolverInstance.SetDefaultValueForParameters();
            var composite = SolverInstance as Composite;
            if (composite != null)
            {
                // Only composite solvers have element selections, so non-composite templates skip
                // this default step.
                composite.SetDefaultValueForElementSelection();
            }

            // Builds the mirror children from the freshly defaulted solver. No
            // SyncHybridModelAndValidate runs here, so validity flags keep their default false
            // until the first change.
            CreateExposedElements();
            CreateExposedInterfaces();
            CreateExposedParameters();
            CreateDocumentLinks();
            // Starts empty, because no parent has been assigned yet.
            FolderHierarchy = new References<Folder>();
            // Registers this instance as a user of the template; Evict and UpdateTemplate remove
            // that registration.
            Templatization.Domain.AddExternalReference(this, Template);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the Area
        /// </summary>
        [DataMember]
        [Persistent]
        public string Area
        {
            get
            {
                // Mirrors the solver's $Area parameter, and is assigned only in
                // SetParameterValueInternal.
                return area;
            }

            private set
            {
                // This compare-then-notify pattern is shared by every setter below: OnModified
                // fires only on a real change and receives the property name, the new value and
                // the old value.
                if (area != value)
                {
                    var oldvalue = area;
                    area = value;
                    OnModified("Area", value, oldvalue, true);
                }
            }
        }

        /// <summary>
        /// Gets the collection of struct elements in this instance those are exposed based on the exposed elements defined in the template.
        /// </summary>
        /// <remarks>
        /// Used for compatibility with current server.
        /// </remarks>
        /// <value>
        /// Collection of Elements
        /// </value>
        [Persistent]
        [ExposeAsReadOnly]
        public IList<InstanceStruct> ExposedElements
        {
            get
            {
                // ReadOnlyCollection wraps the live list instead of copying it, so callers see
                // later additions but cannot add or remove items themselves.
                return new ReadOnlyCollection<InstanceStruct>(exposedElements);
            }

            private set
            {
                if (exposedElements != value)
                {
                    var oldvalue = exposedElements;
                    // The given list is not stored as is. Its items are copied into a new
                    // References owned by this entity under the persisted property name.
                    exposedElements = new References<InstanceStruct>(value, this, "ExposedElements", false);
                    OnModified("ExposedElements", value, oldvalue, true);
                }
            }
        }

        /// <summary>
        /// Gets the Exposed Interface. This is set of interfaces available based on the exposed interface of the template.
        /// </summary>
        /// <remarks>
        /// Used for compatibility with current server.
        /// </remarks>
        /// <value>
        /// Collection of Interface
        /// </value>
        [Persistent]
        [ExposeAsReadOnly]
        public IList<InstanceInterface> ExposedInterfaces
        {
            get
            {
                // Read-only view over the live interface list. Changes go only through the private
                // reconciliation methods.
                return new ReadOnlyCollection<InstanceInterface>(exposedInterface);
            }

            private set
            {
                if (exposedInterface != value)
                {
                    var oldValue = exposedInterface;
                    // Wraps the assigned list in an owned References, the same way as
                    // ExposedElements.
                    exposedInterface = new References<InstanceInterface>(value, this, "ExposedInterfaces", false);
                    OnModified("ExposedInterfaces", value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Gets the Exposed Parameter. This is set of parameters available based on the exposed parameter of the template.
        /// </summary>
        /// <remarks>
        /// Used for compatibility with current server.
        /// </remarks>
        /// <value>
        /// Collection of Parameter
        /// </value>
        [Persistent]
        [ExposeAsReadOnly]
        public IList<InstanceParameter> ExposedParameters
        {
            get
            {
                // Read-only view over the live parameter list. Values are changed through
                // SetParameterValue, not through this list.
                return new ReadOnlyCollection<InstanceParameter>(exposedParameter);
            }

            private set
            {
                if (exposedParameter != value)
                {
                    var oldValue = exposedParameter;
                    // Wraps the assigned list in an owned References, the same way as
                    // ExposedElements.
                    exposedParameter = new References<InstanceParameter>(value, this, "ExposedParameters", false);
                    OnModified("ExposedParameters", value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Gets the DocumentLinks
        /// </summary>
        [Persistent]
        [ExposeAsReadOnly]
        public IList<InstanceDocumentLink> DocumentLinks
        {
            get
            {
                // Read-only view over the live document-link list.
                return new ReadOnlyCollection<InstanceDocumentLink>(documentLink);
            }

            private set
            {
                if (documentLink != value)
                {
                    var oldValue = documentLink;
                    // Wraps the assigned list in an owned References, the same way as
                    // ExposedElements.
                    documentLink = new References<InstanceDocumentLink>(value, this, "DocumentLinks", false);
                    OnModified("DocumentLinks", value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Gets the InterfaceLinks
        /// </summary>
        [Persistent]
        [ExposeAsReadOnly]
        public References<InterfaceLink> InterfaceLinks
        {
            get
            {
                // Returns the live References, not a read-only wrapper. Adding and removing links
                // is done by AddInterfaceLink and RemoveInterfaceLink, which also resync.
                return interfaceLinks;
            }

            private set
            {
                if (interfaceLinks != value)
                {
                    var oldValue = interfaceLinks;
                    // Wraps the assigned collection in an owned References, the same way as
                    // ExposedElements.
                    interfaceLinks = new References<InterfaceLink>(value, this, "InterfaceLinks", false);
                    OnModified("InterfaceLinks", value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether instance parameter values are unchanged when instance structure is changed.
        /// True if instance parameter values are same before and after instance structure modification, otherwise false.
        /// </summary>
        [DataMember]
        [Persistent]
        public bool IsDataValid
        {
            get
            {
                // Computed in ValidateRules: no invalid solver parameters and a valid template.
                // SetDataInvalid clears it.
                return isDataValid;
            }

            private set
            {
                if (isDataValid != value)
                {
                    var oldvalue = isDataValid;
                    isDataValid = value;
                    OnModified("IsDataValid", value, oldvalue, true);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether instance mapped elements of exposed element is in non-conflicting state.
        /// True if  instance mapped elements of exposed element is in non-conflicting state, otherwise false.
        /// </summary>
        [Persistent]
        [DataMember]
        public bool IsElementRuleValid
        {
            get
            {
                // Copied from the solver after each ValidateRule run in ValidateRules.
                return isElementRuleValid;
            }

            private set
            {
                if (isElementRuleValid != value)
                {
                    var oldValue = isElementRuleValid;
                    isElementRuleValid = value;
                    OnModified("IsElementRuleValid", value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether instance mapped elements instances on other side of instance interface is in non-conflicting state.
        /// True if  instance mapped elements instances on other side of instance interface is in non-conflicting state, otherwise false.
        /// </summary>
        [Persistent]
        [DataMember]
        public bool IsInterfaceElementRuleValid
        {
            get
            {
                // Copied from the solver after each ValidateRule run in ValidateRules.
                return isInterfaceElementRuleValid;
            }

            private set
            {
                if (isInterfaceElementRuleValid != value)
                {
                    var oldValue = isInterfaceElementRuleValid;
                    isInterfaceElementRuleValid = value;
                    OnModified("IsInterfaceElementRuleValid", value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether instance interfaces is in non-conflicting state.
        /// True if  instance interfaces is in non-conflicting state, otherwise false.
        /// </summary>
        [DataMember]
        [Persistent]
        public bool IsInterfaceRuleValid
        {
            get
            {
                // Copied from the solver after each ValidateRule run in ValidateRules.
                return isInterfaceRuleValid;
            }

            private set
            {
                if (isInterfaceRuleValid != value)
                {
                    var oldValue = isInterfaceRuleValid;
                    isInterfaceRuleValid = value;
                    OnModified("IsInterfaceRuleValid", value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether all in the instance structure is valid.
        /// True if  all in the instance structure is valid, otherwise false.
        /// </summary>
        [DataMember]
        [Persistent]
        public bool IsValid
        {
            get
            {
                // AND of IsDataValid and the three rule flags, recomputed on each full sync and
                // reported to the parent folder.
                return isValid;
            }

            private set
            {
                if (isValid != value)
                {
                    var oldValue = isValid;
                    isValid = value;
                    OnModified("IsValid", value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Gets the Name
        /// </summary>
        [Persistent]
        public string Name
        {
            get
            {
                // Set from the $Name parameter. The default CreateIdentifierFromRule returns it as
                // the Identifier.
                return name;
            }

            private set
            {
                if (name != value)
                {
                    var oldvalue = name;
                    name = value;
                    // Unlike Area, Name is reported with false as the last OnModified argument.
                    OnModified("Name", value, oldvalue, false);
                }
            }
        }

        /// <summary>
        /// Gets the parent object of the instance. If null, the instance is directly under the system root.
        /// </summary>
        [Persistent]
        [Trigger(TriggerOrder.PreCommit, "OnParentChanged")]
        public Folder Parent
        {
            get
            {
                // The Reference converts implicitly to the Folder it holds, or to null when the
                // instance sits at the root.
                return parent;
            }

            internal set
            {
                // Captures the instance so the handler is invoked on it right after the change is
                // recorded.
                var this_ = this;
                if (parent != value)
                {
                    var oldValue = (Folder)parent;
                    parent = value;
                    OnModified("Parent", value, oldValue, true);
                    // Called directly from the setter, so FolderHierarchy is rebuilt as soon as
                    // Parent changes.
                    this_.OnParentChanged("Parent", oldValue);
                }
            }
        }

        /// <summary>
        /// Gets the Template
        /// </summary>
        [Persistent]
        [EagerLoad]
        [Trigger(TriggerOrder.PreCommit, "OnTemplateChanged")]
        public Template Template
        {
            get
            {
                // Eager-loaded, because SolverInstance, ValidateRules and the interface filters
                // all read it.
                return template;
            }

            private set
            {
                var this_ = this;
                if (template != value)
                {
                    var oldValue = (Template)template;
                    template = value;
                    OnModified("Template", value, oldValue, true);
                    // Keeps TemplateIdentifier in line with the new template; the handler ignores
                    // both of its arguments.
                    this_.OnTemplateChanged("Template", oldValue);
                }
            }
        }

        /// <summary>
        /// Gets the Template Identifier
        /// </summary>
        [Persistent(Indexed = true)]
        public string TemplateIdentifier
        {
            get
            {
                // Indexed copy of Template.Identifier, kept current by OnTemplateChanged.
                return templateIdentifier;
            }

            private set
            {
                if (templateIdentifier != value)
                {
                    var oldvalue = templateIdentifier;
                    templateIdentifier = value;
                    OnModified("TemplateIdentifier", value, oldvalue, false);
                }
            }
        }

        /// <summary>
        /// Gets this instance data
        /// </summary>
        [Persistent]
        private InstanceData InstanceData
        {
            get
            {
                // Persistent store of the serialized solver data. It is created on first solver
                // load when missing, and written by Committed and Unload.
                return instanceData;
            }

            set
            {
                if (instanceData != value)
                {
                    var oldValue = (InstanceData)instanceData;
                    instanceData = value;
                    OnModified("InstanceData", value, oldValue, false);
                }
            }
        }

        /// <summary>
        /// Gets the last modification time stamp
        /// </summary>
        [Persistent]
        public DateTime LastModificationTime
        {
            get
            {
                // Local time of the last full sync that found the instance modified (see
                // UpdateTimeStamp).
                return lastModificationTime;
            }

            private set
            {
                if (lastModificationTime != value)
                {
                    var oldvalue = lastModificationTime;
                    lastModificationTime = value;
                    OnModified("LastModificationTime", value, oldvalue, false);
                }
            }
        }

        /// <summary>
        /// Gets the Folder Hierarchy
        /// </summary>
        [Persistent(Indexed = true)]
        [ExposeAsReadOnly]
        public References<Folder> FolderHierarchy
        {
            get
            {
                // Ordered from the topmost folder down to the direct parent, and rebuilt by
                // UpdateFolderHierarchy.
                return folderHierarchy;
            }

            private set
            {
                if (folderHierarchy != value)
                {
                    var oldValue = folderHierarchy;
                    folderHierarchy = new References<Folder>(value, this, "FolderHierarchy", false);
                    OnModified("FolderHierarchy", value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Gets the HasMagicFunction
        /// </summary>
        [Persistent]
        public bool HasMagicFunction
        {
            get
            {
                // Recomputed from the solver on each full sync; UpdateTemplate reads it to decide
                // whether to run magic functions.
                return hasMagicFunction;
            }

            private set
            {
                if (hasMagicFunction != value)
                {
                    var oldvalue = hasMagicFunction;
                    hasMagicFunction = value;
                    OnModified("HasMagicFunction", value, oldvalue, false);
                }
            }
        }

        /// <summary>
        /// Gets the Checksum
        /// </summary>
        public string InstanceDataChecksum
        {
            get
            {
                // Reading this goes through the InstanceData store, not through the loaded solver.
                return this.InstanceData.CheckSum;
            }
        }

        /// <summary>
        /// Gets a value indicating whether instance is modified
        /// </summary>
        public bool IsModified
        {
            get
            {
                // Counts as modified when structure changed or when at least one parameter change
                // has been collected since the last Unload.
                return isModified || (this.ModifiedParameters != null && this.ModifiedParameters.Count() > 0);
            }
        }

        protected virtual string IdentifierValidationRegex
        {
            get
            {
                // Subclasses override this, and LoadSolverInstance passes the value to each solver
                // it loads.
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the instance of solver template.
        /// </summary>
        public SolverTemplate SolverInstance
        {
            get
            {
                // Lazy load: builds the solver, then creates or synchronizes InstanceData. Until
                // then, reading the property has side effects.
                if (this.solverTemplateInstance == null)
                {
                    LoadSolverInstance();
                    this.SyncSolverInstanceData();
                }

                return this.solverTemplateInstance;
            }
        }

        /// <summary>
        /// Gets the full path.
        /// </summary>
        /// <value>Full path of the entity.</value>
        public override string FullPath
        {
            get
            {
                if (this.Parent == null)
                {
                    return this.Identifier;
                }

                // Joins the parent's full path and this Identifier with a backslash. For example,
                // a parent path "Plant\Area1" and identifier "P-101" give "Plant\Area1\P-101";
                // with no parent the result is just "P-101".
                return this.Parent.FullPath + "\\" + this.Identifier;
            }
        }

        public override string NotificationEntity
        {
            get
            {
                return "Instance(s)";
            }
        }

        /// <summary>
        /// Gets the type of the entity.
        /// </summary>
        /// <value>Type of the entity.</value>
        public override string EntityType
        {
            get
            {
                return "Instance";
            }
        }

        /// <summary>
        /// Accumulates solver parameter changes across syncs. Unload sets it to null, which resets
        /// IsModified.
        /// </summary>
        public ModifiedParameterInfo ModifiedParameters { get; private set; }

        internal ExternalLinkInfo ExternalLinkInfo
        {
            get
            {
                // Loaded once from InstanceData. SyncSolverInstanceData can replace it later.
                if (externalLinkInfo == null)
                {
                    externalLinkInfo = this.InstanceData.GetExternalLinkData();
                }

                return externalLinkInfo;
            }
        }

        /// <summary>
        /// Created by LoadSolverInstance together with the solver. SyncLinkedInstances reads its
        /// ModifiedInstances list.
        /// </summary>
        private ExternalSolver ExternalSolver { get; set; }
        #endregion

        #region Methods

        #region Public Methods
        protected override bool IsLockedForModification()
        {
            // For this entity, "locked for modification" means holding an exclusive write lock.
            return this.IsWriteLockedExclusively();
        }

        public override void Committed(EntityState state)
        {
            // Deleted or evicted instances are not relocked or written back; they only get the
            // base handling.
            if (state != EntityState.Deleted && state != EntityState.Evicted)
            {
                ////When a new instance is committed to Main store, no transaction scope would be available with Server. 
                ////so we will lock the instance here once it is committed into Main database.
                ////Whenever a new instance is created it will get Committed in Main store means this needs to be locked anyway.
                if (!this.IsFrameLockedForModification())
                {
                    // Holds the lock with the instance's own Identifier, so later changes in this
                    // frame work on a locked entity.
                    this.LockForModification(this.Identifier);
                }

                ////whenever changes are made on the Main Store, this needs to be serialized and synced to the InstanceData store
                this.UpdateInstanceData(true);
            }

            base.Committed(state);
        }

        public void Unload(bool commitImmediately = false)
        {
            // The write must come before the flags are cleared, because UpdateInstanceData checks
            // IsModified.
            this.UpdateInstanceData(commitImmediately);
            this.isModified = false;
            this.ModifiedParameters = null;
            // Drops the solver, so the next SolverInstance read reloads it from the template and
            // resynchronizes InstanceData.
            this.solverTemplateInstance = null;
            this.InstanceData.Unload();
        }

        private void UpdateInstanceData(bool commitImmediately)
        {
            if (!this.IsModified)
            {
                return;
            }

            // The flag is passed through unchanged: Committed always passes true, while Unload
            // passes its caller's choice.
            this.InstanceData.Update(commitImmediately);
        }

        public override void Evict()
        {
            // Each loop works on a ToList snapshot so items can be removed from the live
            // References while iterating. Every child is detached before it is evicted.
            foreach (var param in exposedParameter.ToList())
            {
                exposedParameter.Remove(param);
                param.Evict();
            }

            foreach (var interfce in exposedInterface.ToList())
            {
                exposedInterface.Remove(interfce);
                interfce.Evict();
            }

            foreach (var element in exposedElements.ToList())
            {
                exposedElements.Remove(element);
                element.Evict();
            }

            foreach (var doc in documentLink.ToList())
            {
                documentLink.Remove(doc);
                doc.Evict();
            }

            // The children have been detached first, so evicting InstanceData here is followed by
            // dropping the template registration.
            this.InstanceData.Evict();
            try
            {
                Templatization.Domain.RemoveExternalReference(this, this.Template);
            }
            catch (EntityNotFoundException e)
            {
                // A missing template or registration is logged at Info level and does not stop
                // eviction.
                SvcExecutionContext.Current.ServiceHub.Logger.Log(NLog.LogLevel.Info, e.Message);
            }
            
            // The base eviction runs last, after every owned child and the template registration
            // have been released.
            base.Evict();
        }

        #endregion

        internal void AddInterfaceLink(InterfaceLink interfaceLink)
        {
            // Treats a link as a duplicate when the same endpoints exist in either direction. A
            // link A:x to B:y matches an existing A:x to B:y or B:y to A:x. In that case nothing
            // is added, no sync runs and the modified flag is left alone.
            if (!interfaceLinks.Any(p => (p.SourceInstance.Identifier == interfaceLink.SourceInstance.Identifier && p.DestinationInstance.Identifier == interfaceLink.DestinationInstance.Identifier && p.SourceInterfaceFullPath == interfaceLink.SourceInterfaceFullPath && p.DestinationInterfaceFullPath == interfaceLink.DestinationInterfaceFullPath)
             || (p.SourceInstance.Identifier == interfaceLink.DestinationInstance.Identifier && p.DestinationInstance.Identifier == interfaceLink.SourceInstance.Identifier && p.SourceInterfaceFullPath == interfaceLink.DestinationInterfaceFullPath && p.DestinationInterfaceFullPath == interfaceLink.SourceInterfaceFullPath)))
            {
                interfaceLinks.Add(interfaceLink);
                this.SyncHybridModelAndValidate();
                isModified = true;
            }
        }

        internal void RemoveInterfaceLink(InterfaceLink interfaceLink)
        {
            // Removal locks the instance first, while AddInterfaceLink does not lock on its own.
            this.LockForModification(Identifier);
            interfaceLinks.Remove(interfaceLink);
            // Resync after the removal so validation and linked instances reflect the missing
            // link.
            this.SyncHybridModelAndValidate();
            isModified = true;
        }

        /// <summary>
        /// Gets the at element which has the defined element fill path identifier
        /// </summary>
        /// <param name="elementFullPath">Element full path.</param>
        /// <returns>Element object.</returns>
        public InstanceStruct GetExposedElement(string elementFullPath)
        {
            // Linear search by full path. Returns the first match, or null when nothing is exposed
            // at that path.
            return exposedElements.FirstOrDefault((element) => { return element.FullPath == elementFullPath; });
        }

        /// <summary>
        /// Gets the interface which has defined full path
        /// </summary>
        /// <param name="interfaceFullPath">Interface full path.</param>
        /// <returns>Interface object</returns>
        public InstanceInterface GetExposedInterface(string interfaceFullPath)
        {
            // Linear search by full path. Returns null when nothing is exposed at that path.
            return this.exposedInterface.FirstOrDefault((intf) => { return intf.FullPath == interfaceFullPath; });
        }

        /// <summary>
        /// Gets the parameter based on the parameter full path.
        /// </summary>
        /// <param name="parameterFullPath">The parameter full path.</param>
        /// <returns>The parameter object.</returns>
        public InstanceParameter GetExposedParameter(string parameterFullPath)
        {
            // Linear search by full path. Returns null when the parameter is not exposed, and the
            // SetParameterValue overloads depend on that.
            return this.exposedParameter.FirstOrDefault((parameter) => { return parameter.FullPath == parameterFullPath; });
        }

        /// <summary>
        /// Gets the parameter value based on the parameter full path.
        /// </summary>
        /// <param name="parameterFullPath">The parameter full path.</param>
        /// <returns>The parameter value.</returns>
        public string GetParameterValue(string parameterFullPath)
        {
            // Reads the resolved value from the solver, so it works for any solver parameter path,
            // not just exposed ones.
            return this.SolverInstance.GetParameterValue(parameterFullPath);
        }

        public void ExecuteMagicFunctions()
        {
            // Magic functions can change solver parameters, so a full sync follows to copy the
            // results into the mirror children.
            this.SolverInstance.ExecuteMagicFunctions();
            this.SyncHybridModelAndValidate();
        }

        public void SetParameterValue(InstanceParameter parameter)
        {
            // The parameter's current Expression is pushed into the solver, followed by one full
            // sync.
            this.SetParameterValueInternal(parameter);
            this.SyncHybridModelAndValidate();
        }

        /// <summary>
        /// Sets a value for the parameter based on its full path.
        /// </summary>
        /// <param name="parameterFullPath">The full path of the parameter.</param>
        /// <param name="value">The value to be set.</param>
        public void SetParameterValue(string parameterFullPath, string value)
        {
            var instParam = this.GetExposedParameter(parameterFullPath);
            // An unknown path or an unchanged expression does nothing, which avoids a needless
            // sync. For example, setting "$Area" to its current text is a no-op.
            if (instParam != null && instParam.Expression != value)
            {
                instParam.Expression = value;
                SetParameterValue(instParam);
            }
        }

        public virtual void SyncProgressOnInstanceUpdate()
        {
        }

        /// <summary>
        /// Pushes every parameter first and syncs once at the end. SyncExposedParameter relies on
        /// this to re-apply a batch.
        /// </summary>
        public void SetParameterValues(IEnumerable<InstanceParameter> parameters)
        {
            foreach (var parameter in parameters)
            {
                this.SetParameterValueInternal(parameter);
            }

            this.SyncHybridModelAndValidate();
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "OK")]
        public void SetParameterValues(IEnumerable<Tuple<string, string>> parameterPathValuePairs)
        {
            // Same as the overload below, without a per-parameter callback.
            SetParameterValues(parameterPathValuePairs, null);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "OK")]
        public void SetParameterValues(IEnumerable<Tuple<string, string>> parameterPathValuePairs, Action<string, string> parameterValueHandler)
        {
            // Tracks whether any value differed, so that one sync runs at the end and an
            // all-unchanged batch triggers none.
            bool parameterValueModified = false;

            foreach (var parameterPathValuePair in parameterPathValuePairs)
            {
                var instPara = this.GetExposedParameter(parameterPathValuePair.Item1);
                var parameterValue = parameterPathValuePair.Item2;
                // Only parameters whose new text differs from the stored Expression are written.
                if (parameterValue != instPara.Expression)
                {
                    parameterValueModified = true;
                    instPara.Expression = parameterValue;
                    SetParameterValueInternal(instPara);
                    if (parameterValueHandler != null)
                    {
                        // The callback gets the solver's resolved value read back after the write,
                        // not the raw text that was supplied.
                        parameterValueHandler(parameterPathValuePair.Item1, this.SolverInstance.GetParameterValue(instPara.FullPath));
                    }
                }
            }

            if (parameterValueModified)
            {
                this.SyncHybridModelAndValidate();
            }
        }

        /// <summary>
        /// Updates the instance name
        /// </summary>
        public void UpdateIdentifier()
        {
            // Recomputes the identifier from the naming rule, and resyncs only when the result
            // actually differs.
            var oldIdentifier = Identifier;
            Identifier = CreateIdentifierFromRule();
            if (Identifier != oldIdentifier)
            {
                this.SyncHybridModelAndValidate();
            }
        }

        /// <summary>
        /// Updates the template.
        /// </summary>
        /// <param name="templateIdentifier">The template identifier.</param>
        /// <param name="templateVersion">The template version.</param>
        public void UpdateTemplate(string templateIdentifier, string templateVersion, out IList<InterfaceLink> deletedInterfaceLinks)
        {
            var oldTemplate = this.Template;
            // Callers always receive a list: it stays empty when no update happens.
            deletedInterfaceLinks = new List<InterfaceLink>();

            // A blank identifier means "no change": the method returns without locking or touching
            // the template.
            if (string.IsNullOrWhiteSpace(templateIdentifier))
            {
                return;
            }

            // Locks the instance before any lookup, so a failed lookup below still leaves it
            // locked.
            this.LockForModification(this.Identifier);

            var newTemplate = Templatization.Domain.GetTemplate(templateIdentifier, new Version(templateVersion));
            if (newTemplate == null)
            {
                throw new TemplateNotFoundException(string.Format(CultureInfo.InvariantCulture, "{0} is not updated - template ({1}[{2}]) does not exist.", this.Identifier, templateIdentifier, templateVersion));
            }

            // Holds a view lock on the target template for the rest of the transaction while the
            // instance is rebuilt from it.
            newTemplate.LockForViewingWithinTransactionScope(newTemplate.Identifier);
            if (this.Template.Identifier == newTemplate.Identifier && this.Template.Version == newTemplate.Version)
            {
                // Picking the current template identifier and version is an error, not a silent
                // no-op.
                throw new UpdateTemplateException(string.Format(CultureInfo.InvariantCulture, "{0} ({1} [{2}]) template is not replaced - selected template is the existing template.", this.Identifier, this.TemplateIdentifier, this.Template.Version));
            }

            // All interface links are removed before switching, because the new template's
            // interfaces may not match the linked paths. The removed links are handed back through
            // the out parameter.
            deletedInterfaceLinks = this.DeleteInterfaceLinksForUpdateTemplate();

            this.Template = newTemplate;

            // The solver must be rebuilt from the new template before reconciliation, since each
            // reconcile step reads SolverInstance.
            this.ReloadSolverInstance();
            this.CreateOrDeleteDocumentLinksForUpdateTemplate();
            this.CreateOrDeleteExposedElementsForUpdateTemplate();
            // Only parameters kept from the old template (same path and type) are returned, so
            // their old expressions can be re-applied below.
            IDictionary<string, InstanceParameter> resultExposedParams = this.CreateOrDeleteExposedParametersForUpdateTemplate();
            this.CreateOrDeleteExposedInterfacesForUpdateTemplate();

            UpdateExtendedHybridModelForTemplateModification();
            // Defaults are applied to the new solver before the retained values override them.
            SolverInstance.SetDefaultValueForParameters();
            var composite = SolverInstance as Composite;
            if (composite != null)
            {
                composite.SetDefaultValueForElementSelection();
            }

            // Element name and description should be recreated on Update template.
            Identifier = string.Empty;
            // $InstanceID is skipped because SetParameterValueInternal rejects it.
            foreach (InstanceParameter ip in resultExposedParams.Values)
            {
                if (ip.FullPath != "$InstanceID")
                {
                    SetParameterValueInternal(ip);
                }
            }

            // Pushes every exposed parameter except $InstanceID, newly created ones included, and
            // then runs the full sync that refreshes validation and HasMagicFunction.
            ResolveParameterValues();

            // Moves the template registration from the old template to the new one.
            Templatization.Domain.RemoveExternalReference(this, oldTemplate);
            Templatization.Domain.AddExternalReference(this, this.Template);

            // HasMagicFunction was just recomputed by the sync inside ResolveParameterValues.
            if (this.HasMagicFunction)
            {
                this.ExecuteMagicFunctions();
            }
        }

        /// <summary>
        /// Hook for subclasses, called during UpdateTemplate after the mirror children are
        /// reconciled and before solver defaults are applied.
        /// </summary>
        protected virtual void UpdateExtendedHybridModelForTemplateModification()
        {
        }

        private void SyncHybridModelAndValidate()
        {
            //// We will always have uptodate data in the hybrid model whenever any parameter is changed in the SOLVER,
            ////  since we are synchronizing the objects.
            //// these functions loads the hybrid model data into the SOLVER.
            SyncHybridModelData();

            //// Prevent recursive call.
            if (!this.isupdateProcessRunning)
            {
                // The flag is cleared in the finally block, so an exception does not leave later
                // syncs permanently skipped.
                this.isupdateProcessRunning = true;
                try
                {

                ////Whenever there is any change in the SOLVER, the HasMagicFunction's value should be set.
                this.HasMagicFunction = this.SolverInstance.HasMagicFunction();

                ////Whenever there is parameter value change in Solver, modified parameters info should
                //// be prepared which be used subsequently to sync the information in the MagicFunctionManager.
                FillModifiedParametersInfo();

                // Must run after FillModifiedParametersInfo, because IsModified counts the
                // parameters collected there.
                this.UpdateTimeStamp();

                SyncExtendedHybridModelData();

                ////validate the rule and then update the Hybrid Model data with the rule status
                ValidateRules();

                ////Sync Linked Instance interfaces and its element data.
                SyncLinkedInstances();
                }
                finally
                {
                this.isupdateProcessRunning = false;
                }

                // Runs only in the outermost call and only when the guarded block completed
                // without throwing.
                OnHybridModelUpdated();
            }
        }

        /// <summary>
        /// Hook for subclasses, called once after each completed outermost sync.
        /// </summary>
        protected virtual void OnHybridModelUpdated()
        {
        }

        private void SyncLinkedInstances()
        {
            // The solver adds linked instances it affected to ModifiedInstances. Deleted and
            // evicted ones are skipped.
            var linkedInstances = this.ExternalSolver.ModifiedInstances.Where((inst) =>
                inst.EntityState != EntityState.Deleted && inst.EntityState != EntityState.Evicted);

            foreach (Instance instance in linkedInstances)
            {
                // Each linked instance is locked and runs its own full sync, guarded by its own
                // flag.
                instance.LockForModification(instance.Identifier);
                instance.SyncHybridModelAndValidate();
            }

            // Clearing afterwards ensures the same changes are not propagated again on the next
            // sync.
            this.ExternalSolver.ModifiedInstances.Clear();
        }

        private void FillModifiedParametersInfo()
        {
            if (ModifiedParameters == null)
            {
                // Created on demand after Unload has reset it to null.
                ModifiedParameters = new ModifiedParameterInfo();
            }

            foreach (Parameter parameter in this.SolverInstance.AllParameters)
            {
                if (parameter.IsModified)
                {
                    ModifiedParameters.AddModifiedParameter(parameter);
                    // Resetting the solver flag ensures each change is recorded only once, even
                    // when syncs repeat.
                    parameter.IsModified = false;
                }
            }
        }

        private void UpdateTimeStamp()
        {
            var now = DateTime.Now;
            if (IsModified)
            {
                // Uses local time, and only when the instance is modified, so a sync with no
                // changes keeps the old timestamp.
                LastModificationTime = now;
            }
        }

        /// <summary>
        /// Hook for subclasses, run after the timestamp update and before rule validation, inside
        /// the recursion guard.
        /// </summary>
        protected virtual void SyncExtendedHybridModelData()
        {
        }

        public void ResolveParameterValues()
        {
            // Filters on Identifier, not FullPath, and then re-applies every other exposed
            // parameter's Expression before a single sync.
            foreach (var parameter in this.exposedParameter.Where((exp) => exp.Identifier != "$InstanceID"))
            {
                SetParameterValueInternal(parameter);
            }

            this.SyncHybridModelAndValidate();
        }

        /// <summary>
        /// Creates the Identifier from naming convention manager.
        /// </summary>
        protected virtual string CreateIdentifierFromRule()
        {
            // The default identifier is the Name. Subclasses can build it from a naming rule; it
            // is used on $Name changes and in UpdateIdentifier.
            return Name;
        }

        /// <summary>
        /// Updates the Folder hierarchy
        /// </summary>
        /// <param name="parent">The parent.</param>
        public void UpdateFolderHierarchy(Folder parent)
        {
            var hierarchyList = new List<Folder>();

            // Build the folder hierarchy in the reverse order
            for (var currFolder = parent; currFolder != null; currFolder = currFolder.Parent)
            {
                // Walking up the Parent chain lists the folders from nearest to topmost.
                hierarchyList.Add(currFolder);
            }

            this.folderHierarchy.Clear();

            // Add the folders in the list in the correct order (first folder to last folder).
            for (var i = hierarchyList.Count - 1; i >= 0; i--)
            {
                // Stored from topmost to nearest. For example, parent C under B under A is
                // collected as [C, B, A] and stored as [A, B, C].
                this.folderHierarchy.Add(hierarchyList[i]);
            }

            // Folder position can feed magic functions, so they are rerun whenever the hierarchy
            // is rebuilt.
            if (SolverInstance.HasMagicFunction())
            {
                this.ExecuteMagicFunctions();
            }
        }

        private void CreateExposedElements()
        {
            if (SolverInstance != null)
            {
                var composite = SolverInstance as Composite;
                // Only composite solvers expose elements; for any other solver the list stays
                // empty.
                if (composite != null)
                {
                    foreach (SolverTemplate element in composite.ExposedElementsForParameter)
                    {
                        // An element exposed for both parameters and interfaces shares one
                        // InstanceStruct, because CreateExposedElement reuses it by full path. It
                        // then ends up with both flags set.
                        CreateExposedElement(element).HasExposedParameter = true;
                    }

                    foreach (SolverTemplate element in composite.ExposedElementsForInterface)
                    {
                        CreateExposedElement(element).HasExposedInterface = true;
                    }
                }
            }
        }

        private InstanceStruct CreateExposedElement(SolverTemplate template)
        {
            // Reusing by full path stops the two exposure lists from creating duplicate elements.
            InstanceStruct exposedElement = this.GetExposedElement(template.FullPath);
            if (exposedElement == null)
            {
                exposedElement = new InstanceStruct(template, this);
                exposedElements.Add(exposedElement);
            }

            return exposedElement;
        }

        private void CreateExposedInterfaces()
        {
            if (SolverInstance != null)
            {
                IList<Role> source;
                if (Template.Type == TemplateType.Instance)
                {
                    // For templates of type Instance, roles whose Interface is a NullInterface are
                    // not mirrored.
                    source = SolverInstance.ExposedInterfaces.Where(x => !(x.Interface is NullInterface)).ToList();
                }
                else
                {
                    source = SolverInstance.ExposedInterfaces;
                }

                foreach (Role role in source)
                {
                    CreateExposedInterface(role);
                }
            }
        }

        private void CreateExposedInterface(Role intf)
        {
            // Each role gets a new child, with no check by path, unlike exposed elements.
            var exposedIntf = new InstanceInterface(intf, this);
            exposedInterface.Add(exposedIntf);
        }

        private void CreateExposedParameters()
        {
            if (SolverInstance != null)
            {
                foreach (Parameter param in SolverInstance.ExposedParameters)
                {
                    // One child per solver exposed parameter, created without checking for an
                    // existing one.
                    exposedParameter.Add(new InstanceParameter(param, this));
                }
            }
        }

        private void CreateDocumentLinks()
        {
            var target = SolverInstance;
            if (target != null)
            {
                foreach (DocumentLinkElement documentLink in target.AllDocumentLinkElements)
                {
                    // The factory picks the concrete document-link type for each solver
                    // document-link element.
                    this.documentLink.Add(DocumentLinkFactory.CreateDocumentLink(documentLink, this));
                }
            }
        }

        private void CreateOrDeleteExposedElementsForUpdateTemplate()
        {
            // Reconciliation in three passes: keep and update matches, delete children no longer
            // exposed, then add new ones.
            var existingExposedElements = new Dictionary<string, InstanceStruct>();
            var newExposedElements = new List<InstanceStruct>();
            if (SolverInstance != null)
            {
                var composite = SolverInstance as Composite;
                if (composite != null)
                {
                    foreach (SolverTemplate element in composite.ExposedElementsForParameter)
                    {
                        // The returned element is either a kept child or a pending new one; either
                        // way it gets the exposure flag.
                        CreateOrDeleteExposedElementForUpdateTemplate(element, existingExposedElements, newExposedElements).HasExposedParameter = true;
                    }

                    foreach (SolverTemplate element in composite.ExposedElementsForInterface)
                    {
                        CreateOrDeleteExposedElementForUpdateTemplate(element, existingExposedElements, newExposedElements).HasExposedInterface = true;
                    }
                }
            }

            ////deleting exposed elements those are not exposed in template
            foreach (InstanceStruct exposedElement in this.exposedElements.Where(exposedElement => !

                existingExposedElements.ContainsKey(exposedElement.FullPath)).ToList())
            {
                // Deletion runs before new elements are added. Otherwise the new ones, which are
                // not in the kept dictionary, would be deleted straight away.
                exposedElements.Remove(exposedElement);
                exposedElement.Evict();
            }
            ////Adding New exposed elements
            foreach (InstanceStruct newElement in newExposedElements)
            {
                this.exposedElements.Add(newElement);
            }
        }

        private InstanceStruct CreateOrDeleteExposedElementForUpdateTemplate(SolverTemplate template, IDictionary<string, InstanceStruct> existingExposedElements, ICollection<InstanceStruct> newExposedElements)
        {
            InstanceStruct exposedElement = this.GetExposedElement(template.FullPath);
            if (exposedElement != null)
            {
                // The same element can come through both exposure lists, so it is recorded only
                // once.
                if (!existingExposedElements.ContainsKey(template.FullPath))
                {
                    existingExposedElements.Add(template.FullPath, exposedElement);
                }

                exposedElement.Update(template);
            }
            else
            {
                // Pending new elements are also reused by path, so an element in both lists is
                // created only once.
                exposedElement = newExposedElements.FirstOrDefault(elem => elem.FullPath == template.FullPath);
                if (exposedElement == null)
                {
                    exposedElement = new InstanceStruct(template, this);
                    newExposedElements.Add(exposedElement);
                }
            }

            return exposedElement;
        }

        private void CreateOrDeleteExposedInterfacesForUpdateTemplate()
        {
            var existingExposedInterfaces = new Dictionary<string, InstanceInterface>();
            var newExposedInterfaces = new List<InstanceInterface>();
            if (SolverInstance != null)
            {
                IList<Role> source;
                if (Template.Type == TemplateType.Instance)
                {
                    source = SolverInstance.ExposedInterfaces.Where(x => !(x.Interface is NullInterface)).ToList();
                }
                else
                {
                    source = SolverInstance.ExposedInterfaces;
                }

                foreach (Role role in source)
                {
                    InstanceInterface exposedIntf = this.GetExposedInterface(role.FullPath);
                    if (exposedIntf != null)
                    {
                        // A kept interface is recorded by its role path and updated in place from
                        // the new role.
                        existingExposedInterfaces.Add(role.FullPath, exposedIntf);
                        exposedIntf.Update(role);
                    }
                    else
                    {
                        // Interfaces not found by path are collected and added only after the
                        // deletion pass below.
                        newExposedInterfaces.Add(new InstanceInterface(role, this));
                    }
                }
            }

            ////deleting exposed interfaces those are not exposed in template
            foreach (InstanceInterface exposedInterface in this.exposedInterface.Where(exposedInterface => !

                existingExposedInterfaces.ContainsKey(exposedInterface.FullPath)).ToList())
            {
                // Existing interfaces whose path the new template no longer exposes are detached
                // and then evicted.
                this.exposedInterface.Remove(exposedInterface);
                exposedInterface.Evict();
            }
            ////Adding New exposed Interfaces
            foreach (InstanceInterface newInterface in newExposedInterfaces)
            {
                this.exposedInterface.Add(newInterface);
            }
        }

        private IDictionary<string, InstanceParameter> CreateOrDeleteExposedParametersForUpdateTemplate()
        {
            var existingExposedParameters = new Dictionary<string, InstanceParameter>();
            var newExposedParameters = new List<InstanceParameter>();
            // Indexes the current children by full path, so each exposed parameter path must be
            // unique.
            var exposedParameterList = exposedParameter.ToDictionary(ip => ip.FullPath);

            if (SolverInstance != null)
            {
                foreach (Parameter param in SolverInstance.ExposedParameters)
                {
                    InstanceParameter instParm;
                    // A parameter is kept only when both path and type match. A type change
                    // creates a fresh child, and the old one is evicted as no longer exposed.
                    if (exposedParameterList.TryGetValue(param.FullPath, out instParm) && instParm.Type == param.Type)
                    {
                        existingExposedParameters.Add(param.FullPath, instParm);
                        instParm.Update(param);
                    }
                    else
                    {
                        newExposedParameters.Add(new InstanceParameter(param, this));
                    }
                }
            }

            ////deleting exposed parameters those are not exposed in template
            foreach (InstanceParameter exposedParameter in this.exposedParameter.Where(exposedParameter => !

                existingExposedParameters.ContainsKey(exposedParameter.FullPath)).ToList())
            {
                this.exposedParameter.Remove(exposedParameter);
                exposedParameter.Evict();
            }
            ////Adding New exposed parameters
            foreach (InstanceParameter newParameter in newExposedParameters)
            {
                this.exposedParameter.Add(newParameter);
            }

            // Only kept parameters are returned. New ones are pushed later through
            // ResolveParameterValues.
            return existingExposedParameters;
        }

        private void CreateOrDeleteDocumentLinksForUpdateTemplate()
        {
            var existingDocumentLinks = new Dictionary<string, InstanceDocumentLink>();
            var newDocumentLinks = new List<InstanceDocumentLink>();
            // Indexes the current document links by full path, so each path must be unique.
            var documentLinkList = documentLink.ToDictionary(d => d.FullPath);

            if (SolverInstance != null)
            {
                foreach (DocumentLinkElement docLinkElement in this.SolverInstance.AllDocumentLinkElements)
                {
                    InstanceDocumentLink instDoc;
                    // A link is kept only when the solver element's type still equals the stored
                    // TemplateTypeName; otherwise it is replaced by a newly built link.
                    if (documentLinkList.TryGetValue(docLinkElement.FullPath, out instDoc) && docLinkElement.Type == instDoc.TemplateTypeName)
                    {
                        existingDocumentLinks.Add(docLinkElement.FullPath, instDoc);
                        instDoc.Update(docLinkElement);
                    }
                    else
                    {
                        newDocumentLinks.Add(DocumentLinkFactory.CreateDocumentLink(docLinkElement, this));
                    }
                }
            }

            ////deleting document links those are not included in template
            foreach (InstanceDocumentLink doc in this.documentLink.Where(doc => !

                existingDocumentLinks.ContainsKey(doc.FullPath)).ToList())
            {
                // Links not kept are detached and evicted before the new links are added.
                this.documentLink.Remove(doc);
                doc.Evict();
            }
            ////Adding New document links
            foreach (InstanceDocumentLink newDocument in newDocumentLinks)
            {
                this.documentLink.Add(newDocument);
            }
        }

        private IList<InterfaceLink> DeleteInterfaceLinksForUpdateTemplate()
        {
            // Takes a snapshot first, so the returned list still holds every link even while the
            // deletions change the live collection.
            var deletedInterfaceLinks = this.interfaceLinks.ToList();
            foreach (InterfaceLink link in deletedInterfaceLinks)
            {
                Domain.DeleteInterfaceLink(link);
            }

            return deletedInterfaceLinks;
        }

        private void Init()
        {
            // Assigning through the setters makes each list an owned References under its
            // persisted name.
            ExposedParameters = new List<InstanceParameter>();
            ExposedInterfaces = new List<InstanceInterface>();
            ExposedElements = new List<InstanceStruct>();
            InterfaceLinks = new References<InterfaceLink>();
            DocumentLinks = new List<InstanceDocumentLink>();
        }

        private void LoadSolverInstance()
        {
            // The ExternalSolver gets the template's elements and is kept, so SyncLinkedInstances
            // can later read the instances it modified.
            this.ExternalSolver = new ExternalSolver { Elements = this.Template.Elements };
            this.solverTemplateInstance = InstanceHelper.LoadSolverInstance(this.ExternalSolver, this.Identifier, this.Key, this.Template);
            // The subclass's validation pattern is applied to every solver that gets loaded.
            this.solverTemplateInstance.IdentifierValidationRegex = IdentifierValidationRegex;
        }

        private void ReloadSolverInstance()
        {
            // Unlike the lazy getter, this reload does not resynchronize InstanceData.
            this.solverTemplateInstance = null;
            this.LoadSolverInstance();
        }

        private void SetParameterValueInternal(InstanceParameter parameter)
        {
            this.SetParameterValueInternal(parameter.FullPath, parameter.Expression);
            // Selection parameters also drive the selected state of the exposed element that owns
            // them.
            if (parameter.Identifier == "$Selection")
            {
                // Only the text "True", in any letter case, selects. For example, "true" selects,
                // while "1" or "yes" deselect.
                bool selectionValue = parameter.Expression.Equals(bool.TrueString, StringComparison.OrdinalIgnoreCase);
                // The owning element is found through the parameter's ParentPath. If that parent
                // is not exposed, nothing changes.
                InstanceStruct exposedElement = this.GetExposedElement(parameter.ParentPath);
                if (exposedElement != null)
                {
                    exposedElement.SelectionParameterValue = selectionValue;
                }
            }
        }

        private void SetParameterValueInternal(string parameterFullPath, string value)
        {
            if (parameterFullPath == "$InstanceID")
            {
                // The solver's $InstanceID is set only by OnIdentifierChanged, so it always
                // follows Identifier.
                throw new IllegalParameterAccessException("Instance Identifier can not be set directly.");
            }

            switch (parameterFullPath)
            {
                case "$Name":
                    // Changing the name also recomputes Identifier, which then raises
                    // OnIdentifierChanged and pushes the new $InstanceID.
                    Name = value;
                    Identifier = CreateIdentifierFromRule();
                    break;
                case "$Area":
                    Area = value;
                    break;
                case "$Description":
                    Description = value;
                    break;
            }

            // Every path, including $Name, $Area and $Description, is still written to the solver
            // after being mirrored here.
            this.SolverInstance.SetParameterValue(parameterFullPath, value);
        }

        private void SyncSolverInstanceData()
        {
            if (this.InstanceData == null)
            {
                // A brand-new instance has no stored data yet, so an empty store and empty link
                // info are created instead of synchronizing.
                this.InstanceData = new InstanceData(this);
                externalLinkInfo = new ExternalLinkInfo();
            }
            else if (this.solverTemplateInstance != null)
            {
                // For a stored instance, the data is synchronized with the freshly loaded solver
                // and the external link info is reloaded.
                this.InstanceData.Synchronize();
                externalLinkInfo = this.InstanceData.GetExternalLinkData();
            }
        }

        private void SyncHybridModelData()
        {
            // Parameters are synced first; that step can re-apply values through
            // SetParameterValues before interfaces, elements and links are read.
            SyncExposedParameter();

            SyncExposedInterfaces();

            SyncExposedElements();

            SyncDocumentElement();
        }

        private void SyncExposedElements()
        {
            foreach (InstanceStruct exposedElement in this.exposedElements)
            {
                SolverTemplate structElement = this.SolverInstance.GetObject<SolverTemplate>(exposedElement.FullPath);

                // Exposed elements the solver no longer resolves keep their previous flags.
                if (structElement != null)
                {
                    exposedElement.IsEnabled = structElement.IsEnabled;
                    // Also records whether the element's parent is enabled.
                    exposedElement.IsParentEnabled = structElement.Parent.IsEnabled;
                }
            }
        }

        private void SyncExposedInterfaces()
        {
            foreach (InstanceInterface exposedInterface in this.exposedInterface.Where(i => !i.IsNull))
            {
                // Null interfaces are skipped by the filter, so each remaining exposed interface
                // is looked up in the solver by path.
                Role interfce = this.SolverInstance.GetObject<Role>(exposedInterface.FullPath);

                if (exposedInterface.IsEnabled != interfce.IsEnabled)
                {
                    exposedInterface.IsEnabled = interfce.IsEnabled;
                    // Only a change to disabled can raise the event; enabling never does.
                    if (!exposedInterface.IsEnabled)
                    {
                        if (!isEventRaised)
                        {
                            isEventRaised = true;
                            // Raised as a pre-commit event on this instance, at most once because
                            // of isEventRaised.
                            SvcExecutionContext.Current.RaisePreCommitEvent(this, new InterfaceDisableEvent());
                        }
                    }
                }
            }
        }

        private void SyncExposedParameter()
        {
            List<InstanceParameter> invisibleExposureParameters = new List<InstanceParameter>();
            foreach (InstanceParameter exposedParameter in this.exposedParameter)
            {
                Parameter parameter = this.SolverInstance.GetParameter(exposedParameter.FullPath);

                // Detects a parent that has just become enabled: the mirror still says disabled
                // while the solver says enabled.
                if (!exposedParameter.IsParentEnabled && parameter.Parent.IsEnabled)
                {
                    invisibleExposureParameters.Add(exposedParameter);
                }

                exposedParameter.IsParentEnabled = parameter.Parent.IsEnabled;
                // The mirror's Value always takes the solver's resolved string, whatever
                // Expression holds.
                exposedParameter.Value = parameter.GetStringValue();
            }

            if (invisibleExposureParameters.Count > 0)
            {
                // Re-applies the stored expressions of parameters that just became visible. The
                // nested sync it triggers is held back by the recursion guard.
                this.SetParameterValues(invisibleExposureParameters);
            }
        }

        private void SyncDocumentElement()
        {
            foreach (InstanceDocumentLink exposedDocument in this.documentLink)
            {
                var documentLink = this.SolverInstance.GetObject<DocumentLinkElement>(exposedDocument.FullPath);
                // Each document link copies its values from the solver element at the same path.
                exposedDocument.SyncValues(documentLink);
            }
        }

        protected void SetDataInvalid()
        {
            this.IsDataValid = false;
            // Clears data validity and overall validity together; the next ValidateRules run
            // recomputes both.
            this.IsValid = false;
        }

        /// <summary>
        /// Prepares constraint information and validates the rule Information from the rule library
        /// </summary>
        private void ValidateRules()
        {
            // The solver is validated first, and the four flags below are copied from its results.
            this.SolverInstance.ValidateRule(false);
            this.IsElementRuleValid = this.SolverInstance.IsElementRuleValid;
            this.IsInterfaceRuleValid = this.SolverInstance.IsInterfaceRuleValid;
            this.IsInterfaceElementRuleValid = this.SolverInstance.IsInterfaceElementRuleValid;
            // Data counts as valid only with zero invalid solver parameters and a valid template.
            this.IsDataValid = this.SolverInstance.InvalidParameters.Count == 0 && this.Template.Valid;
            // For example, with IsDataValid true but IsInterfaceRuleValid false, IsValid becomes
            // false.
            this.IsValid = this.IsDataValid && this.IsInterfaceRuleValid && this.IsElementRuleValid && this.IsInterfaceElementRuleValid;
            // The parent folder is told the result. Root-level instances have no folder to inform.
            this.Parent?.CheckHasValidInstances(this.IsValid);
        }

        protected override void OnIdentifierChanged(string propName, string oldValue)
        {
            base.OnIdentifierChanged(propName, oldValue);
            if (Identifier != oldValue)
            {
                // Keeps the solver's $InstanceID equal to Identifier. This is the only place it is
                // written, because SetParameterValueInternal refuses that path.
                SolverInstance.SetParameterValue("$InstanceID", Identifier);
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "propName", Justification = "Ok, propName not required to be used in this handler")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "oldValue", Justification = "Ok, oldValue not required to be used in this handler")]
        private void OnTemplateChanged(string propName, Template oldValue)
        {
            if (this.Template != null)
            {
                // With a null template, TemplateIdentifier keeps its previous value.
                this.TemplateIdentifier = this.Template.Identifier;
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "propName", Justification = "Ok, propName not required to be used in this handler")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "oldValue", Justification = "Ok, oldValue not required to be used in this handler")]
        private void OnParentChanged(string propName, Folder oldValue)
        {
            // Moving to the root (null parent) clears the stored hierarchy.
            if (this.Parent != null)
            {
                // Rebuilding the hierarchy can also rerun magic functions (see
                // UpdateFolderHierarchy).
                this.UpdateFolderHierarchy(this.Parent);
            }
            else
            {
                this.folderHierarchy.Clear();
            }
        }

        public void UpdateParameterPathIntoInstanceData()
        {
            // Delegates directly to InstanceData without loading the solver.
            InstanceData.UpdateParameterPathIntoInstanceData();
        }

        public void SynchronizeConflictParameter()
        {
            // Delegates to InstanceData and passes this instance in.
            InstanceData.SynchronizeConflictParameter(this);
        }

        #endregion
    }
}
