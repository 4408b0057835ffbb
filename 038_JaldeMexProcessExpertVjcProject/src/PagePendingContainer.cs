using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Repository;
using JaldeMex.ProcessExpert.Vjc.Repository;
using System.Collections.Generic;

namespace JaldeMex.ProcessExpert.Vjc.Project
{
    /// <summary>
    /// Contains the pending file content to be fetched to page container before page generation
    /// </summary>
    [Persistible]
    public class PagePendingContainer : Entity
    {
        /// <summary>
        /// The page key value
        /// </summary>
        [Persistent]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Runtime", "CA1814:PreferJaggedArraysOverMultidimensional", MessageId = "pageKey")]
        private long pageKey;

        /// <summary>
        /// The pending container content has to be stored at local.
        /// </summary>
        [Persistent]
        private Reference<LocalProjectContent> pendingContainerContent;

        #region public properties
        /// <summary>
        /// Gets the key of the page
        /// </summary>
        [Persistent]
        public long PageKey
        {
            get
            {
                return this.pageKey;
            }

            private set
            {
                if (this.pageKey != value)
                {
                    long oldValue = this.pageKey;
                    this.pageKey = value;
                    this.OnModified("PageKey", value, oldValue);
                }
            }
        }

        /// <summary>
        /// Gets the pending file content of the page
        /// </summary>
        [Persistent]
        public LocalProjectContent PendingContainerContent
        {
            get
            {
                return this.pendingContainerContent;
            }

            private set
            {
                if (this.pendingContainerContent != value)
                {
                    LocalProjectContent oldValue = this.pendingContainerContent;
                    this.pendingContainerContent = value;
                    this.OnModified("PendingContainerContent", value, oldValue);
                }
            }
        }
        #endregion

        /// <summary>
        /// Initializes a new instance of PagePendingContainer class
        /// </summary>
        /// <param name="pageKey">The page key.</param>
        public PagePendingContainer(long pageKey)
        {
            // The setter raises a modification, so a new container is already marked modified for
            // its key.
            this.PageKey = pageKey;
            // Each container gets its own local content, which Evict deletes again.
            this.PendingContainerContent = new LocalProjectContent();
        }

        /// <summary>
        /// Add files to this content.
        /// </summary>
        /// <param name="files">Identifiers and paths of the files.</param>
        public void AddContent(IDictionary<string, string> files)
        {
            // A file whose identifier is already present is skipped; the path already stored is
            // kept, not replaced.
            foreach (var pair in files)
            {
                if (!this.PendingContainerContent.ContainFile(pair.Key))
                {
                    this.PendingContainerContent.AddFile(pair.Key, pair.Value);
                }
            }
        }

        /// <summary>
        /// Clear the all file content
        /// </summary>
        public void ClearContent()
        {
            // This only empties the file list; the local content itself stays until Evict deletes
            // it.
            this.PendingContainerContent.Files.Clear();
        }

        /// <summary>
        /// Evict the entity from the data provider. The entity should not do anything besides clean up.
        /// </summary>
        public override void Evict()
        {
            // The list is cleared before the content is deleted, and the content is deleted before
            // the base eviction runs.
            this.ClearContent();
            DomainRoot.DeleteLocalContent(this.PendingContainerContent);
            base.Evict();
        }

        /// <summary>
        /// Gets the pending files.
        /// </summary>
        /// <returns> Dictionary Key pending item</returns>
        public Dictionary<string, string> GetPendingConatinerFiles()
        {
            Dictionary<string, string> pendingFileStore = new Dictionary<string, string>();
            // Maps each file identifier to the full path of its local file; identifiers are unique
            // because AddContent never adds one twice.
            foreach (FileData fileInfo in this.PendingContainerContent.FilesInfo)
            {
                pendingFileStore.Add(fileInfo.Identifier, this.PendingContainerContent.GetFile(fileInfo.Identifier).FullName);
            }

            return pendingFileStore;
        }
    }
}
