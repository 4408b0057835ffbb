/*
 * Carries what Content.Init needs: the server's identifier-to-Guid map, the server storage folder,
 * names of retained local files with their server copies, and identifiers excluded from upload.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace JaldeMex.ProcessExpert.RepositoryCache
{
    public class ContentInfo
    {
        public string Database { get; set; }
        public long Key { get; set; }
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Needed for the logic")]
        public Dictionary<string, Guid> ServerInfo { get; set; }
        public string ServerPath { get; set; }
        public List<string> RetainFilesInVm { get; set; }
        public Dictionary<string, Guid> CopyRetainedFilesFromServerToVmInfo { get; set; }
        public List<string> ExcludeFilesFromVmToServer { get; set; }
    }
}
