using System;
using System.Collections.Generic;
using System.Globalization;
using JaldeMex.ProcessExpert.Executable;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;

namespace JaldeMex.ProcessExpert.Vjc.Executable
{
    /// <summary>
    /// The Migrate attribute registers this as a server-side migration of the executable domain.
    /// </summary>
    [Migrate(SystemType.Server, DomainType.Executable)]
    public class Migration41To42 : IMigrationData
    {
        #region IMigrationData Members

        /// <summary>
        /// This build changes the built state of executables to not built.
        /// Hence, complete Vjc executable migration is required.
        /// </summary>
        /// <param name="fromVersion">
        /// The from version.
        /// </param>
        /// <param name="toVersion">
        /// The to version.
        /// </param>
        /// <returns>
        /// transferring from 4.2.0 to 4.2.1 for migration
        /// </returns>
        public bool CanMigrate(Version fromVersion, Version toVersion)
        {
            // Accepts only 4.2.0 as source and 4.2.1 as target. The revision part of either
            // version is not compared, so any revision matches.
            if (fromVersion.Major == 4 && fromVersion.Minor == 2 && fromVersion.Build == 0
                                       && toVersion.Major == 4 && toVersion.Minor == 2 && toVersion.Build == 1)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        ///   All executable migrations for the VJC package are executed in this method
        /// </summary>
        /// <returns> The list of migration summaries </returns>
        public List<MigrationSummary> MigrateData()
        {
            return DoMigration();
        }

        #endregion

        #region Private Methods

        private static List<MigrationSummary> DoMigration()
        {
            var lstSummary = new List<MigrationSummary>();
            var executables = SvcExecutionContext.Current.DataProvider.All<VjcExecutable>();

            // Every stored VJC executable is reset, whatever its current state, so all of them
            // need a full rebuild afterwards.
            foreach (var executable in executables)
            {
                // One warning is produced per executable. An empty store yields an empty list.
                executable.SetBuiltState(BuiltState.NotBuilt, true);
                lstSummary.Add(new MigrationSummary
                {
                    Domain = DomainType.Executable,
                    Message = string.Format(CultureInfo.InvariantCulture, "{0} Vjc executable moved to Not Built, please perform Build All after migration", executable.Identifier ),
                    SummaryType =MessageType.Warning
                });
            }

            return lstSummary;
        }

        #endregion
    }
}
