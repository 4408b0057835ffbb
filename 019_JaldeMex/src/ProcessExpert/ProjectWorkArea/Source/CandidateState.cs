namespace JaldeMex.ProcessExpert.ProjectWorkArea.Source
{
    /// <summary>
    /// The Container Candidate state.
    /// </summary>
    public enum CandidateState
    {
        /// <summary>
        /// When container is candidate
        /// </summary>
        Candidate,
        /// <summary>
        /// When container is not a candidate
        /// </summary>
        Done
    }
}
