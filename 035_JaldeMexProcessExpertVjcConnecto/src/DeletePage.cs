/*
 * Deletes a page's files from the local content folder, one candidate file per page file
 * extension, then sets Behavior to CacheOnly and returns a successful AccessContentResult.
 */
namespace JaldeMex.ProcessExpert.Vjc.Connector.VmCommands
{
    using System;
    using System.IO;
    using System.Runtime.Serialization;

    using RepositoryCache;
    using Repository.VmCommands;
    using VmEssentials.Commands;
    using Vjc.Tools;

    /// <summary>
    /// Command Class for Deleting Page
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Connector.VmCommands")]
    public class DeletePage : AccessContent
    {
        /// <summary>
        /// Gets or sets the name of the page to be deleted
        /// </summary>
        /// <value>
        /// The name of the page.
        /// </value>
        [DataMember]
        public string? PageName { get; set; }

        /// <summary>
        /// Executes this instance.
        /// </summary>
        /// <returns>ToolCommandResultBase</returns>
        protected override ToolCommandResultBase Execute()
        {
            if (LocalPath != null)
            {
                foreach (var fileExtension in FileTypes.PageFileExtensions)
                {
                    // Each candidate is LocalPath joined with PageName plus one extension; a
                    // PageName such as "..\\X" yields a path outside LocalPath, which the next
                    // check skips.
                    var fileToBeDeleted = Path.Combine(LocalPath, PageName + fileExtension);
                    if (!IsInsideFolder(LocalPath, fileToBeDeleted))
                    {
                        continue;
                    }

                    // Missing files are not an error, so a page that lacks some of the extensions
                    // is still deleted without failing.
                    if (File.Exists(fileToBeDeleted))
                    {
                        File.Delete(fileToBeDeleted);
                    }
                }
            }

            Behavior = Behavior.CacheOnly;

            return new AccessContentResult
                       {
                           HasSucceeded = true,
                       };
        }

        private static bool IsInsideFolder(string folder, string path)
        {
            // The trailing separator keeps a sibling folder from matching: with folder "C:\\w",
            // baseFolder becomes "C:\\w\\", so "C:\\w2\\p" fails the check while "C:\\w\\p"
            // passes. An empty folder resolves to the current directory. The comparison ignores
            // case.
            var baseFolder = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return Path.GetFullPath(path).StartsWith(baseFolder, StringComparison.OrdinalIgnoreCase);
        }
    }
}
