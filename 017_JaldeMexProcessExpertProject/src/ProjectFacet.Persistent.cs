/*
 * Keeps the project-side record of a facet assigned from an application instance: a link to the
 * InstanceFacet, a snapshot of its template and instance identifiers, an assignment state and a
 * generation state, one ElementData per generated element, and the mapping interfaces. Every
 * persistent property setter raises OnModified with the property name and the new and old values,
 * and only when the value actually changes. A static subscriber reacts to InstanceFacet changes.
 * It finds every ProjectFacet that references the changed facet, marks each one out of date or
 * deleted, and refreshes its identifiers and mapping interfaces. It then recomputes progress,
 * first for the affected containers and then for their projects. The lifecycle methods (Unlink,
 * Relink, Unassign, Reassign, MarkAsGenerated) lock the parent container before they change state
 * and send a notification afterwards.
 */
#pragma warning disable 1591 
namespace JaldeMex.ProcessExpert.Project {

    using System;
    using System.Runtime.Serialization;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.Data.Attribute;
    
    using JaldeMex.ProcessExpert.Repository;
    
#line 1 "ProjectFacet.cs"
using System;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Linq;
using JaldeMex.ProcessExpert.Application;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Notification;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using JaldeMex.ProcessExpert.FoundationEssentials.Messaging;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Project.Interfaces;
using JaldeMex.ProcessExpert.Project.Notifications;
using JaldeMex.ProcessExpert.Repository;
using JaldeMex.ProcessExpert.Solver;
using JaldeMex.ProcessExpert.Templatization;
using Facet = JaldeMex.ProcessExpert.Solver.Facet;
using Parameter = JaldeMex.ProcessExpert.Solver.Parameter;
using Domain = JaldeMex.ProcessExpert.Templatization.Domain;
using Composite = JaldeMex.ProcessExpert.Solver.Composite;
    /// <summary>Persistent type ProjectFacet</summary>
#line 24 "ProjectFacet.cs"
    
#line default
#line hidden
    
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project")]
    [Persistible]
    public class ProjectFacet : ProjectItem, IFacetState {

        /// <summary>Template</summary>
        #pragma warning disable 649
        private global::JaldeMex.ProcessExpert.Templatization.Template template;
        #pragma warning restore 649
        /// <summary>EagerLoad: True</summary>
        [DataMember(Name = "InstanceFacet")]
        [Persistent(Indexed = true)]
        private Reference<InstanceFacet> instanceFacetReference;
        /// <summary>EagerLoad: True</summary>
        [DataMember(Name = "MappingInterfaces")]
        [Persistent]
        private References<AssignmentInterface> mappingInterfaces;

        /// <summary>
        /// Backing value for AssignmentState; the code here moves it between Assigned, OutOfDate,
        /// Unassigned and Deleted.
        /// </summary>
        [Persistent]
        private AssignmentState assignmentState;
        /// <summary>
        /// Backing value for GenerationState; the code here uses NonGenerated, Generated,
        /// Inconsistent, Moved and Unlinked.
        /// </summary>
        [Persistent]
        private GenerationState generationState;
        /// <summary>
        /// Holds the GenerationState as it was just before Unlink or MarkAsGenerated overwrote it.
        /// </summary>
        [Persistent]
        private GenerationState lastGenerationState;
        /// <summary>
        /// Snapshot of the template identifier, taken at assignment and refreshed by ChangedFacet.
        /// </summary>
        [Persistent]
        private string templateIdentifier;
        /// <summary>
        /// Template version captured at assignment; CheckOutOfDate compares it with the live
        /// template version, and ChangedFacet does not refresh it.
        /// </summary>
        [Persistent]
        private string templateVersion;
        [Persistent(Indexed = true)]
        [DataMember(Name = "Parent")]
        private Reference<Container> parentReference;
        [Persistent]
        private long internalOrder;
        /// <summary>
        /// Reset to 0 by both MarkAsGenerated and MarkAsNotGenerated.
        /// </summary>
        [Persistent]
        private long previousContainerId;
        [Persistent]
        private string generationResult;
        [Persistent]
        private Reference<LocalContent> contentReference;
        /// <summary>
        /// One ElementData per participant element, matched by element full path; it holds the
        /// values captured at generation time.
        /// </summary>
        [Persistent]
        private IList<ElementData> generatedData;
        [Persistent]
        private string instanceIdentifier;
        [Persistent]
        private string instanceTemplateIdentifier;
        /// <summary>
        /// The instance facet's parent path, set at construction and refreshed from the solver
        /// facet in ChangedFacet.
        /// </summary>
        [Persistent]
        private string path;
        
        /// <summary>EagerLoad: True</summary>
        [Persistent(Indexed = true)]
        [EagerLoad]
#line 284 "ProjectFacet.cs"
        
#line default
#line hidden
        
        public InstanceFacet InstanceFacet {
        
            get {

                // The explicit conversion from Reference<InstanceFacet> gives the linked entity,
                // which MarkAsDeleted may set to null.
                return ((InstanceFacet)this.instanceFacetReference);}
            private set {

                // The value is converted to a Reference before the comparison, so change detection
                // and the notification work on references, not on entities directly.
                if ((this.instanceFacetReference != ((Reference<InstanceFacet>)(value)))) {
                    InstanceFacet old = ((InstanceFacet)this.instanceFacetReference);
                    this.instanceFacetReference = ((Reference<InstanceFacet>)(value));
                    this.OnModified("InstanceFacet", value, old, true);
                }
            }
        }
        
        /// <summary>EagerLoad: True</summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Suppression is OK")]
        [Persistent]
        [EagerLoad]

#line 303 "ProjectFacet.cs"
        
#line default
#line hidden
        
