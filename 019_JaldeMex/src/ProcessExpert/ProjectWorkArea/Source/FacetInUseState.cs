namespace JaldeMex.ProcessExpert.ProjectWorkArea.Source
{
    /// <summary>
    /// The Facet in use state
    /// </summary>
    public enum FacetInUseState
    {
        /// <summary>
        /// When facet is assigned to Container
        /// </summary>
        Assigned,

        /// <summary>
        /// When facet is not assigned to Container
        /// </summary>
        NotAssigned
    }
}
