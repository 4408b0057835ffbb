/*
 * Moves VjcProject data from 4.1.0 to 4.2.0 by editing generated DBF tables and service settings
 * of every project. For each project a VjcBulkUpdate queues every record of the roles table with
 * ALLOW_RPC set to FALSE and applies it. Each alarm server in each cluster then gets database port
 * 5482, and each tag container gets OfsExtension /U and Modbus optimisation Off. One summary is
 * added per project for the roles change, plus one per alarm server and one per tag container, and
 * the whole list is returned.
 */
namespace JaldeMex.ProcessExpert.Vjc.Project
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using FoundationEssentials.Services;
    using FoundationUtils.Extensibility;
    using Vjc.Tools;
    using Vjc.Tools.Dbf;
    using Vjc.Project.Helpers;

    /// <summary>
    /// Class to Migrate the 4.1 project to 4.2.
    /// Add Allo_Rpc = false, AlarmServer DatabasePort=5482, IO server Tag Container
    /// OfsExtension = "/U" , OptimizeModbusValue = "OFF". 
    /// </summary>
    [Migrate(SystemType.Hc80, DomainType.CtzFileMigration, 1)]
    public class Migration41To42 : IMigrationData
    {
        /// <summary>
        /// Determines if upgrade is possible.
        /// </summary>
        /// <param name="fromVersion">from version being migrated</param>
        /// <param name="toVersion">to version being migrated</param>
        /// <returns>returns true if an upgrade is possible</returns>
        public bool CanMigrate(Version fromVersion, Version toVersion)
        {
            // Only 4.1.0 to 4.2.0 is accepted, matching on major, minor and build.
            if (fromVersion.Major == 4 && fromVersion.Minor == 1 && fromVersion.Build == 0
                && toVersion.Major == 4 && toVersion.Minor == 2 && toVersion.Build == 0)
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
                VjcBulkUpdate updates = new VjcBulkUpdate(false, proj, false);
                // The roles update table supplies the name used to find the generated DBF file;
                // its directory is then opened read-only just to list the current records.
                UpdateTable pluginInfo = updates.GetUpdateTable("roles");
                FileInfo roleDbf = proj.Generated.GetFile(pluginInfo.TableName + ".DBF");
                Tools.VjcProject vjcProj = new Tools.VjcProject(roleDbf.DirectoryName, ProjectState.ReadOnly);
                // Records queued below are keyed on the NAME column.
                pluginInfo.TableKey = "NAME";

                ICollection<IDictionary<string, string>> recordList = vjcProj.ListRecords("roles", false);
                foreach (IDictionary<string, string> record in recordList)
                {
                    // Every role record is queued with ALLOW_RPC forced to FALSE, whatever its
                    // previous value.
                    record["ALLOW_RPC"] = "FALSE";
                    pluginInfo.UpdateRecords.Add(record);
                }

                // The roles summary is added before ApplyChanges runs.
                migrationSummaries.Add(new MigrationSummary
                {
                    Domain = DomainType.CtzFileMigration,
                    Message = string.Format(CultureInfo.InvariantCulture, "RPC set to false for Vjc Project {0}", proj.Identifier),
                    SummaryType = MessageType.Information
                });

                // Role changes are written here, before the cluster services and tag containers
                // are changed.
                updates.ApplyChanges();

                // Example: a project with two clusters, each holding one alarm server and three
                // tag containers, yields 1 + 2 + 6 = 9 summaries.
                foreach (Cluster cluster in proj.Clusters)
                {
                    foreach (AlarmServer alarm in cluster.Services.OfType<AlarmServer>())
                    {
                        alarm.DatabasePort = 5482;
                        migrationSummaries.Add(new MigrationSummary
                        {
                            Domain = DomainType.CtzFileMigration,
                            Message = string.Format(CultureInfo.InvariantCulture, "DatabasePort set to 5482 for Alarm Server {0}->{1}->{2}", proj.Identifier, cluster.Identifier, alarm.Identifier),
                            SummaryType = MessageType.Information
                        });
                    }
                }

                foreach (Cluster cluster in proj.Clusters)
                {
                    foreach (TagContainer tagContainer in cluster.Tags)
                    {
                        // Both values are set on every tag container regardless of what it held
                        // before.
                        tagContainer.OfsExtension = "/U";
                        tagContainer.OptimizeModbusValue = "Off";
                        migrationSummaries.Add(new MigrationSummary
                        {
                            Domain = DomainType.CtzFileMigration,
                            Message = string.Format(CultureInfo.InvariantCulture, "OfsExtension set to /U and ModBus Optimization set to Off for Tag Container {0}->{1}->{2}", proj.Identifier, cluster.Identifier, tagContainer.Identifier),
                            SummaryType = MessageType.Information
                        });
                    }
                }
            }

            return migrationSummaries;
        }
    }
}