        public IList<AssignmentInterface> MappingInterfaces {
        
            get {

                return this.mappingInterfaces;
            }
            set {

                if ((((Object)(this.mappingInterfaces)) != value)) {
                    IList<AssignmentInterface> old = this.mappingInterfaces;
                    // Stores a new References wrapper bound to this owner and property name, not
                    // the passed list object itself, so the getter never returns the caller's
                    // list. The check above uses reference equality, so assigning a different list
                    // with equal contents still replaces the wrapper and raises a change.
                    this.mappingInterfaces = new References<AssignmentInterface>(value, this, "MappingInterfaces", false);
                    this.OnModified("MappingInterfaces", value, old, true);
                }
            }
        }
        
        [Persistent]
        [DataMember]
#line 338 "ProjectFacet.cs"
        
#line default
#line hidden
        
        public AssignmentState AssignmentState {
        
            get {

                return this.assignmentState;
            }
            set {

                if ((this.assignmentState != value)) {
                    AssignmentState old = this.assignmentState;
                    this.assignmentState = value;
                    // The last OnModified argument is true for this property and false for others
                    // such as LastGenerationState, TemplateVersion, PreviousContainerId and
                    // GenerationResult.
                    this.OnModified("AssignmentState", value, old, true);
                }
            }
        }
        
        [Persistent]
        [DataMember]
#line 351 "ProjectFacet.cs"
        
#line default
#line hidden
        
        public GenerationState GenerationState {
        
            get {

                return this.generationState;
            }
            set {

                if ((this.generationState != value)) {
                    GenerationState old = this.generationState;
                    this.generationState = value;
                    this.OnModified("GenerationState", value, old, true);
                }
            }
        }
        
        /// <summary>Saves Generation State before changes, e.g. when Facet is Unlinked</summary>
        [Persistent]

#line 365 "ProjectFacet.cs"
        
#line default
#line hidden
        
        public GenerationState LastGenerationState {
        
            get {

                return this.lastGenerationState;
            }
            set {

                if ((this.lastGenerationState != value)) {
                    GenerationState old = this.lastGenerationState;
                    this.lastGenerationState = value;
                    // Written by Unlink and MarkAsGenerated just before they overwrite
                    // GenerationState; Relink does not read it back.
                    this.OnModified("LastGenerationState", value, old, false);
                }
            }
        }
        
        [Persistent]
        [DataMember]

#line 380 "ProjectFacet.cs"
        
#line default
#line hidden
        
        public string TemplateIdentifier {
        
            get {

                return this.templateIdentifier;
            }
            protected set {

                if ((this.templateIdentifier != value)) {
                    string old = this.templateIdentifier;
                    this.templateIdentifier = value;
                    this.OnModified("TemplateIdentifier", value, old, true);
                }
            }
        }
        
        /// <summary>Version of template when AssignmentState is Assigned/OutOfDate/Unassigned</summary>


#line 396 "ProjectFacet.cs"
        
#line default
#line hidden
        
        [Persistent]

#line 399 "ProjectFacet.cs"
        
#line default
#line hidden
        
        public string TemplateVersion {
        
            get {

                return this.templateVersion;
            }
            set {

                if ((this.templateVersion != value)) {
                    string old = this.templateVersion;
                    this.templateVersion = value;
                    // Set once in the constructor from the template's Version, and then used as
                    // the fallback version when InstanceFacet is null.
                    this.OnModified("TemplateVersion", value, old, false);
                }
            }
        }
        
        [Persistent(Indexed = true)]

#line 418 "ProjectFacet.cs"
        
#line default
#line hidden
        
        public Container Parent {
        
            get {

                return ((Container)this.parentReference);}
            set {

                if ((this.parentReference != ((Reference<Container>)(value)))) {
                    Container old = ((Container)this.parentReference);
                    this.parentReference = ((Reference<Container>)(value));
                    // Callers such as ProjectKey, MarkAsDeleted and the lifecycle methods
                    // dereference Parent without a null check; only ChangedFacet tolerates a null
                    // Parent.
                    this.OnModified("Parent", value, old, true);
                }
            }
        }
        
        [DataMember]
        [Persistent]
#line 431 "ProjectFacet.cs"
        
#line default
#line hidden
        
        public long InternalOrder {
        
            get {

                return this.internalOrder;
            }
            set {

                if ((this.internalOrder != value)) {
                    long old = this.internalOrder;
                    this.internalOrder = value;
                    this.OnModified("InternalOrder", value, old, true);
                }
            }
        }
        
        [Persistent]

#line 444 "ProjectFacet.cs"
        
#line default
#line hidden
        
        public long PreviousContainerId {
        
            get {

                return this.previousContainerId;
            }
            set {

                if ((this.previousContainerId != value)) {
                    long old = this.previousContainerId;
                    this.previousContainerId = value;
                    this.OnModified("PreviousContainerId", value, old, false);
                }
            }
        }
        
        [Persistent]

#line 456 "ProjectFacet.cs"
        
#line default
#line hidden
        
        public string GenerationResult {
        
            get {

                return this.generationResult;
            }
            set {

                if ((this.generationResult != value)) {
                    string old = this.generationResult;
                    this.generationResult = value;
                    this.OnModified("GenerationResult", value, old, false);
                }
            }
        }
        
        [Persistent]

#line 469 "ProjectFacet.cs"
        
#line default
#line hidden
        
        public LocalContent Content {
        
            get {

                return ((LocalContent)this.contentReference);}
            set {

                if ((this.contentReference != ((Reference<LocalContent>)(value)))) {
                    LocalContent old = ((LocalContent)this.contentReference);
                    this.contentReference = ((Reference<LocalContent>)(value));
                    this.OnModified("Content", value, old, false);
                }
            }
        }
        
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Suppression is OK")]
        [Persistent]

#line 487 "ProjectFacet.cs"
        
#line default
#line hidden
        
