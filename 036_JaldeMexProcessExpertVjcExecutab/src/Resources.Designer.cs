namespace JaldeMex.ProcessExpert.Vjc.Executable
{
    /// <summary>
    /// Resources class for Vjc.Executable
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "To reduce the conflicts between namespace and type Resources.")]
    public static class Resources
    {
        /// <summary>
        /// Project has no content.
        /// </summary>
        public const string ProjectHasNoContent = "'{0}' has no content.";

        /// <summary>
        /// Compilation error.
        /// </summary>
        public const string ProjectCompilationFailed = "Unable to compile Supervision Project. Either connection to server is lost or valid entity certificate for VM is not found.";

        /// <summary>
        /// $ExpandedBuild
        /// </summary>
        public const string UncompressedContent = "$ExpandedBuild";

        /// <summary>
        /// OFS Content
        /// </summary>
        public const string OfsContent = "OfsContent";

        /// <summary>
        /// Supervision Executable
        /// </summary>
        public const string SupervisionExecutable = "Supervision Executable";

        /// <summary>
        /// Deploying a project to an engine.
        /// </summary>
        public const string DeployProject = "Deploying {0} to {1} ({2})";

        /// <summary>
        /// The mapped engine is not reachable.
        /// </summary>
        public const string EngineNotReachable = "{0} ({1}) mapped to {2} is not reachable. Please check your network connection.";

        /// <summary>
        /// The engine is not mapped.
        /// </summary>
        public const string EngineNotMapped = "{0} ({1}) is not mapped. Please map to any available network.";

        /// <summary>
        /// Deployment to an engine not done.
        /// </summary>
        public const string ReasonForDeployFail = "Cannot deploy to {0} ({1}) as {2}";

        /// <summary>
        /// Deployment completed on a number of machines.
        /// </summary>
        public const string DeployCompleteOnMachine = "Deployment completed on {0} out of {1} machine(s)";

        /// <summary>
        /// The communication modules of the SCADA server mapped to this SoCo engine is not reachable.
        /// </summary>
        public const string CommunicationModulesNotReachable = "The communication module(s) of {0} is not reachable. Please check your network connection and try again.";

        /// <summary>
        /// Built project is successfully deployed.
        /// </summary>
        public const string DeployBuiltProject = "Built Project is successfully deployed at {0} ({1}).";

        /// <summary>
        /// Confirmation before deleting the last deployed project from an engine.
        /// </summary>
        public const string ConfirmBeforeDelete = "This service is already deployed to engine {0}. Modifying this mapping, will delete the 'Last deployed project' from this engine.\n Are you sure you want to continue ?";

        /// <summary>
        /// Build All is not performed
        /// </summary>
        public const string BuildAllNotPerformed = "Build All is not performed";
    }
}
