// File and folder helpers used by the repository cache: working folders reserved per process,
// relative file listings and folder clean-up.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace JaldeMex.ProcessExpert.FoundationUtils
{
    public static partial class DirectoryHelper
    {
        private const string ReservationFile = ".reserved";
        private static readonly Dictionary<string, FileStream> Reservations = new Dictionary<string, FileStream>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Creates the folder that will hold the given file.
        /// </summary>
        public static void EnsureDirectory(string filePath)
        {
            string folder = Path.GetDirectoryName(filePath);
            if (!string.IsNullOrEmpty(folder))
            {
                Directory.CreateDirectory(folder);
            }
        }

        /// <summary>
        /// Deletes the empty folders below the given one (the folder itself stays).
        /// </summary>
        public static void DeleteEmptyDirectories(string path)
        {
            if (!Directory.Exists(path))
            {
                return;
            }

            foreach (string folder in Directory.GetDirectories(path))
            {
                DeleteEmptyDirectories(folder);
                if (!Directory.EnumerateFileSystemEntries(folder).Any())
                {
                    Directory.Delete(folder);
                }
            }
        }

        /// <summary>
        /// The files below root\relativeFolder, named relative to root.
        /// </summary>
        public static IEnumerable<string> GetFiles(string root, string relativeFolder)
        {
            string folder = Path.Combine(root, relativeFolder ?? string.Empty);
            if (!Directory.Exists(folder))
            {
                return Enumerable.Empty<string>();
            }

            string prefix = root.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return Directory.EnumerateFiles(folder, "*", SearchOption.AllDirectories)
                .Where(f => !string.Equals(Path.GetFileName(f), ReservationFile, StringComparison.OrdinalIgnoreCase))
                .Select(f => f.StartsWith(prefix, StringComparison.OrdinalIgnoreCase) ? f.Substring(prefix.Length) : f)
                .ToList();
        }

        /// <summary>
        /// The numbered working folders below basePath that no other running process holds; the
        /// existing ones first, then a new one.
        /// </summary>
        public static IList<string> GetAvailableProcessFolders(string basePath)
        {
            Directory.CreateDirectory(basePath);
            var result = new List<string>();
            int number = 0;
            string folder;
            while (Directory.Exists(folder = Path.Combine(basePath, number.ToString(System.Globalization.CultureInfo.InvariantCulture))))
            {
                if (IsFree(folder))
                {
                    result.Add(folder);
                }

                number++;
            }

            if (result.Count == 0)
            {
                result.Add(folder);
            }

            return result;
        }

        /// <summary>
        /// Holds the folder for this process until it ends (an open, unshared file inside it).
        /// </summary>
        public static void ReserveProcessFolder(string folder)
        {
            lock (Reservations)
            {
                if (Reservations.ContainsKey(folder))
                {
                    return;
                }

                Directory.CreateDirectory(folder);
                var stream = new FileStream(Path.Combine(folder, ReservationFile), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
                Reservations.Add(folder, stream);
            }
        }

        private static bool IsFree(string folder)
        {
            lock (Reservations)
            {
                if (Reservations.ContainsKey(folder))
                {
                    return false;
                }
            }

            try
            {
                using (new FileStream(Path.Combine(folder, ReservationFile), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None))
                {
                    return true;
                }
            }
            catch (IOException)
            {
                return false;
            }
        }
    }
}
