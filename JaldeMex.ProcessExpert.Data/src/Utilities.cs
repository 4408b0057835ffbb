// The data layer's start as the server's console checks it: where the databases keep their files.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace JaldeMex.ProcessExpert.Data
{
    public static class Utilities
    {
        /// <summary>The folders of the databases' files (Context.Directory) that exist.</summary>
        public static IList<string> AllFolders { get; private set; } = new List<string>();

        /// <summary>
        /// Starts the data layer on the databases' files under <paramref name="databasePath"/> (the
        /// default folder when empty) and lists their folders.
        /// </summary>
        public static void Startup(string installationPath, string databasePath, string userName, string password, bool readOnly)
        {
            if (!string.IsNullOrEmpty(databasePath))
            {
                Context.DataDirectory = databasePath;
            }

            AllFolders = Directory.Exists(Context.DataDirectory) ? Directory.GetDirectories(Context.DataDirectory).ToList() : new List<string>();
        }
    }
}
