namespace JaldeMex.ProcessExpert.Vjc.Project
{
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using JaldeMex.ProcessExpert.Project;
    using JaldeMex.ProcessExpert.Project.Helper;
    using JaldeMex.ProcessExpert.Vjc.Project.Generators;
    using JaldeMex.ProcessExpert.Vjc.Project.Helpers;

    /// <summary>
    /// Generates information for participant
    /// </summary>
    [SuppressMessage("PESRules.PESStyleRules", "SE3002:ShouldBeInNameSpace", Justification = "Reviewed. Suppression is OK here.")]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Reviewed and verified high coupling required.")]
    public abstract class ParticipantGenerator
    {
        /// <summary>
        /// Initializes a new instance of the ParticipantGenerator class.
        /// </summary>
        /// <param name="updates">supervision updates instance</param>
        protected ParticipantGenerator(VjcBulkUpdate updates)
        {
            // Updates is set once here; the facet, element and provider are assigned by derived
            // classes or callers.
            this.Updates = updates;
        }

        /// <summary>
        /// Gets or sets the ParticipantData Provider instance
        /// </summary>
        public ElementDataProvider DataProvider { get; set; }

        /// <summary>
        /// Gets or sets name of participant
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets cluster information
        /// </summary>
        public Cluster Cluster { get; set; }

        /// <summary>
        /// Gets or sets the default cluster
        /// </summary>
        public bool IsDefaultCluster { get; set; }

        /// <summary>
        /// Gets or sets fst supervision data facet
        /// </summary>
        protected SupervisionProjectFacet Facet { get; set; }

        /// <summary>
        /// Gets or sets the Participant element. This element is being assigned to the target facet for generation.
        /// </summary>
        protected Solver.ParticipantElement Element { get; set; }

        /// <summary>
        /// Gets or sets the ElementData.
        /// ElementData is created during the generation and persisted in the Project Domain.
        /// It contains the GeneratedTypicalName and GeneratedIdentifier.
        /// It also contains a reference to the ParticipantElement and ProfileElement
        /// A Key is generated if null and retrieved if already existing. To search for this element in the facet.GeneratedData Collection use the ElementData.Path = Element.FullPath
        /// </summary>
        protected JaldeMex.ProcessExpert.Project.ElementData ElementData { get; set; }

        /// <summary>
        /// Gets the supervision update
        /// </summary>
        public VjcBulkUpdate Updates { get; private set; }

        /// <summary>
        /// Gets the first data facet
        /// </summary>
        protected DataProjectFacet FirstDataFacet
        {
            // Always returns null.
            get
            {
                DataProjectFacet result = null;
                return result;
            }
        }

        /// <summary>
        /// Gets the last data facet
        /// </summary>
        protected DataProjectFacet LastDataFacet
        {
            // Always returns null.
            get
            {
                DataProjectFacet result = null;
                return result;
            }
        }

        /// <summary>
        /// Returns the GeneratedData that corresponds to the current Element. It will attempt to find the element in the GeneratedData if not found it will create one.
        /// </summary>
        /// <returns>element data</returns>
        [SuppressMessage("PESRules.PESStyleRules", "SE2003:MaxNestedLevel", Justification = "Reviewed. Suppression is OK here.")]
        public JaldeMex.ProcessExpert.Project.ElementData GetElementFromProjectData()
        {
            // Matches by exact path; when no generated data matches, the facet creates and returns
            // a new entry, so repeated calls reuse it.
            JaldeMex.ProcessExpert.Project.ElementData element =
                this.Facet.GeneratedData.FirstOrDefault(element1 => element1.Path.Equals(this.Element.FullPath)) ??
                this.Facet.UpdateGeneratedValue(this.Element);
            return element;
        }

        /// <summary>
        /// Handle the state that a element can have
        /// </summary>
        /// <returns> status of generate</returns>
        protected virtual GenerateResult HandleState()
        {
            // Default for facets that are assigned and generated with no pending change; succeeds
            // without producing anything.
            return GenerateResult.Succeed;
        }