        public IList<ElementData> GeneratedData {
        
            get {

                return this.generatedData;
            }
            set {

                if ((((Object)(this.generatedData)) != value)) {
                    IList<ElementData> old = this.generatedData;
                    // Unlike MappingInterfaces, the list is stored exactly as given, so later Add
                    // or Clear calls on it are seen by the caller and by this object alike.
                    this.generatedData = value;
                    this.OnModified("GeneratedData", value, old, false);
                }
            }
        }
        #pragma warning disable 649
        /// <summary>
        /// Set once, in the constructor, from whether the solver instance is a Composite at
        /// assignment time.
        /// </summary>
        [Persistent]
        private bool isCompositeFacet;
        #pragma warning restore 649

        /// <summary>Indicates whether the solver instance was a composite when the facet was assigned.</summary>
        [Persistent]
#line 505 "ProjectFacet.cs"
        
#line default
#line hidden
        
        public bool IsCompositeFacet {
        
            get {

                return this.isCompositeFacet;
            }
            private set {

                if ((this.isCompositeFacet != value)) {
                    bool old = this.isCompositeFacet;
                    this.isCompositeFacet = value;
                    this.OnModified("IsCompositeFacet", value, old, false);
                }
            }
        }
        
        [DataMember]
        [Persistent]
#line 521 "ProjectFacet.cs"
        
#line default
#line hidden
        
        public string InstanceIdentifier {
        
            get {

                return this.instanceIdentifier;
            }
            private set {

                if ((this.instanceIdentifier != value)) {
                    string old = this.instanceIdentifier;
                    this.instanceIdentifier = value;
                    // Assignment-time snapshot of the application instance identifier;
                    // CheckOutOfDate compares it with the live identifier to detect a renamed
                    // instance.
                    this.OnModified("InstanceIdentifier", value, old, true);
                }
            }
        }
        
        [Persistent]
        [DataMember]

#line 535 "ProjectFacet.cs"
        
#line default
#line hidden
        
        public string InstanceTemplateIdentifier {
        
            get {

                return this.instanceTemplateIdentifier;
            }
            private set {

                if ((this.instanceTemplateIdentifier != value)) {
                    string old = this.instanceTemplateIdentifier;
                    this.instanceTemplateIdentifier = value;
                    this.OnModified("InstanceTemplateIdentifier", value, old, true);
                }
            }
        }
        
        [Persistent]
        [DataMember]

#line 551 "ProjectFacet.cs"
        
#line default
#line hidden
        
        public string Path {
        
            get {

                return this.path;
            }
            private set {

                if ((this.path != value)) {
                    string old = this.path;
                    this.path = value;
                    this.OnModified("Path", value, old, true);
                }
            }
        }
        
#line 563 "ProjectFacet.cs"
        
#line default
#line hidden
        
        /// <summary>
        /// A plain auto-property; unlike its neighbours it has no Persistent attribute and raises
        /// no OnModified.
        /// </summary>
        public bool IsChangePropagationFacet {get; set;}
#line 567 "ProjectFacet.cs"
        
#line default
#line hidden
        
        public ApplicationInstance Instance {
            get {
                // Returns null for an unlinked record, which happens after MarkAsDeleted has
                // cleared InstanceFacet.
                if (InstanceFacet == null)
                {
                    return null;
                }
            
                // The cast assumes the facet's Instance is an ApplicationInstance; any other type
                // throws InvalidCastException.
                return ((ApplicationInstance)((InstanceFacet).Instance));
            }
        }
#line 572 "ProjectFacet.cs"
        
#line default
#line hidden
        
        public IProgressable ProgressableItem {
            get {
                // Null whenever Instance is null; Evict calls it only when InstanceFacet is
                // present.
                return Instance;
            }
        }
        #pragma warning disable 649
        [Persistent]
        private long instanceKey;
        #pragma warning restore 649

        /// <summary>
        /// The application instance key, captured in the constructor so that Evict can reopen the
        /// instance through the data provider after the InstanceFacet link has been cleared or
        /// deleted.
        /// </summary>
        [Persistent]
        [DataMember]
        public long InstanceKey {
        
            get {

                return this.instanceKey;
            }
            private set {

                if ((this.instanceKey != value)) {
                    long old = this.instanceKey;
                    this.instanceKey = value;
                    this.OnModified("InstanceKey", value, old, true);
                }
            }
        }
#line 575 "ProjectFacet.cs"
        
#line default
#line hidden
        
        public long ProjectKey {
            get {
                // Walks Parent to ParentProject, so it throws NullReferenceException when the
                // facet has no parent container.
                return Parent.ParentProject.Key;
            }
        }
        
        /// <summary>
        /// Resolves the solver-side facet by the instance facet's FullPath inside the instance's
        /// solver object. It needs a non-null InstanceFacet, because Instance is null otherwise and
        /// the member access throws.
        /// </summary>
        protected internal Facet SolverInstance {
            get {
                return
                ((Instance).SolverInstance)
                .GetObject<Facet>((InstanceFacet).FullPath);
            }
        }
        
        /// <summary>
        /// Returns an empty list when the facet is unlinked. Otherwise it returns one entry per
        /// requested full path, in request order, each resolved through the instance's solver
        /// object. The LINQ Select throws ArgumentNullException for a null parameterList only in
        /// the linked case.
        /// </summary>
        public IList<Parameter> GetParametersByFullPath(IList<string> parameterList)
        {
            IList<Parameter> parameters = new List<Parameter>();
        
            if (InstanceFacet != null)
            {
                    parameters = parameterList.Select(
                        fullPath => ((Instance).SolverInstance).GetParameter(fullPath)).ToList();
            }
            return parameters;
        }

