namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Interfaces
{
	/// <summary>
	/// interface for copyable feature
	/// </summary>
    public interface ICopyable
    {
        /// <summary>
        /// Whether copy to clipboard is enabled.
        /// </summary>
        /// <returns>Whether copy is enabled or not.</returns>
        bool AllowCopy();

        /// <summary>
        /// Gets/sets the displayName.
        /// </summary>
        string DisplayName { get; set; }

        /// <summary>
        /// Gets/sets the hierarchical path of the element to be copied.
        /// </summary>
        string FullPath { get; set; }

        /// <summary>
        /// Gets the text format to use when the user copies the object.
        /// </summary>
        /// <returns>Text format to use when copying the object.</returns>
        string CopyDataTextFormat();

        /// <summary>
        /// Gets the internal format to use as the copy data.
        /// </summary>
        /// <returns>Internal structure to use as the Copy data.</returns>
        Data.Entity CopyDataInternalFormat();

        /// <summary>
        /// Gets the system key for the object in the client.
        /// </summary>
        /// <returns>System key from the object.</returns>
        long FindSystemKey();
    }
}
