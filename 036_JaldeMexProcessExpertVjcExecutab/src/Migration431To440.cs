/*
 * Brings Vjc executables from 4.3.1 to 4.4.0 in two passes over the data provider's VjcExecutable
 * set. The first pass stores the CheckServiceMapping result in IsMapped on every executable and
 * reports one warning each. The second pass groups built executables by their project and sets
 * every executable of a project that has an over-long cluster identifier to OutOfDate. It then
 * adds one error per such project, listing the offending identifiers. DoMigration joins the two
 * lists, with the mapping warnings first.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using JaldeMex.ProcessExpert.Executable;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;
using JaldeMex.ProcessExpert.Vjc.Project;

namespace JaldeMex.ProcessExpert.Vjc.Executable
{
    [Migrate(SystemType.Server, DomainType.Executable)]
    public class Migration431To440 : IMigrationData
    {
        #region IMigrationData Members

        public bool CanMigrate(System.Version fromVersion, System.Version toVersion)
        {
            //  this rule will qualify if we migrate from 431 onwards.
            if (fromVersion.Major == 4
                && fromVersion.Minor == 3
                && fromVersion.Build == 1
                && toVersion.Major == 4 && toVersion.Minor == 4 && toVersion.Build == 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        ///   All library migrations for the VJC Executable from 431 onward are executed in this method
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
            var migrationList = new List<MigrationSummary>();
            // The mapping flags are updated before the cluster check runs, and their warnings lead
            // the returned list.
            var changeSummary = UpdateExecutableMappingInformation();
            if (changeSummary.Count > 0)
            {
                migrationList.AddRange(changeSummary);
            }

            migrationList.AddRange(FindInvalidClusterNames());

            return migrationList;
        }

        private static List<MigrationSummary> UpdateExecutableMappingInformation()
        {
            var lstSummary = new List<MigrationSummary>();

            var executables = SvcExecutionContext.Current.DataProvider.All<VjcExecutable>();
            foreach (var executable in executables)
            {
                // A warning is added for every executable, built or not, whether or not this
                // assignment changed the value.
                executable.IsMapped = executable.CheckServiceMapping();
                lstSummary.Add(new MigrationSummary
                {
                    Domain = DomainType.Executable,
                    Message = string.Format(CultureInfo.InvariantCulture, "{0} Vjc executable IsMapped property updated.", executable.Identifier),
                    SummaryType = MessageType.Warning
                });
            }

            return lstSummary;
        }
        private static List<MigrationSummary> FindInvalidClusterNames()
        {
            var migrationMessages = new List<MigrationSummary>();

            // Keyed by project identifier. A null value means the project was checked and has no
            // over-long cluster names; a list holds the names that were too long.
            var supervisionProjectClusterMap = new Dictionary<string, IList<string>>();
            var executables = SvcExecutionContext.Current.DataProvider.All<VjcExecutable>();
            foreach (var executable in executables)
            {
                // Executables that are NotBuilt or have no project are neither examined nor
                // reported.
                if (executable.BuiltState != BuiltState.NotBuilt && executable.Project != null)
                {
                    var project = executable.Project;
                    // Only the first executable seen for a project computes its list, so the Add
                    // calls below never meet an existing key.
                    if (!supervisionProjectClusterMap.ContainsKey(project.Identifier))
                    {
                        //  Compare cluster name with length value infrastructure level and update executable
                        var invalidClusterNames = project.Clusters.Where(x => x.Identifier.Length > Cluster.ClusterNameLength).Select(x => x.Identifier).ToList();
                        // The test is Length > Cluster.ClusterNameLength, so a name exactly as
                        // long as the limit passes.
                        if (invalidClusterNames.Any())
                        {
                            migrationMessages.Add(UpdateExecutableStatus(executable));
                            supervisionProjectClusterMap.Add(project.Identifier, invalidClusterNames);
                        }
                        else
                        {
                            supervisionProjectClusterMap.Add(project.Identifier, null);
                        }
                    }
                    else
                    {
                        // Later executables of an already checked project reuse the stored result
                        // and are also set OutOfDate when its list is non-empty. For example, a
                        // project with one over-long cluster and two built executables yields two
                        // warnings, one from each branch, and one error after the loop.
                        if (supervisionProjectClusterMap[project.Identifier] != null && supervisionProjectClusterMap[project.Identifier].Any())
                        {
                            migrationMessages.Add(UpdateExecutableStatus(executable));
                        }
                    }
                }
            }

            // Runs after all per-executable warnings: one error per flagged project, with its
            // names joined one per line.
            foreach (var keyValuePair in supervisionProjectClusterMap)
            {
                if (keyValuePair.Value != null && keyValuePair.Value.Any())
                {
                    migrationMessages.Add(new MigrationSummary
                    {
                        Domain = DomainType.Executable,
                        Message = string.Format(CultureInfo.InvariantCulture, "The following clusters of supervision project '{0}' have an identifier that exceeds 16 characters.\n{1}\nRename these clusters (16 characters or less) and generate the project again.",
                            keyValuePair.Key, string.Join(System.Environment.NewLine, keyValuePair.Value.ToArray())),
                        SummaryType = MessageType.Error,
                    });
                }
            }

            return migrationMessages;
        }

        private static MigrationSummary UpdateExecutableStatus(VjcExecutable executable)
        {
            // Both branches of FindInvalidClusterNames route through here, so the executable's
            // state change and its warning always go together.
            executable.SetBuiltState(BuiltState.OutOfDate);
            return new MigrationSummary
            {
                Domain = DomainType.Executable,
                Message = string.Format(CultureInfo.InvariantCulture, "{0} Supervision executable  state changed to OutOfDate due to Cluster name violation.", executable.Identifier),
                SummaryType = MessageType.Warning
            };
        }
        #endregion
    }
}
