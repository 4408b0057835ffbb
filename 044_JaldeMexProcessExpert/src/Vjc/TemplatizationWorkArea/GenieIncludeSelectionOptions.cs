namespace JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea
{
    /// <summary>
    /// Enumeration for Genie Include Section
    /// </summary>
    public enum GenieIncludeSelectionOptions
    {
        /// <summary>
        /// Create a new Genie instance from a new or existing Project
        /// </summary>
        NewGenieNewProject,

        /// <summary>
        /// Create a new Genie instance from an existing Project
        /// </summary>
        NewGenieExistingProject,

        /// <summary>
        /// Re-use an existing Genie instance in the Project
        /// </summary>
        ExistingGenieExistingProject,

        /// <summary>
        /// Re-use an existing Genie instance in an external Project
        /// </summary>
        ExistingGenieExternalProject,
    }
}
