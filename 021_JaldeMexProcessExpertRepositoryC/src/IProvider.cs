namespace JaldeMex.ProcessExpert.RepositoryCache
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// The function called before a file is updated.
    /// </summary>
    /// <param name="identifier">The identifier.</param>
    public delegate void BeforeUpdatingFileFunction(string identifier);

    /// <summary>
    /// Provide the Provider new instantial
    /// </summary>
    public interface IProvider
    {
        /// <summary>
        /// Gets the content.
        /// </summary>
        /// <param name="contentInfo">The parameters.</param>
        /// <param name="continuationId">The continuation id.</param>
        /// <param name="beforeUpdaterFunction">The before update function.</param>
        /// <param name="forceRefresh">if set to <c>true</c> [force refresh].</param>
        /// <returns>Description<see cref="IContent" />.</returns>
        IContent GetContent(ContentInfo contentInfo, string continuationId, BeforeUpdatingFileFunction beforeUpdaterFunction, bool forceRefresh = false);

        /// <summary>
        /// Releases the cached content with the specified behavior.
        /// </summary>
        /// <param name="content">The content.</param>
        /// <param name="behavior">The behavior.</param>
        /// <param name="continuationId">The continuation id.</param>
        /// <returns>The server info guids,each server info contains the repository server and repository key.</returns>
        Dictionary<string, Tuple<Guid, Guid>> Release(IContent content, Behavior behavior, string continuationId);

        /// <summary>
        /// Removes the content which is associated with the continuationId..
        /// </summary>
        /// <param name="continuationId">The continuation id.</param>
        void ReleaseContinued(string continuationId);

        /// <summary>
        /// Gets the modified files.
        /// </summary>
        /// <param name="content">The content.</param>
        /// <returns>The modified files.</returns>
        List<string> GetModifiedFiles(IContent content);

        /// <summary>
        /// Gets the deleted files.
        /// </summary>
        /// <param name="content">The content.</param>
        /// <returns>The deleted files.</returns>
        List<string> GetDeletedFiles(IContent content);
    }

    /// <summary>
    /// Define the state of the file in the repository.
    /// </summary>
    public enum FileState
    {
        /// <summary>
        /// The file is synced with the server.
        /// </summary>
        Synced = 0,

        /// <summary>
        /// The file is modified.
        /// </summary>
        Modified = 1,

        /// <summary>
        /// The file is added.
        /// </summary>
        Added = 2,

        /// <summary>
        /// The file is deleted.
        /// </summary>
        Deleted = 3,

        // The name some commands use for Synced.
        Unchanged = Synced
    }

    /// <summary>
    /// Defines the <see cref="IContent" />.
    /// </summary>
    public interface IContent
    {
        /// <summary>
        /// Gets the local directory path.
        /// </summary>
        string LocalPath { get; }

        /// <summary>
        /// Identifies the file exist or not in the content.
        /// </summary>
        /// <param name="identifier">The identifier.</param>
        /// <returns>True if file exist.</returns>
        bool Exists(string identifier);

        /// <summary>
        /// Gets the files status which include the name and the state of the files in the content.
        /// </summary>
        IDictionary<string, FileState> FilesStatus { get; }

        /// <summary>
        /// Indicates the file has been modified or not.
        /// </summary>
        /// <param name="identifier">The file identifier.</param>
        /// <returns>Modified or not.</returns>
        bool Modified(string identifier);

        /// <summary>
        /// Notifies that file has been added to the content.
        /// </summary>
        /// <param name="identifier">The identifier.</param>
        void Add(string identifier);

        /// <summary>
        /// Notifies that the file has been deleted from the content.
        /// </summary>
        /// <param name="identifier">The identifier.</param>
        void Remove(string identifier);

        /// <summary>
        /// Notifies that the file should be downloaded from the server.
        /// </summary>
        /// <param name="identifier">The identifier.</param>
        void Reset(string identifier);

        /// <summary>
        /// Gets or sets the modified files.
        /// </summary>
        List<string> ModifiedFiles { get; set; }

        /// <summary>
        /// Gets or sets the deleted files.
        /// </summary>
        List<string> DeletedFiles { get; set; }
    }
}
