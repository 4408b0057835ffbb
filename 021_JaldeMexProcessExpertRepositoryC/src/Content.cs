/*
 * Keeps a local working copy of one content's server-stored files under
 * root\database\key-instance. Each file is tracked by relative identifier, ignoring case, as
 * Added, Synced, Modified or Deleted. Init must run first: it builds tracking, downloads server
 * files whose saved record is missing or stale, places retained files and deletes leftovers.
 * Callers then Add, Remove or Reset files, and edits to synced files are found from last-write
 * times. Save uploads added and modified files and returns old and new server Guids. Abort writes
 * synced entries to a .cache file for the next Init and frees the content.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Permissions;
using System.Threading;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.ServiceCommunication;
using System.Diagnostics;

namespace JaldeMex.ProcessExpert.RepositoryCache
{
    public class Content : IContent
    {
        /// <summary>
        /// Each line of this file holds an identifier|server-Guid pair written by Abort and read,
        /// then deleted, by the next Init.
        /// </summary>
        private const string SavedCacheFile = ".cache";
        private const char SavedCacheSeparator = '|';
        /// <summary>
        /// Passed as the known-folder argument to every transfer call, with server locations built
        /// from serverStorageFolder.
        /// </summary>
        private const string AbsoluteKnown = "$Absolute";

        private readonly string path;
        /// <summary>
        /// Maps identifier to tracking entry, ignoring case; it stays null until Init, so every
        /// member that reads it needs Init to have run first.
        /// </summary>
        private Dictionary<string, CacheInfo> cache;
        private readonly IFileTransferClient fileTransferClient;
        /// <summary>
        /// Server folder in which each file's copy is named by its Guid; set by Init and combined
        /// with ServerFileId for downloads.
        /// </summary>
        private string serverStorageFolder;
        /// <summary>
        /// File names kept in the local folder across sessions; RemovePreviousFiles never deletes a
        /// file whose name matches one of them.
        /// </summary>
        private List<string> retainedFilesInVm;
        /// <summary>
        /// Server Guids for retained files, used by SyncRetainFiles to download or re-link them.
        /// </summary>
        private Dictionary<string, Guid> serverRetainFilesInfo;
        /// <summary>
        /// Identifiers that Save does not upload; AddFile reports them unchanged instead.
        /// </summary>
        private List<string> excludeFilesFromVmToServer;

        /// <summary>
        /// Builds the folder as rootPath\database\key-instance, e.g. root C:\r, database db, key 7,
        /// instance 2 gives C:\r\db\7-2, and creates it if missing; the content starts free, with
        /// no tracking dictionary until Init.
        /// </summary>
        internal Content(string rootPath, string database, long key, long instance, IFileTransferClient fileTransferClient)
        {
            this.path = Path.Combine(rootPath, database, string.Format(CultureInfo.InvariantCulture, "{0}-{1}", key, instance));
            this.Database = database;
            this.Key = key;
            this.Instance = instance;
            this.Free = true;
            this.fileTransferClient = fileTransferClient;
            Trace.WriteLine("Repository Cache - Content is created");
            Directory.CreateDirectory(this.path);  
        }

        public string LocalPath
        {
            get { return this.path; }
        }

        /// <summary>
        /// True from construction and after Abort, false from Init onward.
        /// </summary>
        public bool Free
        {
            get;
            private set;
        }

        public long Key
        {
            get;
            private set;
        }

        public string Database
        {
            get;
            private set;
        }

        public long Instance
        {
            get;
            private set;
        }

        /// <summary>
        /// Also true for entries marked Deleted, since those stay tracked until Save.
        /// </summary>
        public bool Exists(string identifier)
        {
            return this.cache.ContainsKey(identifier);
        }

        /// <summary>
        /// Returns a fresh read-only copy, so later changes are not reflected; reading each State
        /// here can turn a synced file edited on disk into Modified.
        /// </summary>
        public IDictionary<string, FileState> FilesStatus
        {
            get
            {
                return new ReadOnlyDictionary<string, FileState>(cache.ToDictionary(cacheInfo => cacheInfo.Key, cacheInfo => cacheInfo.Value.State));
            }
        }

        /// <summary>
        /// Replaced by each Save with the identifiers it uploaded.
        /// </summary>
        public List<string> ModifiedFiles
        {
            get;
            set;
        }

        /// <summary>
        /// Replaced by each Save with the identifiers it reported as deleted and dropped from
        /// tracking.
        /// </summary>
        public List<string> DeletedFiles
        {
            get;
            set;
        }

        /// <summary>
        /// Goes through the State getter, so a synced file whose last-write time changed also
        /// reports true.
        /// </summary>
        public bool Modified(string identifier)
        {
            return this.cache.ContainsKey(identifier) && this.cache[identifier].State == FileState.Modified;
        }

        /// <summary>
        /// Registers a file the caller has already placed in the content folder; the identifier
        /// must be relative and the file must exist. Re-adding a Deleted entry makes it Modified
        /// and keeps its server Guid, so Save uploads the new file for that entry; any other
        /// existing entry is a duplicate. New entries start Added with an empty server Guid.
        /// </summary>
        public void Add(string identifier)
        {
            if (Path.IsPathRooted(identifier))
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, Messages.IdentifierOnly, identifier), "identifier");
            }

            string file = Path.Combine(this.path, identifier);
            if (!File.Exists(file))
            {
                throw new FileNotFoundException(string.Format(CultureInfo.InvariantCulture, Messages.FileNotFound, file));
            }

            if (this.cache.ContainsKey(identifier))
            {
                if (this.cache[identifier].State == FileState.Deleted)
                {
                    this.cache[identifier].State = FileState.Modified;
                }
                else
                {
                    throw new DuplicateNameException(string.Format(CultureInfo.InvariantCulture, Messages.DuplicateIdentifier, identifier));
                }
            }
            else
            {
                this.cache.Add(identifier, new CacheInfo(file, FileState.Added, Guid.Empty));
                Thread.Sleep(1);
            }
        }

        /// <summary>
        /// An Added entry has no server copy, so it is simply forgotten; any other entry becomes
        /// Deleted so that Save reports it. The local file itself is not touched here.
        /// </summary>
        public void Remove(string identifier)
        {
            if (!this.cache.ContainsKey(identifier))
            {
                throw new IdentifierNotFoundException(string.Format(CultureInfo.InvariantCulture, Messages.IdentifierNotFound, identifier));
            }
            
            switch (this.cache[identifier].State)
            {
                case FileState.Synced:
                case FileState.Modified:
                case FileState.Deleted:
                    this.cache[identifier].State = FileState.Deleted;
                    break;
                case FileState.Added:
                    this.cache.Remove(identifier);
                    break;
                default:
                    throw new InvalidOperationException(Messages.InvalidContentState);
            }
        }

        /// <summary>
        /// Restores the server copy over the local file for Modified or Deleted entries and marks
        /// them Synced, which also records the new last-write time as baseline. Synced entries need
        /// nothing; Added entries have no server copy to restore.
        /// </summary>
        public void Reset(string identifier)
        {
            string file = Path.Combine(this.path, identifier);
            if (!this.cache.ContainsKey(identifier))
            {
                throw new IdentifierNotFoundException(string.Format(CultureInfo.InvariantCulture, Messages.IdentifierNotFound, identifier));
            }
            // State is read through the getter, so a synced file edited on disk is treated as
            // Modified and restored.
            switch (this.cache[identifier].State)
            {
                case FileState.Added:
                    throw new NewlyAddedIdentifierException(string.Format(CultureInfo.InvariantCulture, Messages.NewlyAdded, identifier));

                case FileState.Modified:
                case FileState.Deleted:
                    DirectoryHelper.EnsureDirectory(file);
                    string serverFile = Path.Combine(this.serverStorageFolder, this.cache[identifier].ServerFileId.ToString());
                    this.fileTransferClient.GetFile(file, AbsoluteKnown, serverFile);
                    this.cache[identifier].State = FileState.Synced;
                    Thread.Sleep(1);

                    break;
                default:
                    throw new InvalidOperationException(Messages.InvalidFileState);
                case FileState.Synced:
                    break;
            }
        }

        /// <summary>
        /// Holds one file's state, its server copy's Guid and the last-write time recorded when it
        /// was last marked Synced, so local edits are found by comparing timestamps.
        /// </summary>
        private class CacheInfo
        {
            private FileState state;
            private long lastModifiedTicks;
            private readonly string filepath;

            public CacheInfo(string filepath, FileState state, Guid serverFileId)
            {
                this.filepath = filepath;
                this.state = state;
                this.ServerFileId = serverFileId;
                this.lastModifiedTicks = LastWriteTicks(filepath);
            }

            public FileState State
            {
                get
                {
                    // Example: marked Synced when the file's last-write ticks are T; after an edit
                    // they are T+n, so this getter switches to Modified and keeps that state even
                    // if the time later matches T again.
                    if (this.state == FileState.Synced && LastWriteTicks(this.filepath) != this.lastModifiedTicks)
                    {
                        this.state = FileState.Modified;
                    }

                    return this.state;
                }

                set
                {
                    this.state = value;
                    // Re-recording the time here makes the current file contents the new baseline;
                    // other states keep the old value, which the getter ignores.
                    if (this.state == FileState.Synced)
                    {
                        this.lastModifiedTicks = LastWriteTicks(this.filepath);
                    }
                }
            }

            /// <summary>
            /// Uses local-time ticks; for a missing file .NET returns a fixed placeholder time
            /// instead of throwing, so a file deleted after syncing differs from its recorded time.
            /// </summary>
            private static long LastWriteTicks(string filepath)
            {
                return File.GetLastWriteTime(filepath).Ticks;
            }

            /// <summary>
            /// Guid naming the server copy; Guid.Empty for entries created by Add.
            /// </summary>
            public Guid ServerFileId { get; set; }
        }

        /// <summary>
        /// Claims the content and rebuilds tracking from the server list. The saved cache is read,
        /// and its file deleted, before the folder is listed, so .cache is never among the
        /// leftovers. Files present before this call are listed before any download. Server files
        /// and retained files are then synced, and whatever remains in the list, apart from
        /// retained names, is deleted, followed by empty folders.
        /// </summary>
        internal void Init(ContentInfo contentInfo, BeforeUpdatingFileFunction beforeUpdatingFile)
        {
            Dictionary<string, Guid> server = contentInfo.ServerInfo;
            this.Free = false;
            this.serverStorageFolder = contentInfo.ServerPath;
            Trace.WriteLine("Repository Cache - Content init server storage folder: " + this.serverStorageFolder);
            Dictionary<string, Guid> savedCache = this.LoadSavedCache();
            this.cache = new Dictionary<string, CacheInfo>(server.Count, StringComparer.OrdinalIgnoreCase);
            this.retainedFilesInVm = contentInfo.RetainFilesInVm;
            this.serverRetainFilesInfo = contentInfo.CopyRetainedFilesFromServerToVmInfo;
            this.excludeFilesFromVmToServer = contentInfo.ExcludeFilesFromVmToServer;
            Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "Repository Cache - Checking for Directory path inside the VM {0}", this.path));
            // A missing folder means there is nothing left over to clean up.
            List<string> previousFiles = Directory.Exists(this.path) ? Directory.EnumerateFiles(this.path, "*", SearchOption.AllDirectories).ToList() : new List<string>();
            this.InitFilesBasedOnPreviousState(beforeUpdatingFile, server, previousFiles, savedCache);

            if (this.retainedFilesInVm != null && this.retainedFilesInVm.Any())
            {
                this.SyncRetainFiles(this.retainedFilesInVm, this.serverRetainFilesInfo, savedCache);
            }

            this.RemovePreviousFiles(previousFiles);
            DirectoryHelper.DeleteEmptyDirectories(this.path);

            Thread.Sleep(1);
        }

        /// <summary>
        /// Compares only the file name, so a retained name such as a.txt protects a file of that
        /// name in any subfolder.
        /// </summary>
        private void RemovePreviousFiles(List<string> previousFiles)
        {
            foreach (string previousFile in previousFiles)
            {
                if (this.retainedFilesInVm == null || !this.retainedFilesInVm.Any(a => a.Equals(Path.GetFileName(previousFile), StringComparison.OrdinalIgnoreCase)))
                {
                    File.Delete(previousFile);
                }
            }
        }

        /// <summary>
        /// Each server file is downloaded only when the local copy is missing, has no saved record,
        /// or has a saved Guid that differs; e.g. saved a.txt|G, server a.txt→G and the file on
        /// disk keeps the local file. Either way the entry becomes Synced with the current
        /// last-write time, so local edits made before Init are not seen as changes.
        /// beforeUpdatingFile runs just before an overwrite.
        /// </summary>
        private void InitFilesBasedOnPreviousState(BeforeUpdatingFileFunction beforeUpdatingFile, Dictionary<string, Guid> server, List<string> previousFiles, Dictionary<string, Guid> savedCache)
        {
            foreach (KeyValuePair<string, Guid> serverFileInfo in server)
            {
                string identifier = serverFileInfo.Key;
                string filepath = Path.Combine(this.path, identifier);
                Trace.WriteLine("Repository Cache -Content init file path: " + filepath);
                Guid serverFile = serverFileInfo.Value;
                string serverfilepath = Path.Combine(this.serverStorageFolder, serverFile.ToString());

                // Dropping the match from the leftover list keeps RemovePreviousFiles from
                // deleting a file the server still lists.
                int index = previousFiles.FindIndex(f => filepath.Equals(f, StringComparison.OrdinalIgnoreCase));
                if (index != -1)
                {
                    previousFiles.RemoveAt(index);
                }

                if (!File.Exists(filepath) || !savedCache.ContainsKey(identifier) || savedCache[identifier] != serverFile)
                {
                    beforeUpdatingFile(filepath);
                    DirectoryHelper.EnsureDirectory(filepath);
                    this.fileTransferClient.GetFile(filepath, AbsoluteKnown, serverfilepath);
                    Trace.WriteLine("Repository Cache -Content init file is not in sync: and server file path " + serverfilepath);
                }

                this.cache.Add(serverFileInfo.Key, new CacheInfo(filepath, FileState.Synced, serverFile));
            }
        }

        /// <summary>
        /// For each retained name: if the local file is missing and the server lists a copy, it is
        /// downloaded and tracked as Synced. If the file exists and the saved cache knows it, the
        /// local file is kept and its entry is replaced or added as Synced with the server copy's
        /// Guid. An existing file with no saved record is left untracked.
        /// </summary>
        private void SyncRetainFiles(List<string> retainedFiles, Dictionary<string, Guid> copyServerFiles, Dictionary<string, Guid> savedCache)
        {
            foreach (string retainFile in retainedFiles)
            {
                string retainFilePath = Path.Combine(this.path, retainFile);
                DirectoryHelper.EnsureDirectory(retainFilePath);
                // FirstOrDefault on a dictionary yields a pair with a null Key and a Guid.Empty
                // value when nothing matches.
                var copyFilesInfo = copyServerFiles.FirstOrDefault(x => x.Key.Equals(retainFile, StringComparison.OrdinalIgnoreCase));

                if (!File.Exists(retainFilePath))
                {
                    if (copyFilesInfo.Key != null)
                    {
                        this.fileTransferClient.GetFile(retainFilePath, AbsoluteKnown, Path.Combine(this.serverStorageFolder, copyFilesInfo.Value.ToString()));
                        this.cache.Add(copyFilesInfo.Key, new CacheInfo(retainFilePath, FileState.Synced, copyFilesInfo.Value));
                    }
                }
                else
                {
                    string cacheFile = savedCache.Keys.FirstOrDefault(x => x.Equals(retainFile, StringComparison.OrdinalIgnoreCase));

                    if (cacheFile != null)
                    {
                        savedCache[cacheFile] = copyFilesInfo.Value;
                        string cacheinfoFile = this.cache.Keys.FirstOrDefault(x => x.Equals(retainFile, StringComparison.OrdinalIgnoreCase));

                        if (cacheinfoFile != null)
                        {
                            this.cache[cacheinfoFile] = new CacheInfo(retainFilePath, FileState.Synced, copyFilesInfo.Value);
                        }
                        else
                        {
                            this.cache.Add(copyFilesInfo.Key, new CacheInfo(retainFilePath, FileState.Synced, copyFilesInfo.Value));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Merges a newer server list into tracking. An identifier whose server Guid changed keeps
        /// its local file, takes the new Guid and is marked Modified; an unknown identifier is
        /// downloaded and tracked as Synced. Identifiers absent from the list are left as they are.
        /// </summary>
        internal void RefreshFromServer(Dictionary<string, Guid> server)
        {
            foreach (KeyValuePair<string, Guid> serverFileInfo in server)
            {
                string identifier = serverFileInfo.Key;
                Guid serverFileId = serverFileInfo.Value;
                if (this.cache.ContainsKey(identifier))
                {
                    CacheInfo cacheInfo = this.cache[identifier];

                    if (cacheInfo.ServerFileId != serverFileId)
                    {
                        cacheInfo.ServerFileId = serverFileId; // we will consider the current value of serverFileId to be last downloaded or uploaded
                        cacheInfo.State = FileState.Modified;
                    }
                }
                else
                {
                    string file = Path.Combine(this.path, identifier);
                    string serverFile = Path.Combine(this.serverStorageFolder, serverFileId.ToString());

                    DirectoryHelper.EnsureDirectory(file);
                    this.fileTransferClient.GetFile(file, AbsoluteKnown, serverFile);
                    Trace.WriteLine("Repository Cache: Refresh from Server- new file name an dpath is " + serverFileInfo.Key + "  " + file);
                    this.cache.Add(serverFileInfo.Key, new CacheInfo(file, FileState.Synced, serverFileId));
                }
            }
            Thread.Sleep(1);
        }
        
        /// <summary>
        /// Builds, per identifier, the pair of previous and current server Guid: Deleted gives
        /// (old, Guid.Empty), Added and Modified files are uploaded through AddFile, and Synced
        /// gives (id, id). An Added file's previous Guid is Guid.Empty. Deleted entries leave
        /// tracking, and ModifiedFiles and DeletedFiles are replaced with this run's lists.
        /// </summary>
        [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
        internal Dictionary<string, Tuple<Guid, Guid>> Save()
        {
            Trace.WriteLine("Repository Doing Content Save opertaion");
            Dictionary<string, Tuple<Guid, Guid>> result = new Dictionary<string, Tuple<Guid, Guid>>(this.cache.Count, StringComparer.OrdinalIgnoreCase);
            List<string> filesToDelete = new List<string>();
            List<string> modifiedFiles = new List<string>();

            foreach (var cacheInfo in this.cache)
            {
                switch (cacheInfo.Value.State)
                {
                    // delete
                    case FileState.Deleted:
                        result.Add(cacheInfo.Key, new Tuple<Guid, Guid>(cacheInfo.Value.ServerFileId, Guid.Empty));
                        filesToDelete.Add(cacheInfo.Key);
                        Trace.WriteLine("Repository: File Name " + cacheInfo.Key + "Deleted");
                        break;

                    case FileState.Modified:
                    case FileState.Added:
                        AddFile(cacheInfo, result, modifiedFiles);
                        break;

                    case FileState.Synced:
                        Trace.WriteLine("Repository: File Name " + cacheInfo.Key + "Synced");
                        result.Add(cacheInfo.Key, new Tuple<Guid, Guid>(cacheInfo.Value.ServerFileId, cacheInfo.Value.ServerFileId));
                        break;
                }
            }

            // Removal waits until after the loop because changing a dictionary while enumerating
            // it throws; AddFile only changes entry objects, which is allowed.
            foreach (string file in filesToDelete)
            {
                this.cache.Remove(file);
            }

            this.ModifiedFiles = modifiedFiles;
            this.DeletedFiles = filesToDelete;

            return result;
        }

        /// <summary>
        /// Excluded identifiers are reported unchanged instead of uploaded. Otherwise the local
        /// file is uploaded under a new server name whose file-name part must parse as a Guid, or
        /// Guid.Parse throws. That Guid becomes the entry's server Guid, the entry turns Synced and
        /// the identifier is listed as modified.
        /// </summary>
        private void AddFile(KeyValuePair<string, CacheInfo> cacheInfo, Dictionary<string, Tuple<Guid, Guid>> result, List<string> modifiedFiles)
        {
            if (this.excludeFilesFromVmToServer != null && this.excludeFilesFromVmToServer.Count > 0 &&
                this.excludeFilesFromVmToServer.Contains(cacheInfo.Key, StringComparer.OrdinalIgnoreCase))
            {
                Trace.WriteLine("Repository: excludeFilesFromVmToServer: " + cacheInfo.Key);
                SyncRetainFileSignature(result, cacheInfo);
                return;
            }

            string file = Path.Combine(this.path, cacheInfo.Key);
            string newServerfile = this.fileTransferClient.PutFileNewName(file, AbsoluteKnown, this.serverStorageFolder, string.Empty);

            string identifier = Path.GetFileName(newServerfile);
            // GetFileName returns null only for a null path.
            if (identifier != null)
            {
                var serverFile = Guid.Parse(identifier);
                result.Add(cacheInfo.Key, new Tuple<Guid, Guid>(cacheInfo.Value.ServerFileId, serverFile));
                cacheInfo.Value.ServerFileId = serverFile;
                cacheInfo.Value.State = FileState.Synced;
                modifiedFiles.Add(cacheInfo.Key);
            }
            else
            {
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, Messages.BadTransfer, newServerfile));
            }
            Trace.WriteLine("Repository: File Name " + cacheInfo.Key + "Modified");
        }

        /// <summary>
        /// Marks the excluded entry Synced and reports it with the same Guid on both sides, so the
        /// caller sees no change for it.
        /// </summary>
        private void SyncRetainFileSignature(Dictionary<string, Tuple<Guid, Guid>> result, KeyValuePair<string, CacheInfo> cacheInfo)
        {
            cacheInfo.Value.State = FileState.Synced;

            var copyServerFiles = this.cache.FirstOrDefault(x => x.Key.Equals(cacheInfo.Key, StringComparison.OrdinalIgnoreCase));
            if (copyServerFiles.Key != null)
            {
                cacheInfo.Value.ServerFileId = copyServerFiles.Value.ServerFileId;
            }

            Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "Repository Cache - Retained file {0}, marked {1}, ServerFileId {2} ", cacheInfo.Key, cacheInfo.Value.State, cacheInfo.Value.ServerFileId));
            result.Add(cacheInfo.Key, new Tuple<Guid, Guid>(cacheInfo.Value.ServerFileId, cacheInfo.Value.ServerFileId));
        }

        /// <summary>
        /// Persists the synced entries for the next Init and frees the content; the tracking
        /// dictionary stays in place.
        /// </summary>
        [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
        internal void Abort()
        {
            this.WriteSavedCache();
            this.Free = true;
        }

        /// <summary>
        /// Reads lines of the form identifier|Guid. A line that does not split into exactly two
        /// parts, such as an identifier containing '|', discards everything read so far and stops.
        /// A bad Guid or a repeated identifier throws. After a successful read the file is deleted,
        /// so each record serves one Init only.
        /// </summary>
        private Dictionary<string, Guid> LoadSavedCache()
        {
            var result = new Dictionary<string, Guid>(StringComparer.OrdinalIgnoreCase);
            string cacheFilePath = Path.Combine(this.path, SavedCacheFile);
            if (File.Exists(cacheFilePath))
            {
                foreach (string line in File.ReadAllLines(cacheFilePath))
                {
                    string[] lineElement = line.Split(SavedCacheSeparator);
                    if (lineElement.Length == 2)
                    {
                        result.Add(lineElement[0], Guid.Parse(lineElement[1]));
                    }
                    else
                    {
                        result = new Dictionary<string, Guid>();
                        break;
                    }
                }

                File.Delete(cacheFilePath);
            }

            return result;
        }

        /// <summary>
        /// Writes only Synced entries, since the others do not match their server copy; reading
        /// State here also leaves out synced files edited on disk. If the folder is gone, tracking
        /// is cleared instead of written.
        /// </summary>
        private void WriteSavedCache()
        {
            if (Directory.Exists(this.path))
            {
                Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "Repository Cache: Dirctory exists inside the VM and writing the file information and its status to file inside the file: {0}", this.path));
                string cacheFilePath = Path.Combine(this.path, SavedCacheFile);
                var saveCacheFile = this.cache.Where(cacheInfo => cacheInfo.Value.State == FileState.Synced).Select(cacheInfo => cacheInfo.Key + SavedCacheSeparator + cacheInfo.Value.ServerFileId);
                File.WriteAllLines(cacheFilePath, saveCacheFile);
            }
            else
            {
                Trace.WriteLine("Repository Cache: Directory does not exists inside VM so clearing the cached information");
                this.cache.Clear();
            }
        }
    }
}