        public global::JaldeMex.ProcessExpert.Templatization.Template Template
        {
            get {
                // Resolves the template once and caches it in the field, so later changes to
                // InstanceFacet or TemplateVersion do not change the result. The version comes
                // from the live template when the link exists and from the stored string
                // otherwise; Version.Parse throws FormatException or ArgumentException on a
                // malformed string.
                return this.template ?? (this.template = Domain.GetTemplate(this.TemplateIdentifier, Version.Parse(InstanceFacet != null ? (InstanceFacet.Template).Version.ToString() : this.TemplateVersion)));
            }
        }
        
        public string TemplateUniqueKey
        {
            get {
                // Uses the same version choice as Template; for example, identifier "Pump" with
                // template version 2.1 gives "Pump:2.1".
                return string.Format("{0}:{1}", this.TemplateIdentifier,
                                     InstanceFacet != null ? (InstanceFacet.Template).Version.ToString() : this.TemplateVersion);
            }
        }
        
        public ReferenceType ParentTemplate
        {
            get {
                // The parent of the solver facet, so it inherits SolverInstance's need for a
                // linked InstanceFacet.
                return SolverInstance.Parent;
            }
        }
        
        public IEnumerable<ParticipantElement> ParticipantElements
        {
            get {
                // Gives an empty list instead of throwing when the facet is unlinked or the solver
                // lookup returns null. Otherwise it evaluates SolverInstance again and returns its
                // ParticipantElements.
                return InstanceFacet == null ? new List<ParticipantElement>() : SolverInstance == null ? new List<ParticipantElement>() : SolverInstance.ParticipantElements;
            }
        }
        
        public void UpdateElementValues()
        {
            // Goes through SolverInstance directly, so unlike ParticipantElements it throws when
            // InstanceFacet is null.
            foreach (ParticipantElement element in SolverInstance.ParticipantElements)
            {
                UpdateGeneratedValue(element);
            }
        }

        /// <summary>
        /// Updates the GeneratedData for the given element
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns>returns updated ElementData</returns>
        public ElementData UpdateGeneratedValue(ParticipantElement element)
        {
                   
            // Matches on the element's full path and takes the first hit. Element "A/B" updates
            // its existing entry; a new element "A/C" gets a new entry appended, so GeneratedData
            // grows to match the participant count.
            ElementData elementData =
                GeneratedData.FirstOrDefault(x => x.Path == element.FullPath);
            if (elementData == null)
            {
                elementData = new ElementData(element.FullPath, element.ClassName, element.Identifier,
                                          element.Type);
                GeneratedData.Add(elementData);
            }
                
            // New and existing entries alike are refreshed from the element's current values; this
            // is what CheckOutOfDate later compares against.
            elementData.Update(element);
            return elementData;
        }
        
        public void ClearGeneratedValues()
        {
            // Evicts every entry before clearing the list; clearing first would drop the
            // references needed for eviction.
            foreach (ElementData element in GeneratedData)
            {
                element.Evict();
            }
            GeneratedData.Clear();
        }
        
        /// <summary>
        /// Gets the generated value of the given parameter.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        /// <returns>Returns GeneratedValue of the parameter.</returns>
        public string GetGeneratedValue(Parameter parameter)
        {
            string value = string.Empty;
            // ElementData is keyed by element path, so the parameter is found through its
            // ParentPath, not its own path.
            ElementData element = GeneratedData.FirstOrDefault(x => x.Path == parameter.ParentPath);
            if (element != null)
                value = element.GetGeneratedValue(parameter);
            // Gives an empty string when no ElementData exists for the parameter's element. In
            // CheckOutOfDate, a missing entry therefore differs from any non-empty live value and
            // marks the facet OutOfDate.
            return value;
        }

        /// <summary>
        /// InstanceFacet must be set first, because Instance and SolverInstance are derived from
        /// it. Both collections must exist before CreateMappingInterfaces adds to
        /// MappingInterfaces. A new record starts as Assigned and NonGenerated. The
        /// RegisterFacetUsage call matches the UnregisterFacetUsage call in Evict.
        /// </summary>
        public ProjectFacet(InstanceFacet instanceFacet)
        {
            InstanceFacet = instanceFacet;
            Identifier = instanceFacet.InstanceIdentifier;
            Description = instanceFacet.Description;
            TemplateIdentifier = instanceFacet.Template.Identifier;
            TemplateVersion = instanceFacet.Template.Version.ToString();
            InstanceIdentifier = instanceFacet.Instance.Identifier;
            InstanceTemplateIdentifier = instanceFacet.Instance.Template.Identifier;
            Path = instanceFacet.ParentPath;
            AssignmentState = AssignmentState.Assigned;
            GenerationState = GenerationState.NonGenerated;
            MappingInterfaces = new List<AssignmentInterface>();
            GeneratedData = new List<ElementData>();
            IsCompositeFacet = Instance.SolverInstance is Composite;
            CreateMappingInterfaces();
            Instance.RegisterFacetUsage(InstanceFacet);
            InstanceKey = Instance.Key;
        }
        
        /// <summary>
        /// Leaves InstanceFacet unset but gives Path and both collections non-null starting values,
        /// so the collection helpers work without a link.
        /// </summary>
        protected ProjectFacet()
        {
            this.Path = string.Empty;
            this.MappingInterfaces = new List<AssignmentInterface>();
            this.GeneratedData = new List<ElementData>();
        }
        
