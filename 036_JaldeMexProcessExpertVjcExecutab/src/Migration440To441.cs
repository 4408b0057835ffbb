/*
 * Moves every Vjc executable that is not NotBuilt from 4.4.0 to 4.4.1. Each one gets
 * SetExecutableGuid called on it and is then set to OutOfDate, with one warning reported per
 * executable. NotBuilt executables are left untouched.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using JaldeMex.ProcessExpert.Executable;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;
using NLog;

namespace JaldeMex.ProcessExpert.Vjc.Executable
{
    [Migrate(SystemType.Server, DomainType.Executable)]
    public class Migration440To441 : IMigrationData
    {
        #region IMigrationData Members

        public bool CanMigrate(System.Version fromVersion, System.Version toVersion)
        {
            // Accepts only 4.4.0 as source and 4.4.1 as target.
            if (fromVersion.Major == 4 && fromVersion.Minor == 4 && fromVersion.Build == 0
                && toVersion.Major == 4 && toVersion.Minor == 4 && toVersion.Build == 1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Method to migrate the VJC Executable.
        /// </summary>
        /// <returns>
        /// List of MigrationSummary
        /// </returns>
        public List<MigrationSummary> MigrateData()
        {
            return DoMigration();
        }

        #endregion

        #region Private Methods

        private static List<MigrationSummary> DoMigration()
        {
            var lstSummary = new List<MigrationSummary>();

            // This is the only step, so its warnings are the whole result; the list is empty when
            // no executable is built.
            lstSummary.AddRange(UpdateExecutbaleGuids());

            return lstSummary;
        }

        private static List<MigrationSummary> UpdateExecutbaleGuids()
        {
            var lstSummary = new List<MigrationSummary>();

            // Where is deferred, so each executable's state is tested as the loop reaches it;
            // setting OutOfDate inside the loop cannot exclude later items, since only NotBuilt is
            // filtered out.
            var executables = SvcExecutionContext.Current.DataProvider.All<VjcExecutable>().Where(x => x.BuiltState != BuiltState.NotBuilt);

            foreach (var executable in executables)
            {
                // For each executable, the GUID call runs before the state change.
                executable.SetExecutableGuid();
                executable.SetBuiltState(BuiltState.OutOfDate, true);
                var message = new MigrationSummary
                {
                    Domain = DomainType.Executable,
                    Message = string.Format(CultureInfo.InvariantCulture, "{0} Supervision executable  state changed to OutOfDate.", executable.Identifier),
                    SummaryType = MessageType.Warning
                };
                lstSummary.Add(message);
            }
            return lstSummary;
        }

        #endregion
    }
}
