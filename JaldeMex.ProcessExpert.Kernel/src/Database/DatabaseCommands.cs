// The console's database commands (backup, restore, delete all, create empty, pre-migrate): they
// work on the databases of the data store the server's settings name ("dataStore" section), those
// under the data layer's prefix; all but the pre-migration need the server stopped.
using System;
using System.ComponentModel.Composition;
using System.Linq;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.KernelCommands;
using JaldeMex.ProcessExpert.FoundationUtils.Configuration;

namespace JaldeMex.ProcessExpert.Kernel.Database
{
    public abstract class DatabaseCommand : Command
    {
        public override Prerequisite Condition => Prerequisite.OnlyServiceHost | Prerequisite.ServerStopped;

        protected static string ConnectionString => new ReadOnlyConfiguration().GetParameterValue("dataStore", "connectionString", null);

        /// <summary>The file the first argument names, plain or as PATH="file".</summary>
        protected static string FileOf(string[] args)
        {
            var file = args != null && args.Length > 0 ? args[0] : null;
            if (file != null && file.StartsWith("PATH=", StringComparison.OrdinalIgnoreCase))
            {
                file = file.Substring(5).Trim('"');
            }

            return file;
        }
    }

    [Export(typeof(Command))]
    public class BackupDatabase : DatabaseCommand
    {
        public override HelpInfo Help() => new HelpInfo("Back up the databases to a file", new[] { "file" });

        public override ICompletion GetCompletion(System.Collections.Generic.IList<string> currents) => new CompletionPath { AllowNewFile = true };

        public override bool Execute(string[] args)
        {
            var file = FileOf(args);
            if (string.IsNullOrEmpty(file))
            {
                WriteLine("A backup file is needed");
                return false;
            }

            Context.Backup(ConnectionString, file);
            WriteLine("Databases backed up to {0}", file);
            return true;
        }
    }

    [Export(typeof(Command))]
    public class RestoreDatabase : DatabaseCommand
    {
        public override HelpInfo Help() => new HelpInfo("Replace the databases by those of a backup file", new[] { "file" });

        public override ICompletion GetCompletion(System.Collections.Generic.IList<string> currents) => new CompletionPath();

        public override bool Execute(string[] args)
        {
            var file = FileOf(args);
            if (!System.IO.File.Exists(file))
            {
                WriteLine("No backup file {0}", file);
                return false;
            }

            Context.Restore(ConnectionString, file);
            WriteLine("Databases restored from {0}", file);
            return true;
        }
    }

    [Export(typeof(Command))]
    public class DeleteAll : DatabaseCommand
    {
        public override HelpInfo Help() => new HelpInfo("Delete all databases");

        public override bool Execute(string[] args)
        {
            Context.DeleteAll(ConnectionString);
            WriteLine("All databases deleted");
            return true;
        }
    }

    /// <summary>Backs the databases up to the file given, then leaves an empty global database.</summary>
    [Export(typeof(Command))]
    public class CreateEmptyDatabase : DatabaseCommand
    {
        public override HelpInfo Help() => new HelpInfo("Back up the databases to a file and start again with an empty one", new[] { "file" });

        public override bool Execute(string[] args)
        {
            if (!new BackupDatabase { Writer = Writer }.Execute(args))
            {
                return false;
            }

            Context.DeleteAll(ConnectionString);
            using (var context = new Context(ConnectionString, Context.GlobalName))
            {
                context.CreateDatabase(Context.GlobalName);
            }

            WriteLine("Empty database created");
            return true;
        }
    }

    /// <summary>
    /// Prepares the databases for their migration: each records the version of the software that
    /// wrote it. The console then stops the server and backs them up.
    /// </summary>
    [Export(typeof(Command))]
    public class PreMigrateDatabase : DatabaseCommand
    {
        public override Prerequisite Condition => Prerequisite.ServiceRunning;

        public override HelpInfo Help() => new HelpInfo("Prepare the databases for migration");

        public override bool Execute(string[] args)
        {
            var version = typeof(Context).Assembly.GetName().Version;
            using (var context = new Context(ConnectionString, Context.GlobalName))
            {
                foreach (var name in Context.Databases(ConnectionString))
                {
                    context.SetVersion(version, name);
                }

                context.Commit();
            }

            return true;
        }
    }

    public static class BackupRestoreHelper
    {
        /// <summary>Whether the backup was written by this version of the data layer or an older one.</summary>
        public static bool CheckVersion(string file)
        {
            using (var zip = System.IO.Compression.ZipFile.OpenRead(file))
            {
                var entry = zip.GetEntry(Context.BackupVersionEntry);
                if (entry == null)
                {
                    return false;
                }

                using (var reader = new System.IO.StreamReader(entry.Open()))
                {
                    Version version;
                    return Version.TryParse(reader.ReadToEnd().Trim(), out version) && version <= typeof(Context).Assembly.GetName().Version;
                }
            }
        }

        /// <summary>
        /// Whether the backup holds device type managers' data that needs the user's consent; the
        /// backups written here hold none.
        /// </summary>
        public static bool CheckDtmInfo(string file)
        {
            return false;
        }

        public static bool CheckIfDatabaseFolderIsPresent()
        {
            return Context.Databases(new ReadOnlyConfiguration().GetParameterValue("dataStore", "connectionString", null)).Count > 0;
        }

        /// <summary>Whether clients have sessions on the server; their machines' names are listed.</summary>
        public static bool IsAnyClientConnected(ref string clientNames)
        {
            var sessions = FoundationServices.PlatformServiceHub.Instance.SessionManager.ActiveSessions.ToList();
            clientNames = string.Join(", ", sessions.Select(s => s.ClientHostName));
            return sessions.Count > 0;
        }
    }
}