        /// <summary>
        /// Evicts the owned mapping interfaces and element data, then releases the instance usage
        /// through one of two routes before base eviction. A live link (neither Deleted nor New)
        /// unregisters the facet usage and refreshes progress through the loaded instance. A
        /// missing or deleted link reopens the instance by InstanceKey instead. A link whose
        /// CommitState is New takes neither route.
        /// </summary>
        public override void Evict()
        {
            foreach (AssignmentInterface mappingInterface in MappingInterfaces)
            {
                mappingInterface.Evict();
            }
            foreach (ElementData generatedDataElement in GeneratedData)
            {
                generatedDataElement.Evict();
            }
            
            if (InstanceFacet != null && InstanceFacet.CommitState != EntityState.Deleted && InstanceFacet.CommitState != EntityState.New)
            {
                Instance.UnregisterFacetUsage(InstanceFacet);
                ProgressableItem.UpdateProgressState(InstanceFacet);
            }
            else if (InstanceFacet == null || InstanceFacet.CommitState == EntityState.Deleted)
            {

                // The instance may no longer exist in storage; EntityNotFoundException is
                // swallowed so the eviction still completes.
                try
                {
                    ApplicationInstance appInstance =
                        SvcExecutionContext.Current.DataProvider.Open<ApplicationInstance>(InstanceKey);

                    // Instance usage is released only while the reopened instance is neither
                    // deleted in memory nor committed as deleted.
                    if (appInstance != null && appInstance.EntityState != EntityState.Deleted &&
                        appInstance.CommitState != EntityState.Deleted)
                    {
                        appInstance.UnregisterInstanceUsage();
                        appInstance.SyncProgressOnTemplateUpdate();
                    }
                }
                catch (EntityNotFoundException)
                {
                    // ignore
                }
            }

            base.Evict();
        }
        
        /// <summary>
        /// Runs for every EntityChange published by an InstanceFacet and propagates it to all
        /// ProjectFacet records that link to that facet. Containers and projects are collected
        /// without duplicates, so each one recomputes progress once, however many facets changed.
        /// </summary>
        [Subscribe(Source = typeof(InstanceFacet), Message = typeof(EntityChange))]
        private static void ChangedFacet(InstanceFacet instanceFacet, EntityChange changeInfo)
        {
            // Unchanged is ignored. A Modified change passes only if one of its property changes
            // is LastModificationTime; for example, a change touching only Description is ignored,
            // and one with an empty change list is ignored too, because All is true on an empty
            // sequence. Deleted and other states always pass.
            if (changeInfo.State != EntityState.Unchanged 
                && !(changeInfo.State == EntityState.Modified 
                    && changeInfo.PropertyChanges.OfType<PropertyChange>().All(prop => prop.Name != "LastModificationTime")))
            {
                // Query by reference to the changed facet; every stored ProjectFacet that links to
                // it is returned, possibly from several containers.
                IEnumerable<ProjectFacet> affectedFacetsList = ((Context)SvcExecutionContext.Current.DataProvider)
                                                                                .Where<ProjectFacet>("InstanceFacet = ?",
                                                                                                     (f, p) =>
                                                                                                     f.InstanceFacet ==
                                                                                                     ((InstanceFacet)p[0]),
                                                                                                     instanceFacet);
                
                List<Container> modifiedContainersList = new List<Container>();

                foreach (ProjectFacet affectedFacet in affectedFacetsList)
                {
                    // Each record is locked before it is changed. States other than Modified and
                    // Deleted fall through the switch, so the lock is the only effect.
                    LockingExtension.LockForModification(affectedFacet, affectedFacet.Identifier);
                    switch (changeInfo.State)
                    {
                        case EntityState.Modified:
                            // A disabled instance facet is treated like a deleted one for the
                            // records that use it.
                            if (!instanceFacet.IsEnabled)
                            {
                                affectedFacet.MarkAsDeleted();
                            }
                            else
                            {
                                // CheckOutOfDate must run before the identifiers below are
                                // refreshed, because it compares the stored InstanceIdentifier
                                // with the live one; refreshing first would hide a rename.
                                CheckOutOfDate(affectedFacet);
                                affectedFacet.UpdateMappingInterfaces();
                                affectedFacet.TemplateIdentifier =  (instanceFacet.Template).Identifier;
                                affectedFacet.InstanceIdentifier =  (instanceFacet.Instance).Identifier;
                                affectedFacet.InstanceTemplateIdentifier = (instanceFacet.Instance.Template).Identifier;
                                // SolverInstance needs the link, so Path is refreshed only while
                                // the record still has one.
                                if (affectedFacet.InstanceFacet != null)
                                {
                                    affectedFacet.Path = affectedFacet.SolverInstance.ParentPath;
                                }
                            }
                            // Only non-null containers are collected, and each only once;
                            // MarkAsDeleted may have removed the record from its container.
                            if (!modifiedContainersList.Contains(affectedFacet.Parent) && affectedFacet.Parent != null)
                            {
                                modifiedContainersList.Add(affectedFacet.Parent);
                            }
                            break;

                        case EntityState.Deleted:
                            affectedFacet.MarkAsDeleted();
                            if (!modifiedContainersList.Contains(affectedFacet.Parent) && affectedFacet.Parent != null)
                            {
                                modifiedContainersList.Add(affectedFacet.Parent);
                            }
                            break;
                    }
                }
                // Each affected container recomputes its progress, and then each distinct parent
                // project recomputes, after all containers have done so.
                if (modifiedContainersList.Count > 0)
                {
                    List<Project> parentsList = new List<Project>();

                    foreach (Container container in modifiedContainersList)
                    {
                        container.UpdateProgressState(container);
                        if (!parentsList.Contains(container.ParentProject))
                        {
                            parentsList.Add(container.ParentProject);
                        }
                    }
                    parentsList.ForEach(x => {x.UpdateProgressState(null);});
                }
            }
        }
        
