namespace JaldeMex.ProcessExpert.FoundationUtils
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    /// <summary>
    /// Provider class for enumeration of files and folders in depth
    /// FileSystemCollection provides method to simplify enumeration of files and folders 
    /// Eg. foreach (var element in new FileSystemCollection(root,"*.cs",SearchOption.AllDirectories))
    /// </summary>
    /// <remarks>
    /// Note: If IList contains two wildcards and if both are within the same folder heararchy then 
    /// duplicate entries will be present.
    /// </remarks>
    public class FileSystemCollection : IEnumerable<FileSystemInfo>
    {
        /// <summary>
        /// Path to folder in which file search has to be performed.
        /// </summary>
        private readonly DirectoryInfo root;

        /// <summary>
        /// List of search pattern for files.
        /// </summary>
        private readonly IList<string> patterns;

        /// <summary>
        /// Search optioon (Ex. include sub folders, search complete depth)
        /// </summary>
        private readonly SearchOption option;

        /// <summary>
        /// Initializes a new instance of the FileSystemCollection class.
        /// </summary>
        /// <param name="root">Path to folder in which file search has to be performed</param>
        /// <param name="pattern">file search pattern</param>
        /// <param name="option">search option</param>
        public FileSystemCollection(DirectoryInfo root, string pattern, SearchOption option)
        {
            // The single pattern is wrapped in a list, so both constructors share the same
            // enumeration path.
            this.root = root;
            this.patterns = new List<string> { pattern };
            this.option = option;
        }

        /// <summary>
        /// Initializes a new instance of the FileSystemCollection class.
        /// </summary>
        /// <param name="root">Path to folder in which file search has to be performed</param>
        /// <param name="patterns">List of file search pattern</param>
        /// <param name="option">search option</param>
        public FileSystemCollection(DirectoryInfo root, IList<string> patterns, SearchOption option)
        {
            this.root = root;
            // The caller's list is kept by reference and is passed on to every child collection
            // during recursion.
            this.patterns = patterns;
            this.option = option;
        }

        /// <summary>
        /// Returns enumerator for list of file system objects
        /// </summary>
        /// <returns>Enumerator for list of files and folders</returns>
        public IEnumerator<FileSystemInfo> GetEnumerator()
        {
            // A null root yields nothing, and so does a root that does not exist.
            if (root != null)
            {
                if (!root.Exists)
                {
                    yield break;
                }

                IEnumerable<FileSystemInfo> result = new List<FileSystemInfo>();
                try
                {
                    // Each pattern adds the matching folders of this level first, then the
                    // matching files. With patterns "*.cs" and "*.txt", the order is cs folders,
                    // cs files, txt folders, txt files.
                    result = patterns.Aggregate(
                        result,
                        (current, pattern) => current.Concat(root.EnumerateDirectories(pattern, SearchOption.TopDirectoryOnly)).Concat(root.EnumerateFiles(pattern, SearchOption.TopDirectoryOnly)));
                }
                catch (UnauthorizedAccessException)
                {
                    // Ignore files which does not have enough permission to read
                    yield break;
                }
                catch (PathTooLongException)
                {
                    // Ignore folders which are deeper than possible file read
                    yield break;
                }

                // The enumerations above are lazy, so access errors raised while iterating here
                // are not caught by the handlers above.
                foreach (FileSystemInfo fileSystemInfo in result)
                {
                    yield return fileSystemInfo;
                }

                // Process all sub folders from current directory
                if (option == SearchOption.AllDirectories)
                {
                    // Subfolders are listed with "*" so recursion reaches every folder, including
                    // ones whose names do not match the patterns. The depth-first order yields a
                    // folder's own matches before any of its children's.
                    foreach (var directory in root.EnumerateDirectories("*", SearchOption.TopDirectoryOnly))
                    {
                        var childFiles = new FileSystemCollection(directory, this.patterns, option);
                        foreach (var file in childFiles)
                        {
                            yield return file;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Non generic interface for GetEnumerator
        /// </summary>
        /// <returns>Enumerator to list of files</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}
