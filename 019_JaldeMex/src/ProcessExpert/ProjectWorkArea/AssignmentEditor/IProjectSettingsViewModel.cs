using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;

namespace JaldeMex.ProcessExpert.ProjectWorkArea.AssignmentEditor
{
    /// <summary>
    /// Interface for project setting view model
    /// </summary>
    public interface IProjectSettingsViewModel
    {
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        string Identifier
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Project settings selection enums
    /// </summary>
    public enum ProjectSettingsSelectionEnum
    {
        /// <summary>
        /// Represents Settings Selection
        /// </summary>
        Settings = 0,
        /// <summary>
        /// Represents Container name rules Selection
        /// </summary>
        ContainerNameRules = 1,
        /// <summary>
        /// Represents AutoAssignment Selection
        /// </summary>
        AutoAssignment = 2,
        /// <summary>
        /// Represents ProjectAnalysis Selection
        /// </summary>
        ProjectAnalysis = 3,
        /// <summary>
        /// Represents Generation Selection
        /// </summary>
        Generation = 4
    }
    
}