        /// <summary>
        /// Applies only to a linked, assigned, already generated facet whose instance is valid. The
        /// tests run in order, and the first one that fails sets OutOfDate and stops. A record that
        /// is already OutOfDate is skipped, and this method never sets it back to Assigned.
        /// </summary>
        private static void CheckOutOfDate(ProjectFacet affectedFacet)
        {
            if (affectedFacet.InstanceFacet != null && affectedFacet.AssignmentState == AssignmentState.Assigned && affectedFacet.GenerationState != GenerationState.NonGenerated && affectedFacet.InstanceFacet.Instance.IsValid)
            {
                // Compares the stored identifier snapshot with the live instance's identifier; for
                // example, stored "Line1" against live "Line2" makes the facet out of date.
                if (affectedFacet.InstanceIdentifier != affectedFacet.Instance.Identifier)
                {
                    affectedFacet.AssignmentState = AssignmentState.OutOfDate;
                    return;
                }
                // A different element count means elements were added or removed since generation;
                // for example, 4 participant elements against 3 ElementData entries. A template
                // version other than the captured one also counts.
                if (affectedFacet.ParticipantElements.Count() != affectedFacet.GeneratedData.Count ||
                    affectedFacet.TemplateVersion != (affectedFacet.InstanceFacet.Template).Version.ToString())
                {
                    affectedFacet.AssignmentState = AssignmentState.OutOfDate;
                    return;
                }
                bool isParameterValueChanged = false;
                foreach (ParticipantElement participantElement in affectedFacet.ParticipantElements)
                {
                    foreach (Parameter parameter in participantElement.Parameters)
                    {
                        string newGeneratedParameterValue =
                            participantElement.GetParameterValue(parameter.Identifier);
                        // Compares the value captured at generation with the live value, one
                        // parameter at a time; the flag lets the first mismatch leave both loops.
                        if (affectedFacet.GetGeneratedValue(parameter) != newGeneratedParameterValue)
                        {
                            affectedFacet.AssignmentState = AssignmentState.OutOfDate;
                            isParameterValueChanged = true;
                            break;
                        }

                    }
                    if (isParameterValueChanged)
                    {
                        break;
                    }
                }
            }
        }
        
        /// <summary>
        /// Its behaviour depends on GenerationState. A generated or inconsistent record stays in
        /// place as Deleted and leaves the project's facet list; it drops its link only if the
        /// instance facet itself is deleted, so a merely disabled facet keeps its link. A Moved
        /// record becomes Deleted and Inconsistent and drops its link. A record that was never
        /// generated, or is unlinked, is removed from its container. Other states are left
        /// unchanged.
        /// </summary>
        private void MarkAsDeleted()
        {
            if (GenerationState == GenerationState.Generated || GenerationState == GenerationState.Inconsistent)
            {
                AssignmentState = AssignmentState.Deleted;
                // Reads InstanceFacet.Key, so this branch needs the link to be present on entry.
                Parent.ParentProject.RemoveFromFacetList(InstanceKey, InstanceFacet.Key);
                if(InstanceFacet.CommitState == EntityState.Deleted)
                    InstanceFacet = null;
            }
            else if (GenerationState == GenerationState.Moved)
            {
                AssignmentState = AssignmentState.Deleted;
                GenerationState =  GenerationState.Inconsistent;
                InstanceFacet = null;
            }
            else if (GenerationState == GenerationState.NonGenerated || GenerationState == GenerationState.Unlinked)
            {
                Parent.Delete(this);

            }
        }

        /// <summary>
        /// Relinking is allowed only from the Unlinked generation state; the out string gives the
        /// reason when it is refused.
        /// </summary>
        public virtual bool CanRelink(out string reasonCannotRelink)
        {
            reasonCannotRelink = string.Empty;
            bool givenStateIsCorrectState = true;
            if (GenerationState != GenerationState.Unlinked)
            {
                reasonCannotRelink = "Facet state should be Unlink";
                givenStateIsCorrectState = false;
            }
            
            return givenStateIsCorrectState;

        }
        
        /// <summary>
        /// Locks the parent container, then moves to Inconsistent rather than restoring
        /// LastGenerationState. The next generation therefore sees a facet that needs regeneration,
        /// as CanGenerate allows Inconsistent.
        /// </summary>
        public virtual void Relink()
        {
            LockingExtension.LockForModification(Parent, Parent.Identifier,
                                                 string.Format(CultureInfo.InvariantCulture, "relinking facets"), true);
        
            GenerationState = GenerationState.Inconsistent;
            string description = string.Format(CultureInfo.InvariantCulture, "{0} {1} [{2}] is {3}", "ProjectFacet",
                                               Identifier, Parent.Identifier, "relinked");
            NotificationHelper.SendNotification("Relink", Parent.EntityFullPath, description, Parent.EntityType, false);
        }

        /// <summary>
        /// Refused when the assignment is Deleted or Unassigned, or when the generation state is
        /// NonGenerated or Unlinked; otherwise allowed.
        /// </summary>
        public bool CanUnlink(out string reasonCannotUnlink)
        {
            reasonCannotUnlink = string.Empty;
            bool givenStateIsCorrectState = true;

            if (AssignmentState == AssignmentState.Deleted || GenerationState == GenerationState.NonGenerated ||
                GenerationState == GenerationState.Unlinked || AssignmentState == AssignmentState.Unassigned)
            {
                reasonCannotUnlink = "Facet state should be Generated/Inconsistent";
                givenStateIsCorrectState = false;
            }
            
            return givenStateIsCorrectState;
        }

