namespace JaldeMex.ProcessExpert.ProjectWorkArea.Interfaces
{
    /// <summary>
    /// Container Extension implements this interface which provides more information about the container
    /// </summary>
    public interface IContainerInformation
    {
        /// <summary>
        /// Gets the type of the container.
        /// </summary>
        /// <value>
        /// The type of the container.
        /// </value>
        string GetContainerType { get; }

        /// <summary>
        /// Allows the container reorder.
        /// </summary>
        /// <returns></returns>
        bool AllowContainerReorder();
    }
}
