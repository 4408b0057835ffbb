namespace JaldeMex.ProcessExpert.Project.Helper
{
    /// <summary>
    /// Represents the status of generation for a container.
    /// </summary>
    public enum GenerateResult
    {
        /// <summary> Facet is generated successfully. </summary>
        Successful = 0,
        
        /// <summary> Generation of facet is failed. </summary>
        Failed = 1,
        
        /// <summary> Facet is up to date. </summary>
        UpToDate = 2,
        
        /// <summary> Facet is skipped. </summary>
        Skipped = 3
    }
}
