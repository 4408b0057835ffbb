/*
 * During a 4.4.1 to 4.5.0 migration, sets every Vjc executable whose state is not NotBuilt to
 * OutOfDate. It returns one warning per changed executable and nothing for executables that are
 * still NotBuilt.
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
    public class Migration441To450 : IMigrationData
    {
        #region IMigrationData Members

        /// <summary>
        /// True only for exactly 4.4.1 to 4.5.0 on Major, Minor and Build; 4.4.0 to 4.5.0 or 4.4.1
        /// to 4.5.1 return false, and Revision is never checked.
        /// </summary>
        public bool CanMigrate(System.Version fromVersion, System.Version toVersion)
        {
            return (fromVersion.Major == 4 && fromVersion.Minor == 4 && fromVersion.Build == 1 &&
                    toVersion.Major == 4 && toVersion.Minor == 5 && toVersion.Build == 0);
        }

        /// <summary>
        /// Method to migrate the VJC Executable from 441 to 450.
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

            // This is the single step; an empty list results when every executable is NotBuilt or
            // none exist.
            lstSummary.AddRange(UpdateExecutbaleStatus());

            return lstSummary;
        }

        private static List<MigrationSummary> UpdateExecutbaleStatus()
        {
            var lstSummary = new List<MigrationSummary>();

            // The deferred filter skips only NotBuilt executables. Any other state, including one
            // already OutOfDate, is set again and still produces a warning.
            var executables = SvcExecutionContext.Current.DataProvider.All<VjcExecutable>().Where(x => x.BuiltState != BuiltState.NotBuilt);

            foreach (var executable in executables)
            {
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