        /// <summary>
        /// Locks the parent for modification and the instance for viewing, records the current
        /// GenerationState in LastGenerationState, and only then sets Unlinked, so the earlier
        /// state is kept.
        /// </summary>
        public virtual void Unlink()
        {
            LockingExtension.LockForModification(Parent, Parent.Identifier,
                                                 string.Format(CultureInfo.InvariantCulture, "unlinking facets"), true);
            LockingExtension.LockForViewingWithinTransactionScope(Instance, Instance.Identifier,
                                                                  string.Format(CultureInfo.InvariantCulture,
                                                                                "unlinking facets"));
            LastGenerationState = GenerationState;
            GenerationState = GenerationState.Unlinked;
            string description = string.Format(CultureInfo.InvariantCulture, "{0} {1} [{2}] is {3}", "ProjectFacet",
                                               Identifier, Parent.Identifier, "unlinked");
            NotificationHelper.SendNotification("Unlink", Parent.EntityFullPath, description, Parent.EntityType, false);
        }

        /// <summary>
        /// Reassigning is allowed only from Unassigned.
        /// </summary>
        public virtual bool CanReassign(out string reasonCannotReassign)
        {
            reasonCannotReassign = string.Empty;
            var givenStateIsCorrectState = true;
            if (AssignmentState != AssignmentState.Unassigned)
            {
                reasonCannotReassign = "Facet state should be Unassigned";
                givenStateIsCorrectState = false;
            }
            
            return givenStateIsCorrectState;
        }

        /// <summary>
        /// Blocks generation while Unlinked; otherwise allows it unless the facet is already
        /// Generated and still current. For example, Assigned with Generated gives false, OutOfDate
        /// with Generated gives true, and Assigned with Inconsistent gives true.
        /// </summary>
        public virtual bool CanGenerate()
        {
            return GenerationState != GenerationState.Unlinked &&
                   (AssignmentState == AssignmentState.OutOfDate || GenerationState != GenerationState.Generated);
        }
        
        /// <summary>
        /// Locks the parent and the instance like Unlink, then sets Assigned; the generation state
        /// is left as it was.
        /// </summary>
        public virtual void Reassign()
        {
            LockingExtension.LockForModification(Parent, Parent.Identifier,
                                                 string.Format(CultureInfo.InvariantCulture, "reassigning facets"), true);
            LockingExtension.LockForViewingWithinTransactionScope(Instance, Instance.Identifier,
                string.Format(CultureInfo.InvariantCulture, "reassigning facets"));

            AssignmentState = AssignmentState.Assigned;
            string description = string.Format(CultureInfo.InvariantCulture, "{0} {1} [{2}] is {3}", "ProjectFacet",
                                               Identifier, Parent.Identifier, "reassigned");
            NotificationHelper.SendNotification("Reassign", Parent.EntityFullPath, description, Parent.EntityType, false);
        }

         /// <summary>
         /// Refused for Deleted or Unassigned records and for Moved ones.
         /// </summary>
         public virtual bool CanUnassign(out string reasonCannotUnassign)
        {
            reasonCannotUnassign = string.Empty;
            var givenStateIsCorrectState = true;
            if (AssignmentState == AssignmentState.Deleted || AssignmentState == AssignmentState.Unassigned || GenerationState == GenerationState.Moved)
            {
                reasonCannotUnassign = "Facet state should be Assigned";
                givenStateIsCorrectState = false;
            }
            return givenStateIsCorrectState;
        }
        
        /// <summary>
        /// Records with no generated output, or unlinked ones that are Assigned or OutOfDate, are
        /// removed from the container entirely. Assigned or OutOfDate records that are Generated or
        /// Inconsistent are kept and only marked Unassigned, and that path locks only the parent.
        /// Any other combination does nothing and sends no notification.
        /// </summary>
        public virtual void Unassign()
        {
            if (GenerationState == GenerationState.NonGenerated || (AssignmentState == AssignmentState.OutOfDate && GenerationState == GenerationState.Unlinked) || (AssignmentState == AssignmentState.Assigned && GenerationState == GenerationState.Unlinked))
            {
                LockingExtension.LockForModification(Parent, Parent.Identifier,
                                                     string.Format(CultureInfo.InvariantCulture, "unassigning facets"), true);
                LockingExtension.LockForViewingWithinTransactionScope(Instance, Instance.Identifier,
                                                        string.Format(CultureInfo.InvariantCulture, "unassigning facets"));
                Parent.Delete(this);
                string description = string.Format(CultureInfo.InvariantCulture, "{0} {1} [{2}] is {3}", "ProjectFacet",
                                                   Identifier, Parent.Identifier, "unassigned");
                NotificationHelper.SendNotification("Unassign", Parent.EntityFullPath, description, Parent.EntityType, false);
                
            }
            else if ((AssignmentState == AssignmentState.Assigned && GenerationState == GenerationState.Generated) || (AssignmentState == AssignmentState.Assigned && GenerationState == GenerationState.Inconsistent) || (AssignmentState == AssignmentState.OutOfDate && GenerationState == GenerationState.Generated) || (AssignmentState == AssignmentState.OutOfDate && GenerationState == GenerationState.Inconsistent))
            {
                LockingExtension.LockForModification(Parent, Parent.Identifier,
                                                     string.Format(CultureInfo.InvariantCulture, "unassigning facets"), true);
                AssignmentState = AssignmentState.Unassigned;
                string description = string.Format(CultureInfo.InvariantCulture, "{0} {1} [{2}] is {3}", "ProjectFacet", Identifier,  Parent.Identifier, "unassigned");
                NotificationHelper.SendNotification("Unassign", Parent.EntityFullPath, description, Parent.EntityType, false);
            }
        }
       
