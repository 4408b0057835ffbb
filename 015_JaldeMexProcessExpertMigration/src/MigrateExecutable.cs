/*
 * Reads every file directly in Project\Executables under the given folder and deserializes each
 * record as a MigrationExecutableGroupRecord. The data provider is committed and cleared once per
 * file. It requires a project, and MigrateSystems runs it per system with arguments[0] set to that
 * system's folder.
 */
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using JaldeMex.ProcessExpert.FoundationServices;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Executable;
using JaldeMex.ProcessExpert.Executable.Transient;
using JaldeMex.ProcessExpert.FoundationEssentials.KernelCommands;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;

namespace JaldeMex.ProcessExpert.Migration
{
    public class MigrateExecutable : Migrate
    {
        #region Overrides of Migrate

        /// <summary>
        /// Define optional commmand condition
        /// </summary>
        public override Prerequisite Condition
        {
            get { return Prerequisite.Project; }
        }

        public override HelpInfo Help()
        {
            return new HelpInfo("Migrate executable");
        }

        public override bool Execute(string[] args)
        {
            Measure("Executable", () => Internalize(args));
            return true;
        }

        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "OK")]
        public static void Internalize(string[] arguments)
        {
            var group = Path.Combine(arguments[0], "Project", "Executables");

            if (!Directory.Exists(group))
                return;

            // GetFiles is not recursive, so only files directly in the folder are read.
            foreach (var file in Directory.GetFiles(group))
            {
                SvcExecutionContext.Current.ServiceHub.Logger.Info(CultureInfo.InvariantCulture, "Processing: {0}", file);

                using (var formatter = SimpleFormatter.OpenRead(file))
                {
                    // Enumerating runs the deserialization and the cast for every record. A record
                    // of any other type throws InvalidCastException and ends the import.
                    foreach (var executable in formatter.DeserializeAll().Select(d => (MigrationExecutableGroupRecord)d.Value))
                    {
                    }
                    // Committing and clearing per file gives each file its own commit, so files
                    // already processed stay committed if a later one fails.
                    SvcExecutionContext.Current.DataProvider.Commit();
                    SvcExecutionContext.Current.DataProvider.Clear();
                }
            }
        }

        #endregion
    }
}