        /// <summary>
        /// Removes the deleted element.
        /// </summary>
        public virtual void RemoveDeletedElement()
        {
        }

        /// <summary>
        /// Gets or sets a value indicating whether Ui Message Modified
        /// </summary>
        public bool UiMessageModified { get; set; }

        /// <summary>
        /// Generate Data and UMP Element Types
        /// </summary>
        /// <returns>status of generator participant</returns>
        public virtual GenerateResult Generate()
        {
            // Order matters: deletion wins over every other state, then not-generated, then
            // out-of-date.
            if (this.IsDeleted())
            {
                return this.HandleDeleted();
            }

            if (this.IsAssignedNonGenerated())
            {
                return this.HandleNonGenerated();
            }

            if (this.IsAssignedOutOfDate())
            {
                return this.HandleOutOfDate();
            }

            return this.HandleState();
        }

        /// <summary>
        /// Handles an unGenerated element.
        /// In case the element is deleted nothing is generated.
        /// In case the element is not assigned nothing is generated: this means for data generator to produce nothing and for the UMP generator to produce messages.
        /// </summary>
        /// <returns>The result of the generation.</returns>
        public abstract GenerateResult HandleNonGenerated();

        /// <summary>
        /// This is the out-of-date implementation.
        /// It simply calls the first phase of the generation to make the element genereated properly.
        /// If the element is deleted, it used to be marked as ToBeGenerated. This check was deleted when we adopt the model shared with WinOps that
        /// says no matter what was the element state (ToBeGenerated, OutOfDate, etc), when the generate all is run, everything goes into updated.
        /// The remark was updated too. The unit test was updated too.
        /// Source ParticipantCondition:
        /// ToBeGenerated --> FirstPhase(ToBeGenerated) --> ToBeGenerated!
        /// Updated --> SecondPhase(Updated) --> Updated
        /// OutOfDate --> FirstPhase(OutOfDate) --> OutOfDate!
        /// </summary>
        /// <returns>The result of the generation.</returns>
        public abstract GenerateResult HandleOutOfDate();

        /// <summary>
        /// This is the deleted implementation.
        /// The element can be assigned only to a deleted facet or have a deleted element state at this stage.
        /// Source ParticipantCondition:
        /// makes no sense! Deleted -> FirstPhase(Assigned + Deleted) -> Deleted
        /// Deleted -> FirstPhase(Unassigned + Deleted) -> Deleted
        /// </summary>
        /// <returns>The result of the generation.</returns>
        public abstract GenerateResult HandleDeleted();

        /// <summary>
        /// Returns true if the Element is deleted or the Facet is deleted.
        /// </summary>
        /// <returns>true if deleted.</returns>
        protected virtual bool IsDeleted()
        {
            // An unassigned facet is handled the same as a deleted one.
            return this.Facet.AssignmentState == AssignmentState.Deleted || this.Facet.AssignmentState == AssignmentState.Unassigned;
        }

        /// <summary>
        /// Returns true if the element is assigned but out of date.
        /// </summary>
        /// <returns>true if out of date.</returns>
        protected bool IsAssignedOutOfDate()
        {
            // True for any generated state other than Generated, or for an OutOfDate assignment,
            // excluding NotGenerated and NeedSecondPhase.
            return this.Facet.GenerationState != GenerationState.NotGenerated &&
                    this.Facet.GenerationState != GenerationState.NeedSecondPhase &&
                    (this.Facet.AssignmentState == AssignmentState.OutOfDate ||
                    this.Facet.GenerationState != GenerationState.Generated);
        }

        /// <summary>
        /// Returns true if the element is assigned but not generated.
        /// </summary>
        /// <returns>true if non generated but assigned.</returns>
        protected bool IsAssignedNonGenerated()
        {
            // Only an Assigned facet counts; an OutOfDate assignment with NotGenerated state falls
            // through to HandleState.
            return this.Facet.AssignmentState == AssignmentState.Assigned &&
                    this.Facet.GenerationState == GenerationState.NotGenerated;
        }
    }
}