        /// <summary>
        /// Saves the previous state, sets Generated with Assigned, and aligns Identifier with the
        /// facet's instance identifier. It refreshes the captured element values unless told not
        /// to, and unloads the instance unless instanceUnload is true. If cancellation was
        /// requested it records an audit entry.
        /// </summary>
        public void MarkAsGenerated(bool instanceUnload = false, bool isElementsTobeUpdated = true)
        {
            LastGenerationState = GenerationState;
            GenerationState = GenerationState.Generated;
            AssignmentState = AssignmentState.Assigned;
            // Reads InstanceFacet, so the record must be linked.
            Identifier = InstanceFacet.InstanceIdentifier;
            PreviousContainerId = 0;
            if(isElementsTobeUpdated)
                UpdateElementValues();
            if(!instanceUnload)
                Instance.Unload(false);

            if (SvcExecutionContext.Current.IsCancellationRequested)
                SvcExecutionContext.Current.AuditProvider.Record(new ActionData());
        }
        
        /// <summary>
        /// Returns the record to NonGenerated and Assigned and discards all generation output:
        /// result text, local content and captured element data. LastGenerationState is left as it
        /// was.
        /// </summary>
        public void MarkAsNotGenerated()
        {
            GenerationState = GenerationState.NonGenerated;
            AssignmentState = AssignmentState.Assigned;
            Identifier = InstanceFacet.InstanceIdentifier;
            PreviousContainerId = 0;
            GenerationResult = string.Empty;
            if (Content != null)
                Content.Clear();
            ClearGeneratedValues();
        }
        
        /// <summary>
        /// Only a current, already generated assignment can become OutOfDate; NonGenerated,
        /// Unassigned and Deleted records stay as they are.
        /// </summary>
        public void MarkAsOutOfDate()
        {
            if (AssignmentState == AssignmentState.Assigned && GenerationState != GenerationState.NonGenerated)
                AssignmentState = AssignmentState.OutOfDate;
        }
        
        /// <summary>
        /// Adds one AssignmentInterface for each enabled mapping interface of the solver facet,
        /// without any duplicate check, which is enough because the constructor calls it on an
        /// empty list.
        /// </summary>
        private void CreateMappingInterfaces()
        {
            foreach (var mappingInterface in from mappingInterface in SolverInstance.GetMappingInterfaces()
                                             where mappingInterface.IsEnabled
                                             select mappingInterface)
            {
                MappingInterfaces.Add(new AssignmentInterface(mappingInterface));
            }
        }
       
        /// <summary>
        /// Synchronises MappingInterfaces with the solver facet by Identifier. It adds new enabled
        /// ones, marks disabled or vanished ones for removal, and marks those with a different
        /// TemplateVersion to be disabled while the MappingData message is published. Removal
        /// happens after publishing, so subscribers still see those interfaces.
        /// </summary>
        private void UpdateMappingInterfaces()
        {
            foreach (var updateMapInt in from x in SolverInstance.GetMappingInterfaces()
                                     where x.IsEnabled
                                     select x)
            {
                // An enabled solver interface is added only when no stored interface has the same
                // Identifier.
                if (MappingInterfaces.All(mapInterface => mapInterface.Identifier != updateMapInt.Identifier))
                {
                    MappingInterfaces.Add(new AssignmentInterface(updateMapInt));
                }
            }
            // Iterates over a copy, because entries are removed from MappingInterfaces after the
            // loop.
            List<AssignmentInterface> mappingList = MappingInterfaces.ToList();
            
            var toRemove = new List<AssignmentInterface>();
            var toDisable = new List<AssignmentInterface>();
            
            foreach (var mapInterface in mappingList)
            {
                // An interface the solver facet no longer resolves as a Role goes to the removal
                // branch below.
                var templateMappingInterface = SolverInstance.GetObject<Role>(mapInterface.Identifier);
                if (templateMappingInterface != null)
                {
                    // Validate outdated.
                    if (!templateMappingInterface.IsEnabled)
                    {
                        toRemove.Add(mapInterface);
                    }
                    else if (mapInterface.TemplateVersion != templateMappingInterface.TemplateVersion)
                    {
                        toDisable.Add(mapInterface);
                    }
                    // Runs after the version comparison above, so toDisable holds the interfaces
                    // that were out of date before this refresh.
                    mapInterface.Update(templateMappingInterface); // Update mapping interface TemplateVersion
                }
                else
                {
                    toRemove.Add(mapInterface);
                    // Disabled at once, so it also appears disabled while the message is
                    // published, before it is removed.
                    mapInterface.IsEnabled = false;
                }
            }

            // Version-changed interfaces are disabled only for the duration of the Publish call
            // and re-enabled right after it.
            toDisable.ForEach(s => s.IsEnabled = false);
            
            // Publish the notification such that the subscribers can update their datamapping with the newest mapping information.
            SvcExecutionContext.Current.ServiceHub.MessageBus.Publish(this, new MappingData());
            
            // enable back the mapping interface for the publisher to handle the latest ones.
            toDisable.ForEach(s => s.IsEnabled = true);
            
            // remove any removed/outdated mapping interface.
            foreach (AssignmentInterface mapifToRemove in toRemove)
            {
                MappingInterfaces.Remove(mapifToRemove);
                mapifToRemove.Evict();
            }
        }
        
        public bool IsAssignmentToBeDeleted()
        {
            // True for the two assignment states that mean the record is no longer in use:
            // Unassigned and Deleted.
            return AssignmentState == AssignmentState.Unassigned || AssignmentState == AssignmentState.Deleted;
        }
    }
}
#pragma warning restore 1591
