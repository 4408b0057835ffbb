using JaldeMex.ProcessExpert.FoundationEssentials.Commands;

namespace JaldeMex.ProcessExpert.ProjectWorkArea.Interfaces
{
    /// <summary>
    /// Interface for export
    /// </summary>
    public interface IExportable
    {
        /// <summary>
        /// Exports using the specified export hierarchy command.
        /// </summary>
        /// <param name="exportHierarchyCommand">The export hierarchy Command.</param>
        void Export(CommandInfo exportHierarchyCommand);
    }
}
