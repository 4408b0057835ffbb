namespace JaldeMex.ProcessExpert.RepositoryCache
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Security;
    using System.Security.Permissions;
    using System.Text.RegularExpressions;
    using FoundationUtils.Configuration;
    using ServiceCommunication;

    /// <summary>
    /// The Provider class
    /// </summary>
    public class Provider : IProvider
    {
        /// <summary>
        /// The folder content format
        /// </summary>
        internal const string FolderContentFormat = "{0}-{1}";

        /// <summary>
        /// The Folder regex pattern
        /// </summary>
        internal const string FolderRegexPattern = @"\\(.+)\\([0-9]*)\-([0-9]*)$";

        /// <summary>
        /// The Regex group root
        /// </summary>
        internal const int RegexGroupRoot = 1;

        /// <summary>
        /// The Regex group database
        /// </summary>
        internal const int RegexGroupDatabase = 2;

        /// <summary>
        /// The Regex group key
        /// </summary>
        internal const int RegexGroupKey = 3;

        /// <summary>
        /// The Regex groupinstance
        /// </summary>
        internal const int RegexGroupinstance = 4;
        #region fields
        /// <summary>
        /// The root working folder
        /// </summary>
        private string rootWorkingFolder;

        /// <summary>
        /// The cache
        /// </summary>
        private List<Content> cache;

        /// <summary>
        /// The continuation cache
        /// </summary>
        private Dictionary<string, Content> continuationCache;
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the file transfer client.
        /// </summary>
        /// <value>
        /// The file transfer client.
        /// </value>
        public IFileTransferClient FileTransferClient { get; private set; }

        /// <summary>
        /// Gets or sets the configuration.
        /// </summary>
        /// <value>
        /// The configuration.
        /// </value>
        public IConfiguration Configuration { get; private set; }
        #endregion
        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Provider"/> class.
        /// </summary>
        /// <param name="fileTransferClient">The file transfer client.</param>
        /// <param name="configuration">The configuration.</param>
        public Provider(IFileTransferClient fileTransferClient, IConfiguration configuration)
        {
            this.FileTransferClient = fileTransferClient;
            this.Configuration = configuration;
        }
        #endregion

        /// <summary>
        /// Gets the content.
        /// </summary>
        /// <param name="contentInfo">The parameters.</param>
        /// <param name="continuationId">The continuation id.</param>
        /// <param name="beforeUpdaterFunction">The before update function.</param>
        /// <param name="forceRefresh">if set to <c>true</c> [force refresh].</param>
        /// <returns>Description<see cref="IContent" />.</returns>
        [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
        public IContent GetContent(ContentInfo contentInfo, string continuationId, BeforeUpdatingFileFunction beforeUpdaterFunction, bool forceRefresh = false)
        {
            // The result stays null only if no branch below assigns it; every path that reaches
            // the return sets it.
            IContent content = null;
            bool found = false;
            int instance = 0;

            Trace.WriteLine("Repository Cache: Getting the content and cached dictionary information:" + contentInfo.ServerInfo.Count);
            // Only the first call ever sets the root folder, so the database and key of that first
            // call choose the folder for every later call on this instance.
            this.Init(contentInfo.Database, contentInfo.Key); 
            Content refreshedContent;
            if (forceRefresh && this.continuationCache.TryGetValue(continuationId, out refreshedContent))
            {
                // Dropping and aborting the continued copy makes the lookup below miss, so a free or new copy
                // is taken and re-initialised instead of reusing the continued one.
                this.continuationCache.Remove(continuationId);
                refreshedContent.Abort();
            }

            Trace.WriteLine("Repository Cache: Continuation ID" + continuationId);

            if (this.continuationCache.ContainsKey(continuationId))
            {
                Content continuationContent = this.continuationCache[continuationId];
                // A continuation id reused for another database or key must not hand back foreign
                // content; the old copy is aborted and dropped instead.
                if ((continuationContent.Database == contentInfo.Database) && (continuationContent.Key == contentInfo.Key))
                {
                    continuationContent.RefreshFromServer(contentInfo.ServerInfo);
                    content = continuationContent;
                    found = true; 
                }
                else
                {
                    this.continuationCache.Remove(continuationId);
                    continuationContent.Abort();
                }
            }

            if (!found)
            {
                //get content from cache
                Content cachedContent = this.cache.FirstOrDefault(c => c.Free && (c.Database == contentInfo.Database) && (c.Key == contentInfo.Key));
                // Only when no free copy is already in memory is the disk scanned for a folder
                // left by an earlier process.
                if (cachedContent == null)
                {
                    // check the current folder to get the number if exist.
                    string databaseFolder = Path.Combine(this.rootWorkingFolder, contentInfo.Database);
                    if (!Directory.Exists(databaseFolder))
                    {
                        Directory.CreateDirectory(databaseFolder);
                    }

                    instance = this.LoadExistingBasedOnExistingFolder(contentInfo, databaseFolder, instance, ref cachedContent);
                }

                // Still null means no free cached copy and no unclaimed folder on disk, so a new
                // instance number is chosen.
                if (cachedContent == null)
                {
                    cachedContent = this.CreateContentIfNotNull(contentInfo, ref instance);
                }

                // Init runs on both reused and new copies, so a reused copy is re-initialised for
                // this request.
                cachedContent.Init(contentInfo, beforeUpdaterFunction);
                content = cachedContent;
            }

            return content;
        }

        /// <summary>
        /// Loads the existing based on existing folder.
        /// </summary>
        /// <param name="contentInfo">The parameters.</param>
        /// <param name="databaseFolder">The database folder.</param>
        /// <param name="instance">The instance.</param>
        /// <param name="content">The content.</param>
        /// <returns>Description<see cref="int" />.</returns>
        private int LoadExistingBasedOnExistingFolder(ContentInfo contentInfo, string databaseFolder, int instance, ref Content content)
        {
            // Backslashes in the root path are doubled so the path matches literally inside the
            // pattern; the root is captured as its own group, which moves the database, key and
            // instance groups to 2, 3 and 4.
            Regex folderRegex = new Regex(string.Format(CultureInfo.InvariantCulture, "({0}){1}", this.rootWorkingFolder.Replace("\\", "\\\\"), FolderRegexPattern));

            // The search pattern is "key-*", for example "42-*" for key 42, so only folders of
            // this key are enumerated.
            foreach (string item in Directory.EnumerateDirectories(databaseFolder, string.Format(CultureInfo.InvariantCulture, FolderContentFormat, contentInfo.Key, "*")))
            {
                Match match = folderRegex.Match(item);

                if (match.Success)
                {
                    // For a folder named "42-3" this gives instance 3; an empty number part would
                    // make int.Parse throw.
                    instance = int.Parse(match.Groups[RegexGroupinstance].Value, CultureInfo.InvariantCulture);

                    // A folder already backed by a cached copy is in use and is skipped; the first
                    // unclaimed one is taken.
                    if (!this.cache.Any(c => (c.Database == contentInfo.Database) && (c.Key == contentInfo.Key) && (c.Instance == instance)))
                    {
                        content = new Content(this.rootWorkingFolder, contentInfo.Database, contentInfo.Key, instance, this.FileTransferClient);
                        this.cache.Add(content);
                        break;
                    }
                }
            }

            // When nothing is claimed this returns the last parsed instance, but the caller's next
            // step resets it to zero anyway.
            return instance;
        }

        /// <summary>
        /// Creates the content if not null.
        /// </summary>
        /// <param name="contentInfo">The parameters.</param>
        /// <param name="instance">The instance.</param>
        /// <returns>Description<see cref="Content" />.</returns>
        private Content CreateContentIfNotNull(ContentInfo contentInfo, ref int instance)
        {
            // The search always starts at zero, so the lowest unused instance number for this
            // database and key is taken, for example 1 when 0 and 2 are cached.
            instance = 0;
            // The lambda captures this copy rather than the ref parameter, since ref parameters
            // cannot be used inside a lambda.
            int instanceCount = instance;
            while (this.cache.Any(c => (c.Database == contentInfo.Database) && (c.Key == contentInfo.Key) && (c.Instance == instanceCount)))
            {
                instance++;
                instanceCount = instance;
            }

            Content content = new Content(this.rootWorkingFolder, contentInfo.Database, contentInfo.Key, instance, this.FileTransferClient);
            this.cache.Add(content);
            return content;
        }

        /// <summary>
        /// Releases the cached content with the specified behavior.
        /// </summary>
        /// <param name="content">The content.</param>
        /// <param name="behavior">The behavior.</param>
        /// <param name="continuationId">The continuation id.</param>
        /// <returns>The server info guids,each server info contains the repository server and repository key.The server info GUID and repository GUID</returns>
        public Dictionary<string, Tuple<Guid, Guid>> Release(IContent content, Behavior behavior, string continuationId)
        {
            Dictionary<string, Tuple<Guid, Guid>> savedContentDependencyInfo = null;
            // Only the syncing Content can be released here; any other IContent makes the cast
            // throw.
            var contentObject = (Content)content;
            switch (behavior)
            {
                case Behavior.Continue:
                    // The indexer overwrites any copy already stored under this id without
                    // aborting it.
                    this.continuationCache[continuationId] = contentObject;
                    savedContentDependencyInfo = null;
                    break;
                case Behavior.Abort:
                    this.continuationCache.Remove(continuationId);
                    contentObject.Abort();
                    savedContentDependencyInfo = null;
                    break;
                case Behavior.SaveAndContinue:
                    // The copy is kept under the id before saving, so it is held for continuation
                    // even if Save throws.
                    this.continuationCache[continuationId] = contentObject;
                    savedContentDependencyInfo = contentObject.Save();
                    break;

                default:
                    savedContentDependencyInfo = null;
                    break;
            }

            return savedContentDependencyInfo;
        }

        /// <summary>
        /// Removes the content which is associated with the continuationId..
        /// </summary>
        /// <param name="continuationId">The continuation id.</param>
        public void ReleaseContinued(string continuationId)
        {
            Trace.WriteLine(string.Format("Repository Cache Removing the continuation cache for :{0}", continuationId));
            // The null check covers a call made before any GetContent, when Init has not yet
            // created the dictionaries.
            if ((this.continuationCache != null) && this.continuationCache.ContainsKey(continuationId))
            {
                // The copy is aborted before the entry is removed, while it can still be reached
                // through the id.
                this.continuationCache[continuationId].Abort();
                this.continuationCache.Remove(continuationId);
                Trace.WriteLine("Repository Cache Removing the continuation cache completed");
            }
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
        /// Gets the deleted files.
        /// </summary>
        /// <param name="content">The content.</param>
        /// <returns>Description<see cref="List{System.String}" />.</returns>
        public List<string> GetDeletedFiles(IContent content)
        {
            return content.DeletedFiles;
        }
        #region private methods

        /// <summary>
        /// Initializes the cache.
        /// The key combined with the instance and the working folder will determine the repository folder name.
        /// It means the content folder name.
        /// </summary>
        /// <param name="database">The database.</param>
        /// <param name="key">The key.</param>
        private void Init(string database, long key)
        {
            if (string.IsNullOrEmpty(this.rootWorkingFolder))
            {
                this.rootWorkingFolder = this.GetRootWorkingFolder(database, key);

                // The chosen root folder is reserved once, together with the creation of both
                // caches, so the reservation matches the lifetime of this instance.
                FoundationUtils.DirectoryHelper.ReserveProcessFolder(this.rootWorkingFolder);

                this.cache = new List<Content>();
                this.continuationCache = new Dictionary<string, Content>();
            }
            Trace.WriteLine(string.Format("Repository Cache -Init Rootworking folder: {0}", this.rootWorkingFolder));
        }

        /// <summary>
        /// Gets the working folder.
        /// </summary>
        /// <param name="database">The database.</param>
        /// <param name="key">The key.</param>
        /// <returns>The working folder.</returns>
        private string GetRootWorkingFolder(string database, long key)
        {
            var processFolders = FoundationUtils.DirectoryHelper.GetAvailableProcessFolders(this.Configuration.GetParameterValuePath("repository", "working"));
            // The first available folder is the default; an empty list makes this index throw.
            string workingFolder = processFolders[0];

            // With several folders, the first one already holding a "key-*" folder for this
            // database wins, so existing copies are reused rather than downloaded again.
            if (processFolders.Count > 1)
            {
                foreach (string folder in processFolders)
                {
                    string databaseFolder = Path.Combine(folder, database);
                    if (Directory.Exists(databaseFolder) && Directory.EnumerateDirectories(databaseFolder, string.Format(CultureInfo.InvariantCulture, FolderContentFormat, key, "*")).Count() != 0)
                    {
                        workingFolder = folder;
                        break;
                    }
                }
            }

            return workingFolder;
        }
        #endregion        
    }
}
