namespace JaldeMex.ProcessExpert.Project.Interfaces
{
    /// <summary>
    /// Helper Interface for managing ProjectFacet state and handling commands like Unassign, Reassign, Relink, Unlink
    /// </summary>
    public interface IFacetState
    {
        #region Public

        /// <summary>
        /// Determines whether this project facet can be relinked 
        /// </summary>
        /// <param name="reasonCannotRelink">Reason cannot relink</param>
        /// <returns>Returns true if this instance can be relinked; otherwise false.</returns>
        bool CanRelink(out string reasonCannotRelink);

        /// <summary>
        /// Relink this projectFacet
        /// </summary>
        void Relink();

        /// <summary>
        /// Determines whether this project facet can be unlinked 
        /// </summary>
        /// <param name="reasonCannotUnlink">Reason cannot unlink</param>
        /// <returns>Returns true if this instance can be unlinked; otherwise false.</returns>
        bool CanUnlink(out string reasonCannotUnlink);

        /// <summary>
        /// Unlink this projectFacet
        /// </summary>
        void Unlink();

        /// <summary>
        /// Determines whether this project facet can be reassigned 
        /// </summary>
        /// <param name="reasonCannotReassign">Reason cannot reassign</param>
        /// <returns>Returns true if this instance can be reassigned; otherwise false.</returns>
        bool CanReassign(out string reasonCannotReassign);

        /// <summary>
        /// Reassign this projectFacet
        /// </summary>
        void Reassign();

        /// <summary>
        /// Determines whether this project facet can be unassigned
        /// </summary>
        /// <param name="reasonCannotUnassign">Reason cannot unassign</param>
        /// <returns>Returns true if this instance can be unassigned; otherwise false.</returns>
        bool CanUnassign(out string reasonCannotUnassign);

        /// <summary>
        /// Unassign this projectFacet
        /// </summary>
        void Unassign();

        /// <summary>
        /// Gets the Instance key
        /// </summary>
        long InstanceKey { get; }

        /// <summary>
        /// Gets the project key
        /// </summary>
        long ProjectKey { get; }

        /// <summary>
        /// Gets or sets the generation state.
        /// </summary>
        GenerationState GenerationState { get; set; }
        #endregion
    }
}
