// Backup and restore of the databases of this installation (those under DatabasePrefix): a backup
// file is a zip with PostgreSQL's dump (pg_dump's custom format) of each database, named after it
// without the prefix, and a "version" entry with the version of the data layer that wrote it.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using Npgsql;

namespace JaldeMex.ProcessExpert.Data
{
    public partial class Context
    {
        public const string BackupVersionEntry = "version";

        /// <summary>The names (without the prefix) of the databases of this installation.</summary>
        public static IList<string> Databases(string connectionString)
        {
            var names = new List<string>();
            using (var admin = new NpgsqlConnection(Store.WithDatabase(connectionString, "postgres")))
            {
                admin.Open();
                using (var command = new NpgsqlCommand("SELECT datname FROM pg_database WHERE left(datname, length(@p0)) = @p0 ORDER BY datname", admin))
                {
                    command.Parameters.AddWithValue("p0", DatabasePrefix);
                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            names.Add(reader.GetString(0).Substring(DatabasePrefix.Length));
                        }
                    }
                }
            }

            return names;
        }

        /// <summary>Writes every database of this installation to <paramref name="file"/>.</summary>
        public static void Backup(string connectionString, string file)
        {
            var temp = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            System.IO.Directory.CreateDirectory(temp);
            try
            {
                foreach (var name in Databases(connectionString))
                {
                    PgTool("pg_dump", connectionString, "-Fc -f \"" + Path.Combine(temp, name) + "\" " + DatabasePrefix + name);
                }

                File.WriteAllText(Path.Combine(temp, BackupVersionEntry), typeof(Context).Assembly.GetName().Version.ToString());
                File.Delete(file);
                ZipFile.CreateFromDirectory(temp, file);
            }
            finally
            {
                System.IO.Directory.Delete(temp, true);
            }
        }

        /// <summary>
        /// Replaces the databases of this installation by those of the backup <paramref name="file"/>.
        /// </summary>
        public static void Restore(string connectionString, string file)
        {
            var temp = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            ZipFile.ExtractToDirectory(file, temp);
            try
            {
                DeleteAll(connectionString);
                foreach (var dump in System.IO.Directory.GetFiles(temp))
                {
                    var name = Path.GetFileName(dump);
                    if (name == BackupVersionEntry)
                    {
                        continue;
                    }

                    Store.EnsureDatabase(connectionString, DatabasePrefix + name, KeyStart(name));
                    PgTool("pg_restore", connectionString, "--clean --if-exists --no-owner -d " + DatabasePrefix + name + " \"" + dump + "\"");

                    // The restore made its types (citext) anew: the layer's connections learn them again.
                    using (var connection = new NpgsqlConnection(Store.WithDatabase(connectionString, DatabasePrefix + name)))
                    {
                        connection.Open();
                        connection.ReloadTypes();
                    }
                }
            }
            finally
            {
                System.IO.Directory.Delete(temp, true);
            }
        }

        /// <summary>Drops every database of this installation.</summary>
        public static void DeleteAll(string connectionString)
        {
            foreach (var name in Databases(connectionString))
            {
                Store.DropDatabase(connectionString, DatabasePrefix + name);
            }
        }

        private static void PgTool(string tool, string connectionString, string arguments)
        {
            var builder = new NpgsqlConnectionStringBuilder(connectionString);
            var start = new ProcessStartInfo(tool, "-h " + builder.Host + " -p " + builder.Port + " -U " + builder.Username + " " + arguments)
            {
                UseShellExecute = false,
                RedirectStandardError = true
            };
            start.EnvironmentVariables["PGPASSWORD"] = builder.Password;
            using (var process = Process.Start(start))
            {
                var error = process.StandardError.ReadToEnd();
                process.WaitForExit();
                if (process.ExitCode != 0)
                {
                    throw new Exceptions.DataLayerException(tool + " failed: " + error);
                }
            }
        }
    }
}
