namespace JaldeMex.ProcessExpert.Project.Interfaces
{
    using System.Collections.Generic;
    using Commands;
    using FoundationEssentials.Reporting;
    using FoundationUtils.Extensibility;
    using Data.Externalization;

    /// <summary>
    /// Extension for exporting Executable.
    /// </summary>
    public interface IExecutableExportImportExtension : IServerExtension
    {
        /// <summary>
        /// Determines whether the specified target is supported.
        /// </summary>
        /// <param name="project">The target.</param>
        /// <returns>True if the specified target is supported; otherwise, false.</returns>
        bool IsSupported(Project project);

        /// <summary>
        /// Exports the entity.
        /// </summary>
        /// <param name="formatter">formatter to use</param>
        /// <param name="project">project to export</param>
        /// <param name="projectNode">Hierarchy of the project</param>
        void Export(IFormatter formatter, Project project, NodeItem projectNode);

        /// <summary>
        /// Creates the export hierarchy.
        /// </summary>
        /// <param name="project">The project to create export hierarchy.</param>
        /// <returns>Export hierarchy</returns>
        NodeItem CreateExportHierarchy(Project project);
        
        /// <summary>
        /// Creates the import hierarchy.
        /// </summary>
        /// <param name="formatter">The formatter to use</param>
        /// <param name="projectName">Name of the project.</param>
        /// <returns>NodeItem with import hierarchy.</returns>
        NodeItem CreateImportHierarchy(IFormatter formatter, string projectName);

        /// <summary>
        /// Imports the specified records.
        /// </summary>
        /// <param name="records">The records.</param>
        /// <param name="projectName">The project name.</param>
        /// <param name="projectNode">Represents the node item corresponding to the project node</param>
        ImportResult Import(IExternalizable records, string projectName, NodeItem projectNode);
        
        /// <summary>
        /// Imports the specified communication mapping records.
        /// </summary>
        /// <param name="records">The records.</param>
        /// <param name="projectName">The project name.</param>
        /// <param name="projectNode">The node item of the project in the formatter</param>
        ImportResult ImportCommunicationMapping(IExternalizable records, string projectName, NodeItem projectNode);

        /// <summary>
        /// Validates the export executable data.
        /// </summary>
        /// <param name="executableRecords">The records to be validated against current data </param>
        /// <returns>List of messages for the records with current data</returns>
        IList<string> ValidateExecutable(Dictionary<NodeItem, IExternalizable> executableRecords);

        /// <summary>
        /// Sets the build state after import.
        /// </summary>
        /// <param name="records">The records.</param>
        /// <param name="projectName">The project name.</param>
        /// <param name="projectNode">Represents the project node</param>
        void SetBuildStateAfterImport(IExternalizable records, string projectName, NodeItem projectNode);

        /// <summary>
        /// Gets all control executable information.
        /// </summary>
        /// <param name="project">The project.</param>
        /// <returns>List of control executable data.</returns>
        IList<ControlExecutable> GetControlExecutables(Project project);

        /// <summary>
        /// Gets all supervision executable information.
        /// </summary>
        /// <param name="project">The project.</param>
        /// <returns>List of supervision executable data.</returns>
        IList<SupervisionExecutable> GetSupervisionExecutables(Project project);
    }
}
