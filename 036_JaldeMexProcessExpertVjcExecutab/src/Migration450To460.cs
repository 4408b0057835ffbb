using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Executable;

namespace JaldeMex.ProcessExpert.Vjc.Executable
{
    #region
    /// <summary>
    /// Registered for the client plant-supervision domain. The runner picks this step through
    /// CanMigrate.
    /// </summary>
    [Migrate(SystemType.Client, DomainType.PlantSupervision)]
    public class Migration450To460 : IMigrationData
    {
        #region Implementation of IMigrationData

        /// <summary>
        /// Determines whether this instance can migrate.
        /// </summary>
        /// <param name="fromVersion">Version to migrate from.</param>
        /// <param name="toVersion">Version to migrate to.</param>
        /// <returns>true:if it can be migrated; otherwise false</returns>
        public bool CanMigrate(Version fromVersion, Version toVersion)
        {
            // Only Major, Minor and Build are compared, so any Revision matches. The step accepts
            // exactly 4.5.0 to 4.6.0.
            return fromVersion.Major == 4 &&
                   fromVersion.Minor == 5 && fromVersion.Build == 0 &&
                   toVersion.Major == 4 && toVersion.Minor == 6 && toVersion.Build == 0;
        }
        /// <summary>
        /// Migrates the data.
        /// </summary>
        /// <returns>The migration log.</returns>
        public List<MigrationSummary> MigrateData()
        {
            return DoMigration();
        }

        #endregion

        /// <summary>
        /// Does the migration.
        /// </summary>
        private static List<MigrationSummary> DoMigration()
        {
            var log = new List<MigrationSummary>();
            // The status step runs first. Its executables keep a state other than NotBuilt, so the
            // rename step below still selects the same set.
            log.AddRange(UpdateExecutbaleStatus());
            log.AddRange(UpdateExecutableOFsContent());
            return log;
        }

        /// <summary>
        /// Changes the built status to OutOfDate.
        /// </summary>
        private static List<MigrationSummary> UpdateExecutbaleStatus()
        {
            var logMessages = new List<MigrationSummary>();
            // Executables never built (state NotBuilt) are skipped. Each built executable gets one
            // warning, and an empty project yields an empty log.
            IEnumerable<VjcExecutable> builtExeculables = SvcExecutionContext.Current.DataProvider.All<VjcExecutable>().Where(x => (x).BuiltState != BuiltState.NotBuilt);
            foreach (var item in builtExeculables)
            {
                // Every built state becomes OutOfDate, including those already out of date.
                item.SetBuiltState(BuiltState.OutOfDate, true);
                MigrationSummary msg = new MigrationSummary()
                {
                    Domain = JaldeMex.ProcessExpert.FoundationUtils.Extensibility.DomainType.PlantSupervision,
                    Message = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} Supervision executable  state changed to OutOfDate.", item.Identifier),
                    SummaryType = MessageType.Warning
                };
                logMessages.Add(msg);
            }
            return logMessages;
        }
        /// <summary>
        /// Updates the executable OFS Content
        /// </summary>
        private static List<MigrationSummary> UpdateExecutableOFsContent()
        {
            var logMessages = new List<MigrationSummary>();
            // The query is run again rather than reused, so it sees the states written by the
            // status step.
            IEnumerable<VjcExecutable> builtExeculables = SvcExecutionContext.Current.DataProvider.All<VjcExecutable>().Where(x => (x).BuiltState != BuiltState.NotBuilt);
            foreach (var item in builtExeculables)
            {
                // Executables with no OFS files are left alone and produce no warning.
                if (item.OfsContent.Files.Any())
                {
                    foreach (var file in item.OfsContent.Files)
                    {
                        // This drops both the directory and the extension. For example,
                        // "Plant.xml" becomes "Plant".
                        string oldName = Path.GetFileNameWithoutExtension(file);
                        // The suffix brings its own extension. For example, "Plant" becomes
                        // "PlantOFSDA.xml".
                        string newName = oldName + "OFSDA.xml";
                        item.OfsContent.RenameFile(file, newName);
                    }
                    // One warning is logged per executable, not per renamed file.
                    MigrationSummary msg = new MigrationSummary()
                    {
                        Domain = JaldeMex.ProcessExpert.FoundationUtils.Extensibility.DomainType.PlantSupervision,
                        Message = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} Supervision executable  OFS file name changed.", item.Identifier),
                        SummaryType = MessageType.Warning
                    };
                    logMessages.Add(msg);
                }
            }
            return logMessages;
        }
    }
    #endregion
}
