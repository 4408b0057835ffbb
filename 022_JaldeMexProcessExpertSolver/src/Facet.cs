namespace JaldeMex.ProcessExpert.Solver
{
    using System.Collections.Generic;

    /// <summary>
    /// The general base class for facets. 
    /// Modeling Guidelines/Coding Convention:
    ///   All concrete facet templates must derive from this base class.
    /// </summary>
    public abstract class Facet : Template
    {
        /// <summary>
        /// Concrete facets derive from this; a facet is a leaf that does not nest other templates.
        /// </summary>
        protected Facet(IExternalSolver solver, string identifier, long id)
            : base(solver, identifier, id)
        {
        }

        protected Facet(string identifier)
            : base(identifier)
        {
        }

        /// <summary>
        /// Gets a list of template that this one defines.  In the case of a facet this is itself.
        /// </summary>
        public override IList<Template> Facets
        {
            // A new list on every call, holding only this facet, so composites can flatten facets
            // the same way.
            get { return new List<Template> { this }; }
        }

        /// <summary>
        /// The LTNS Participant type
        /// </summary>
        public abstract string ParticipantBaseType { get; }
    }
}
