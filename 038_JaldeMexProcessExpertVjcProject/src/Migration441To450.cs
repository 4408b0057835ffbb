/*
 * Moves VjcProject data from 4.4.1 to 4.5.0 in two passes over all projects. The first pass, for
 * projects that have clusters, adds one summary per project and has each cluster record its
 * current identifier as OldClusterName and then migrate its equipment. The second pass updates the
 * IO devices of every IoServer among each cluster's IO services and sets default values for each
 * project's page pending containers. Only the first pass adds summaries.
 */
namespace JaldeMex.ProcessExpert.Vjc.Project
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using FoundationEssentials.Services;
    using FoundationUtils.Extensibility;
    using ProcessExpert.Project;
    using Vjc.Tools;

    /// <summary>
    /// Class to Migrate the 4.4.1 project to 4.5.0.
    /// Refresh Cluster so that they have datatable changes such as hddgcu and merging hddlcu and hddpcu into hddmcu. 
    /// </summary>
    [Migrate(SystemType.Hc80, DomainType.CtzFileMigration, 1)]
    public class Migration441To450 : IMigrationData
    {
        /// <summary>
        /// Determines if upgrade is possible.
        /// </summary>
        /// <param name="fromVersion">from version being migrated</param>
        /// <param name="toVersion">to version being migrated</param>
        /// <returns>returns true if an upgrade is possible</returns>
        public bool CanMigrate(Version fromVersion, Version toVersion)
        {
            // Only 4.4.1 to 4.5.0 is accepted; revisions are not compared.
            if (fromVersion.Major == 4 && fromVersion.Minor == 4 && fromVersion.Build == 1
                && toVersion.Major == 4 && toVersion.Minor == 5 && toVersion.Build == 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Called to migrate the data.
        /// </summary>
        /// <returns>summaries produced as a result of migration</returns>
        public List<MigrationSummary> MigrateData()
        {
            List<MigrationSummary> migrationSummaries = new List<MigrationSummary>();

            IEnumerable<VjcProject> vjcProjects = SvcExecutionContext.Current.DataProvider.All<VjcProject>();
            foreach (VjcProject proj in vjcProjects)
            {
                IList<Cluster> clusters = proj.Clusters;
                // Projects without clusters get no summary and no equipment migration, though the
                // second pass still visits them.
                if (clusters.Any())
                {
                    MigrationSummary summary = new MigrationSummary
                    {
                        Domain = DomainType.ProjectMigration,
                        Message = string.Format(CultureInfo.InvariantCulture, "{0} fixing the Supervision project", proj.Identifier),
                        SummaryType = MessageType.Information
                    };

                    migrationSummaries.Add(summary);

                    foreach (Cluster cluster in clusters)
                    {
                        // The identifier is copied into OldClusterName before
                        // MigrateClusterEquipments runs, so it holds the name as it was before
                        // that call.
                        cluster.OldClusterName = cluster.Identifier;
                        cluster.MigrateClusterEquipments();
                    }
                }
            }

            // Runs only after the equipment migration has gone through every project, and reads
            // the project list again.
            this.UpdateIodeviceInformation();

            return migrationSummaries;
        }

        private void UpdateIodeviceInformation()
        {
            IEnumerable<VjcProject> vjcProjects = SvcExecutionContext.Current.DataProvider.All<VjcProject>();
            foreach (VjcProject proj in vjcProjects)
            {
                IList<Cluster> clusters = proj.Clusters;
                foreach (Cluster cluster in clusters)
                {
                    IList<PeService> serviceList = cluster.IoServices;
                    foreach (PeService service in serviceList)
                    {
                        // Services that are not IoServer instances are skipped.
                        IoServer ioServer = service as IoServer;
                        if (ioServer != null)
                        {
                            ioServer.UpdateIoDevices();
                        }
                    }
                }

                // Called for each project, including those with no clusters.
                proj.SetDefaultValueForPagePendingContainers();
            }
        }
    }
}
