namespace JaldeMex.ProcessExpert.Project.Interfaces
{
    using Commands;

    /// <summary>
    /// Interface providing generation functionalities
    /// </summary>
    public interface IGeneratable
    {
        /// <summary>
        /// Generate the container.
        /// </summary>
        /// <param name="isOnlyGenerate">Check for only generate</param>
        /// <returns>The Generation result.</returns>
        GenerationResult Generate(bool isOnlyGenerate = true);

        /// <summary>
        /// Determines if we can  generate.
        /// </summary>
        /// <param name="cannotReason">Cannot Reason</param>
        /// <returns>True if can generate. False otherwise.</returns>
        bool CanGenerate(out string cannotReason);

        /// <summary>
        /// Checks for auto assignment.
        /// </summary>
        /// <returns> True if assignment is complete</returns>
        bool CheckForAutoAssignment();

        /// <summary>
        /// Propagates the Generation to parent.
        /// </summary>
        /// <param name="IsAutoAssignment">Check for the auto assignment</param>
        void PropagateAutoAssignmentToParent(bool IsAutoAssignment);
    }
}
