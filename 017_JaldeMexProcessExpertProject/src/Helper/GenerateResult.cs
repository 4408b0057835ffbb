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
        Skipped = 3,

        /// <summary> The supervision project's results of a generation. </summary>
        ValidationError = 4,
        FailureStop = 5,
        Cancel = 7,
        ConfigurationError = 8,
        Locked = 9,
        OutOfMemory = 10,
        Success = Successful,
        OK = Successful,
        Succeed = Successful,
        Generated = Successful,
        AllDone = Successful,
        Failure = Failed,
        Error = Failed,
        NoChange = UpToDate
    }
}
