namespace JaldeMex.ProcessExpert.RepositoryCache.NoSync
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Linq;
    using FoundationUtils;

    /// <summary>
    /// Defines the <see cref="Content" />.
    /// </summary>
    public class Content : IContent
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Content"/> class.
        /// </summary>
        /// <param name="path">The path.</param>
        public Content(string path)
        {
            // The path is used as is; no folder is created or checked here.
            this.LocalPath = path;
        }

        /// <summary>
        /// Gets or sets the local path.
        /// </summary>
        /// <value>
        /// The local path.
        /// </value>
        public string LocalPath { get; private set; }

        /// <summary>
        /// To determine the file that has special name exist or not
        /// </summary>
        /// <param name="identifier">The identifier.</param>
        /// <returns>to identify the file exist or not in the special directory</returns>
        public bool Exists(string identifier)
        {
            // The identifier is taken relative to the local path.
            return File.Exists(Path.Combine(this.LocalPath, identifier));
        }

        /// <summary>
        /// Gets the files status.
        /// </summary>
        /// <value>
        /// The files status.
        /// </value>
        public IDictionary<string, FileState> FilesStatus
        {
            get
            {
                // Every file found is reported as Synced, because this variant has no server state
                // to compare against; the listing is rebuilt on each read.
                return DirectoryHelper.GetFiles(this.LocalPath, string.Empty).ToDictionary(file => file, 
                    file => FileState.Synced);
            }
        }

        /// <summary>
        /// Returns true always. This is because the provider side doesn't know if a file has been modified at the first place.
        /// </summary>
        /// <param name="identifier">The identifier.</param>
        /// <returns>Description<see cref="bool" />.</returns>
        public bool Modified(string identifier)
        {
            // Without tracking, callers must treat every file as changed.
            return true;
        }

        /// <summary>
        /// Gets or sets the modified files.
        /// </summary>
        /// <value>
        /// The modified files.
        /// </value>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Suppression is OK")]
        public List<string> ModifiedFiles { get; set; }

        /// <summary>
        /// Gets or sets the deleted files.
        /// </summary>
        /// <value>
        /// The deleted files.
        /// </value>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Suppression is OK")]
        public List<string> DeletedFiles { get; set; }

        /// <summary>
        /// Adds the specified identifier.
        /// </summary>
        /// <param name="identifier">The identifier.</param>
        public void Add(string identifier)
        {
        }

        /// <summary>
        /// Removes the specified identifier.
        /// </summary>
        /// <param name="identifier">The identifier.</param>
        public void Remove(string identifier)
        {
        }

        /// <summary>
        /// Resets the specified identifier.
        /// </summary>
        /// <param name="identifier">The identifier.</param>
        public void Reset(string identifier)
        {
        }
    }
}
