namespace JaldeMex.ProcessExpert.Project.Interfaces
{
    using FoundationEssentials.DataContracts;

    /// <summary>
    /// An interface providing refinement capability, 
    /// </summary>
    public interface IRefinable
    {
        #region Public Methods

        /// <summary>
        /// Determines if a container can be refined.
        /// </summary>
        /// <param name="cannotReason">The cannot reason.</param>
        /// <returns>True if can be refined. False otherwise.</returns>
        bool CanRefine(out string cannotReason);

        /// <summary>
        /// Starts the refinement of the container.
        /// </summary>
        /// <returns>The result of the operation.</returns>
        Result StartRefinement();

        /// <summary>
        /// Saves the refinement.
        /// </summary>
        /// <returns>The result of the operation.</returns>
        Result SaveRefinement();

        /// <summary>
        /// Stops the refinement.
        /// </summary>
        /// <returns>The result of the operation.</returns>
        Result StopRefinement();

        /// <summary>
        /// Determines Refine Content is modified or not
        /// </summary>
        /// <returns>Result about refine content modified or not</returns>
        Result IsRefineContentModified();

        /// <summary>
        /// To Acquire ETR view lock on the entire container.
        /// </summary>
        /// <param name="purpose">The purpose.</param>
        void AcquireViewLock(string purpose);

        #endregion
    }
}
