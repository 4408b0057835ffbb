/*
 * Data migration for Vjc projects from version 4.6.1 to 4.7.0. MigrateData first gives every
 * VjcProject a default page style, then migrates cluster equipment data, and returns both sets of
 * summaries in that order. Every summary produced here is marked as a success.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Systems;

namespace JaldeMex.ProcessExpert.Vjc.Project
{
    [Migrate(SystemType.Pes, DomainType.Vjc, 1)]
    public class Migration461To470 : IMigrationData
    {       
        #region IMigrationData Members
               
        public bool CanMigrate(Version fromVersion, Version toVersion)
        {
            var canMigrate = false;
            if (fromVersion.Major == 4 && fromVersion.Minor == 6 && fromVersion.Build == 1)
                if (toVersion.Major == 4 && toVersion.Minor == 7 && toVersion.Build == 0)
                {
                    canMigrate = true;
                }
            return canMigrate;
        }

        public List<MigrationSummary> MigrateData()
        {
            var migrationSummary = new List<MigrationSummary>();
            // Page styles are created before equipment data is migrated, and each pass queries the
            // projects afresh from the current data provider.
            var vjcMigrationSummery = DoMigration();
            var migrateEquipmentData = MigrateEquipmentData();
            migrationSummary.AddRange(vjcMigrationSummery);
            migrationSummary.AddRange(migrateEquipmentData);
            return migrationSummary;
        }

        #endregion

        #region Vjcmigration

        private static List<MigrationSummary> DoMigration()
        {
            var migrationSummary = new List<MigrationSummary>();
            
            var projects = SvcExecutionContext.Current.DataProvider.All<VjcProject>();
            foreach (var project in projects)
            {
                project.CreateDefaultPageStyle();
                // One success summary is added per project, naming its Identifier.
                var summary = new MigrationSummary { Domain = DomainType.VjcProject, Message = string.Format(CultureInfo.InvariantCulture, "Default page style set for {0}", project.Identifier), SummaryType = MessageType.Success };
                migrationSummary.Add(summary);
            }

            return migrationSummary;
        }

        #endregion

        #region Migrate Equipment Data

        private static List<MigrationSummary> MigrateEquipmentData()
        {
            List<MigrationSummary> migrationSummary = new List<MigrationSummary>();
            var projects = SvcExecutionContext.Current.DataProvider.All<VjcProject>();            
            foreach (var project in projects)
            {
                var clusters = project.Clusters;
                // Projects without clusters are skipped and produce no summary; a project with any
                // clusters produces exactly one summary, not one per cluster.
                if (clusters.Any())
                {
                    foreach (var cluster in clusters)
                    {
                        // The cluster's current Identifier is saved into OldClusterName before
                        // MigrateClusterEquipmentData runs.
                        cluster.OldClusterName = cluster.Identifier;
                        cluster.MigrateClusterEquipmentData();
                    }
                    var summary = new MigrationSummary { Domain = DomainType.VjcProject, Message = string.Format(CultureInfo.InvariantCulture, "Migrated the equipment data"), SummaryType = MessageType.Success };
                    migrationSummary.Add(summary);
                }
            }
            return migrationSummary;
        }

        #endregion
    }
}
