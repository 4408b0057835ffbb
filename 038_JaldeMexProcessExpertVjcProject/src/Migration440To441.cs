namespace JaldeMex.ProcessExpert.Vjc.Project
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using FoundationEssentials.Services;
    using FoundationUtils.Extensibility;
    using Vjc.Tools;

    /// <summary>
    /// Class to Migrate the 4.4.0 project to 4.4.1.
    /// Refresh Cluster so that they have their unit datatable repopulated.
    /// </summary>
    [Migrate(SystemType.Hc80, DomainType.CtzFileMigration)]
    public class Migration440To441 : IMigrationData
    {
        /// <summary>
        /// Determines if upgrade is possible.
        /// </summary>
        /// <param name="fromVersion">from version being migrated</param>
        /// <param name="toVersion">to version being migrated</param>
        /// <returns>returns true if an upgrade is possible</returns>
        public bool CanMigrate(Version fromVersion, Version toVersion)
        {
            // Accepts only 4.4.0 to 4.4.1, despite the file name. Revision is ignored.
            if (fromVersion.Major == 4 && fromVersion.Minor == 4 && fromVersion.Build == 0
                && toVersion.Major == 4 && toVersion.Minor == 4 && toVersion.Build == 1)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Called to migrate the data.
        /// </summary>
        /// <returns>summaries produced as a result of migration</returns>
        [SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes", Justification = "Supression is OK")]
        public List<MigrationSummary> MigrateData()
        {
            List<MigrationSummary> migrationSummaries = new List<MigrationSummary>();

            IEnumerable<VjcProject> vjcProjects = SvcExecutionContext.Current.DataProvider.All<VjcProject>();
            foreach (VjcProject proj in vjcProjects)
            {
                IList<Cluster> clusters = proj.Clusters;
                // Projects with no clusters produce no summary and are left unchanged.
                if (clusters.Any())
                {
                    MigrationSummary summary = new MigrationSummary
                    {
                        Domain = DomainType.ProjectMigration,
                        Message = string.Format(CultureInfo.InvariantCulture, "{0} fixing the Supervision project", proj.Identifier),
                        SummaryType = MessageType.Information
                    };

                    foreach (Cluster cluster in clusters)
                    {
                        // Orphan equipment entries are cleared in each cluster. The summary is
                        // added only after every cluster has been processed.
                        cluster.ClearEquipmentOrphanEntries();
                    }

                    migrationSummaries.Add(summary);
                }
            }

            return migrationSummaries;
        }
    }
}
