using System;
using System.Collections.Generic;
using System.Linq;
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Executable;
using System.Globalization;

namespace JaldeMex.ProcessExpert.Vjc.Executable
{
    #region
    /// <summary>
    /// This is a separate registration for the same domain. Its version range does not overlap the
    /// 4.5.0 to 4.6.0 step.
    /// </summary>
    [Migrate(SystemType.Client, DomainType.PlantSupervision)]
    public class Migration461To470 : IMigrationData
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
            bool canMigrate = false;
            // Only an exact 4.6.1 to 4.7.0 pair matches, and Revision is ignored. Other version
            // pairs return false, so this step does not run for them.
            if (fromVersion.Major == 4 &&
                fromVersion.Minor == 6 &&
                fromVersion.Build == 1 &&
                toVersion.Major == 4 &&
                toVersion.Minor == 7 &&
                toVersion.Build == 0)
            {
                canMigrate = true;
            }
            return canMigrate;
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
            // This release only invalidates built output. Unlike 4.5.0 to 4.6.0, it renames no OFS
            // files.
            log.AddRange(UpdateExecutableStatus());
            return log;
        }

        /// <summary>
        /// Changes the built status to OutOfDate.
        /// </summary>
        private static List<MigrationSummary> UpdateExecutableStatus()
        {
            var logMessages = new List<MigrationSummary>();
            // Executables in state NotBuilt were never built and are left unchanged, with no warning.
            IEnumerable<VjcExecutable> builtExeculables = SvcExecutionContext.Current.DataProvider.All<VjcExecutable>().Where(x => x.BuiltState != BuiltState.NotBuilt);
            foreach (var item in builtExeculables)
            {
                // Every built executable is forced to OutOfDate, whatever its earlier built
                // state.
                item.SetBuiltState(BuiltState.OutOfDate, true);
                MigrationSummary msg = new MigrationSummary()
                {
                    Domain = JaldeMex.ProcessExpert.FoundationUtils.Extensibility.DomainType.PlantSupervision,
                    Message = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} Supervision executable state changed to OutOfDate.", item.Identifier),
                    SummaryType = MessageType.Warning
                };
                // Each changed executable adds one warning, so the count matches the number of
                // built executables.
                logMessages.Add(msg);
            }
            return logMessages;
        }
    }
    #endregion
}
