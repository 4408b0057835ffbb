/*
 * Runs a VM tool command against a locally cached copy of repository content. The server fills the
 * serialized members through the Content setter. Before execution they are bundled into a
 * ContentInfo, and the connector's content provider hands back the cache that the wrapper members
 * below forward to. After execution the cache is released with the Behavior the command chose, or
 * as Read on failure, and the resulting changes and file lists are stored on an
 * AccessContentResult.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.RepositoryCache;
using JaldeMex.ProcessExpert.VmEssentials.Commands;

namespace JaldeMex.ProcessExpert.Repository.VmCommands
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Repository.VmCommands")]
    public class AccessContent : ToolCommandBase
    {
        /// <summary>
        /// The derived command's execution must set this. BeforeExecution resets it to Undefined,
        /// and AfterExecution releases as Read and throws if it is still Undefined.
        /// </summary>
        public Behavior Behavior { get; set; }

        /// <summary>
        /// Null until BeforeExecution runs, so each member that forwards to it needs
        /// BeforeExecution to have run first.
        /// </summary>
        internal IContent ContentCache { get; set; }

        [DataMember]
        public bool RefreshCache { get; set; }

        [DataMember]
        internal long Key { get; set; }
        
        [DataMember]
        internal string Database { get; set; }
        
        [DataMember]
        internal Dictionary<string, Guid> ServerContentInfo { get; set; }

        /// <summary>
        /// The repository content the command works on: the server hands on its database, key,
        /// folder and files.
        /// </summary>
        public JaldeMex.ProcessExpert.Repository.Content Content
        {
            // Write-only: it copies the content's database, key, folder and file list into
            // serialized members, so the Content object itself never travels with the command.
            set
            {
                Database = value.Database;
                Key = value.Key;
                ServerContentFolder = value.StorageFolder;
                // Each file name becomes a key mapped to the Guid that Content.FileId returns for
                // it. ToDictionary throws if two file names are equal.
                ServerContentInfo = value.Files.ToDictionary(file => file, JaldeMex.ProcessExpert.Repository.Content.FileId);
            }
        }

        [DataMember]
        internal string ServerContentFolder { get; set; }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Suppression is OK")]
        [DataMember]
        public List<string> RetainFilesInVm { get; set; }

        [DataMember]
        internal Dictionary<string, Guid> CopyRetainedFilesFromServerToVmInfo { get; set; }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Suppression is OK")]
        [DataMember]
        public List<string> ExcludeFilesFromVmToServer { get; set; }

        public string LocalPath
        {
            get
            {
                return ContentCache.LocalPath;
            }
        }

        public bool Exists(string identifier)
        {
            return ContentCache.Exists(identifier);
        }

        public void Reset(string identifier)
        {
            ContentCache.Reset(identifier);
        }

        public void Add(string identifier)
        {
            ContentCache.Add(identifier);
        }

        public void AddOrUpdate(string identifier)
        {
            // Only adds a missing identifier; one already in the cache is left untouched rather
            // than updated.
            if (!ContentCache.Exists(identifier))
            {
                ContentCache.Add(identifier);
            }
        }

        public void Remove(string identifier)
        {
            ContentCache.Remove(identifier);
        }

        public IDictionary<string, FileState> FilesStatus
        {
            get { return ContentCache.FilesStatus; }
        }

        public void RemoveIfExists(string identifier)
        {
            // Guarded by Exists so Remove is only called for identifiers the cache already holds.
            if (ContentCache.Exists(identifier))
            {
                ContentCache.Remove(identifier);
            }
        }

        /// <summary>
        /// Handed to GetContent as a callback taking a file path. The base does nothing, and
        /// derived commands can override it.
        /// </summary>
        protected virtual void BeforeUpdatingFile(string filepath)
        {
        }

        protected override void BeforeExecution()
        {
            var contentInfo = new ContentInfo
            {
                Database = Database,
                Key = Key,
                ServerInfo = ServerContentInfo,
                ServerPath = ServerContentFolder,
                RetainFilesInVm = RetainFilesInVm,
                CopyRetainedFilesFromServerToVmInfo = CopyRetainedFilesFromServerToVmInfo,
                ExcludeFilesFromVmToServer = ExcludeFilesFromVmToServer
            };
            // The cache is looked up from the serialized members, so Content must have been set
            // before execution.
            ContentCache = Connector.ContentProvider.GetContent(contentInfo, Connector.Identity, BeforeUpdatingFile, RefreshCache);
            Behavior = Behavior.Undefined;  // Make sure not to put Read or ReadWrite as default. 
        }

        protected override void AfterExecution(ToolCommandResultBase result)
        {
            var accessContentResult = result as AccessContentResult;
            // Release results are stored on the result, so any other result type is rejected
            // after the cache is released as Read.
            if (accessContentResult == null)
            {
                AfterException();
                throw new InvalidOperationException(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} must returns AccessContentResult", this.GetType().FullName));
            }
            if (Behavior == Behavior.Undefined)
            {
                AfterException();
                throw new InvalidOperationException(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} must change the behavior before returning", this.GetType().FullName));
            }
            if (accessContentResult.HasSucceeded)
            {
                // Release with the chosen Behavior yields the content changes, and the modified
                // and deleted lists are then read from the same released cache.
                accessContentResult.ContentChanges = Connector.ContentProvider.Release(ContentCache, Behavior, Connector.Identity);
                accessContentResult.ModifiedFiles = Connector.ContentProvider.GetModifiedFiles(ContentCache);
                accessContentResult.DeletedFiles = Connector.ContentProvider.GetDeletedFiles(ContentCache);
                // OnReleaseContinued is static, so delegates made from different commands compare
                // equal. The Contains check therefore keeps a single registration in the
                // connector's list.
                if (!Connector.ReleaseActions.Contains(OnReleaseContinued))
                {
                    Connector.ReleaseActions.Add(OnReleaseContinued);
                }
            }
            else
            {
                // A failed run releases as Read whatever Behavior was chosen, leaving
                // ContentChanges, ModifiedFiles and DeletedFiles null.
                Connector.ContentProvider.Release(ContentCache, Behavior.Read, Connector.Identity);
            }
        }

        protected override ToolCommandResultBase DefaultResult
        {
            get
            {
                // An AccessContentResult, so a fallback result still passes the type check in
                // AfterExecution.
                return new AccessContentResult();
            }
        }

        protected void AfterException()
        {
            // Releases as Read. AfterExecution calls it before each of its throws, and derived
            // commands may call it on their own failure paths.
            Connector.ContentProvider.Release(ContentCache, Behavior.Read, Connector.Identity);
        }

        private static void OnReleaseContinued(VmEssentials.Connector.ToolConnectorBase connector)
        {
            // Registered in Connector.ReleaseActions on success; it forwards to the provider's
            // ReleaseContinued with the connector's identity.
            connector.ContentProvider.ReleaseContinued(connector.Identity);
        }
    }

    [DataContract(Namespace = "JaldeMex.ProcessExpert.Repository.VmCommands")]
    public class AccessContentResult : ToolCommandResultBase
    {
        [DataMember]
        internal Dictionary<string, Tuple<Guid, Guid>> ContentChanges { get; set; }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Suppression is OK")]
        [DataMember]
        public List<string> ModifiedFiles { get; set; }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Suppression is OK")]
        [DataMember]
        public List<string> DeletedFiles { get; set; }
    }
}
