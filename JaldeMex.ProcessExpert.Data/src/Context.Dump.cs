// A dismounted database's content as a file of its directory (Directory(database)), so that a
// backup that packs the directory carries it; a dump put there by a restore is loaded into the
// database when it is mounted again. PostgreSQL's own pg_dump and pg_restore do the work.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Npgsql;

namespace JaldeMex.ProcessExpert.Data
{
    public partial class Context
    {
        private const string DumpFile = "database.pgdump";

        /// <summary>The dumps written at dismount, with their time, told apart from restored ones.</summary>
        private static readonly Dictionary<string, DateTime> Dumps = new Dictionary<string, DateTime>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The server the contexts were opened on (Npgsql's connection string).</summary>
        private static string server;

        private static string DumpOf(string name)
        {
            var directory = Path.Combine(DataDirectory, Registry.Sanitize(string.IsNullOrEmpty(name) ? GlobalName : name));
            System.IO.Directory.CreateDirectory(directory);
            return Path.Combine(directory, DumpFile);
        }

        private static void Dump(string name)
        {
            var file = DumpOf(name);
            Run("pg_dump", "--format=custom --file=\"" + file + "\"", name);
            lock (Dumps)
            {
                Dumps[name] = File.GetLastWriteTimeUtc(file);
            }
        }

        /// <summary>
        /// Loads a dump that isn't the one written at dismount (a restore put it there): the
        /// current context's open work on that database is dropped first, then the dump replaces
        /// what the database holds.
        /// </summary>
        private static void Load(string name)
        {
            var file = DumpOf(name);
            DateTime written;
            lock (Dumps)
            {
                if (!Dumps.TryGetValue(name, out written))
                {
                    written = DateTime.MinValue;
                }

                Dumps.Remove(name);
            }

            if (!File.Exists(file) || File.GetLastWriteTimeUtc(file) == written)
            {
                return;
            }

            Store store;
            if (current != null && current.stores.TryGetValue(SqlDatabaseName(name), out store))
            {
                store.Dispose();
                current.stores.Remove(SqlDatabaseName(name));
            }

            Run("pg_restore", "--clean --if-exists --no-owner --single-transaction \"" + file + "\"", name);
            File.Delete(file);

            // The restored types are new ones: Npgsql learns them again.
            NpgsqlConnection.ClearAllPools();
            using (var connection = new NpgsqlConnection(Store.WithDatabase(server, SqlDatabaseName(name))))
            {
                connection.Open();
                connection.ReloadTypes();
            }
        }

        private static void Run(string tool, string arguments, string name)
        {
            var builder = new NpgsqlConnectionStringBuilder(server);
            var start = new ProcessStartInfo(tool, arguments + " --dbname=" + SqlDatabaseName(name) + " --host=" + builder.Host + " --port=" + builder.Port + " --username=" + builder.Username)
            {
                UseShellExecute = false,
                RedirectStandardError = true
            };
            start.EnvironmentVariables["PGPASSWORD"] = builder.Password;
            start.EnvironmentVariables["PGOPTIONS"] = "-c lock_timeout=30000";
            using (var process = Process.Start(start))
            {
                string errors = process.StandardError.ReadToEnd();
                process.WaitForExit();
                if (process.ExitCode != 0)
                {
                    throw new Exceptions.DataLayerException(tool + " failed on " + name + ": " + errors);
                }
            }
        }
    }
}
