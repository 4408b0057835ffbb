namespace JaldeMex.ProcessExpert.Project.Interfaces
{
    using Core.Helper;
    using Data.Externalization;

    /// <summary>
    /// Represents interface for Exporting from Project
    /// </summary>
    public interface IExportable
    {
        /// <summary>
        /// Exports the entity.
        /// </summary>
        /// <param name="formatter">formatter to use</param>
        /// <param name="projectNode">formatter node for project</param>
        void Export(IFormatter formatter, NodeItem projectNode);

        /// <summary>
        /// Creates the export hierarchy.
        /// </summary>
        /// <returns>Export hierarchy</returns>
        NodeItem CreateExportHierarchy();

        /// <summary>
        /// Export the projects data for build up
        /// </summary>
        /// <param name="projectNode">formatter node for project</param>
        void CreateBackupFilesExportHierarchy(NodeItem projectNode);
    }
}
