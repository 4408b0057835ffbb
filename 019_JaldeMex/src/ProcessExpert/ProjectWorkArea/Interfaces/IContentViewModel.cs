namespace JaldeMex.ProcessExpert.ProjectWorkArea.Interfaces
{
    /// <summary>
    /// This interface identifies a content view model as a root node
    /// </summary>
    public interface IContentViewModel
    {
        /// <summary>
        /// Gets the name of the content.
        /// </summary>
        /// <value>
        /// The name of the content.
        /// </value>
        string ContentName { get; }

        /// <summary>
        /// Gets a value indicating whether [is content global].
        /// </summary>
        /// <value>
        /// <c>true</c> if [is content global]; otherwise, <c>false</c>.
        /// </value>
        bool IsContentGlobal { get; }
    }
}
