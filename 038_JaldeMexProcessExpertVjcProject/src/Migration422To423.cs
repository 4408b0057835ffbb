/*
 * Moves VjcProject data from 4.2.2 to 4.2.3 by rewriting placeholder SOCOID entries in each
 * project's netaddr table. For each project that has an IoServer among its services, the first
 * such server's key replaces every SOCOID equal to _socodef_. This goes through a VjcBulkUpdate
 * that deletes the old key and writes the updated record. A summary is added for each project with
 * an IoServer, and projects without one are skipped with no summary.
 */
namespace JaldeMex.ProcessExpert.Vjc.Project
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using FoundationEssentials.Services;
    using FoundationUtils.Extensibility;
    using Vjc.Tools.Dbf;
    using Vjc.Tools;
    using Vjc.Project.Helpers;

    /// <summary>
    /// Class to Migrate the 4.2.2 project to 4.2.3.
    /// </summary>
    [Migrate(SystemType.Hc80, DomainType.CtzFileMigration)]
    public class Migration422To423 : IMigrationData
    {
        /// <summary>
        /// Determines if upgrade is possible.
        /// </summary>
        /// <param name="fromVersion">from version being migrated</param>
        /// <param name="toVersion">to version being migrated</param>
        /// <returns>returns true if an upgrade is possible</returns>
        public bool CanMigrate(Version fromVersion, Version toVersion)
        {
            // Only 4.2.2 to 4.2.3 is accepted, compared on major, minor and build.
            if (fromVersion.Major == 4 && fromVersion.Minor == 2 && fromVersion.Build == 2
                && toVersion.Major == 4 && toVersion.Minor == 2 && toVersion.Build == 3)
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
        List<MigrationSummary> IMigrationData.MigrateData()
        {
            // MigrateData is implemented explicitly, so it is reachable only through an
            // IMigrationData reference.
            List<MigrationSummary> migrationSummaries = new List<MigrationSummary>();

            IEnumerable<VjcProject> vjcProjects = SvcExecutionContext.Current.DataProvider.All<VjcProject>();

            foreach (VjcProject proj in vjcProjects)
            {
                // When a project has several IoServer services, only the first is used.
                IoServer iOServer = proj.Services.OfType<IoServer>().FirstOrDefault();
                if (iOServer != null)
                {
                    VjcBulkUpdate updates = new VjcBulkUpdate(false, proj, false);

                    UpdateNetworkRecord(updates, iOServer);

                    // The summary is added whether or not any record was rewritten.
                    migrationSummaries.Add(new MigrationSummary
                    {
                        Domain = DomainType.CtzFileMigration,
                        Message = string.Format(CultureInfo.InvariantCulture, "SOCOID is added to the IOServer of {0}", proj.Identifier),
                        SummaryType = MessageType.Information
                    });
                }
            }

            return migrationSummaries;
        }

        /// <summary>
        /// Update the specific record on netaddr table
        /// </summary>
        /// <param name="updates">VjcBulkUpdate object</param>
        /// <param name="service">service object</param>
        private static void UpdateNetworkRecord(VjcBulkUpdate updates, VjcService service)
        {
            UpdateTable dbfNetaddr = updates.GetUpdateTable("netaddr");
            FileInfo dbfPathNetaddr = updates.Content.GetFile("netaddr.DBF");
            // The directory holding netaddr.DBF is opened read-only to list the current records.
            Tools.VjcProject vjcProj = new Tools.VjcProject(dbfPathNetaddr.DirectoryName, ProjectState.ReadOnly);
            ICollection<IDictionary<string, string>> recordList = vjcProj.ListRecords(dbfNetaddr.TableName, false);
            if (recordList != null)
            {
                foreach (IDictionary<string, string> record in recordList)
                {
                    if (record.ContainsKey("SOCOID"))
                    {
                        // Only records whose SOCOID is exactly _socodef_ change. The old key is
                        // queued for deletion first, then the record is written back under the
                        // service key; with key 42, the _socodef_ entry is deleted and re-added
                        // with SOCOID 42.
                        if (record["SOCOID"] == "_socodef_")
                        {
                            // set the Key that not the same as the previous field
                            dbfNetaddr.DeleteRecords.Add(record["SOCOID"]);
                            record["SOCOID"] = service.Key.ToString(CultureInfo.InvariantCulture);
                            dbfNetaddr.UpdateRecords.Add(record);
                        }
                    }
                }

                // Changes are applied, and progress and success reported to the audit provider,
                // only when a record list was returned; with a null list nothing is applied or
                // reported.
                updates.ApplyChanges();

                SvcExecutionContext.Current.AuditProvider.Progress("Completed");
                SvcExecutionContext.Current.AuditProvider.Success();
            }
        }
    }
}
