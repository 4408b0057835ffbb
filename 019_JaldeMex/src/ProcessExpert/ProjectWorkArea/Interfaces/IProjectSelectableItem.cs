using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;

namespace JaldeMex.ProcessExpert.ProjectWorkArea.Interfaces
{
    /// <summary>
    /// A Marker Interface that identifies an view model as a root node for a Project.
    /// </summary>
    public interface IProjectSelectableItem : ISelectableItem
    {
        /// <summary>
        /// Gets the project key.
        /// </summary>
        /// <value>
        /// The project key.
        /// </value>
        long ProjectKey { get; }

        /// <summary>
        ///Gets or sets a value indicating whether this instance is container.
        /// </summary>
        bool IsContainer { get; set; }
    }
}
