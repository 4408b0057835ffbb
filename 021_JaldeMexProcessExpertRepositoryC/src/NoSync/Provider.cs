namespace JaldeMex.ProcessExpert.RepositoryCache.NoSync
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Defines the <see cref="Provider" />.
    /// </summary>
    public class Provider : IProvider
    {
        /// <summary>
        /// Defines the localPath.
        /// </summary>
        private readonly string localPath;

        /// <summary>
        /// Gets the deleted files.
        /// </summary>
        /// <param name="content">The content.</param>
        /// <returns>Description<see cref="List{System.String}" />.</returns>
        public List<string> GetDeletedFiles(IContent content)
        {
            return content.DeletedFiles;
        }

        /// <summary>
        /// Gets the modified files.
        /// </summary>
        /// <param name="content">The content.</param>
        /// <returns>Description<see cref="List{System.String}" />.</returns>
        public List<string> GetModifiedFiles(IContent content)
        {
            return content.ModifiedFiles;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Provider"/> class.
        /// </summary>
        /// <param name="path">The path.</param>
        public Provider(string path)
        {
            // All contents handed out by this provider share this one folder.
            this.localPath = path;
        }

        /// <summary>
        /// Gets the content.
        /// </summary>
        /// <param name="contentInfo">The content info.</param>
        /// <param name="continuationId">The continuation id.</param>
        /// <param name="beforeUpdaterFunction">The before update function.</param>
        /// <param name="forceRefresh">if set to <c>true</c> [force refresh].</param>
        /// <returns>Description<see cref="IContent" />.</returns>
        public IContent GetContent(ContentInfo contentInfo, string continuationId, BeforeUpdatingFileFunction beforeUpdaterFunction, bool forceRefresh = false)
        {
            // A new wrapper is returned each call; the content info, continuation id, callback and
            // refresh flag are ignored, so nothing is cached or downloaded.
            return new Content(this.localPath);
        }
        #region not used
        /// <summary>
        /// Releases the cached content with the specified behavior.
        /// </summary>
        /// <param name="content">The content.</param>
        /// <param name="behavior">The behavior.</param>
        /// <param name="continuationId">The continuation id.</param>
        /// <returns>Description<see cref="Dictionary{string, Tuple{Guid, Guid}}" />.</returns>
        public Dictionary<string, Tuple<Guid, Guid>> Release(IContent content, Behavior behavior, string continuationId)
        {
            // An empty dictionary rather than null is returned, since nothing is ever saved to a
            // server here.
            return new Dictionary<string, Tuple<Guid, Guid>>();
        }

        /// <summary>
        /// A dummy method.
        /// </summary>
        /// <param name="continuationId">The continuation id.</param>
        public void ReleaseContinued(string continuationId)
        {
        }
        #endregion
    }
}
