namespace JaldeMex.ProcessExpert.Application.Source.Migration
{
    using System.Collections.Generic;
    using FoundationEssentials.Services;
    using FoundationUtils.Extensibility;
    using JaldeMex.ProcessExpert.Templatization;

    /// <summary>
    /// Represents migration 460 TO 461
    /// </summary>
    [Migrate(SystemType.ScadaProject, DomainType.ApplicationSchemata)]
    public class Migration460To461 : IMigrationData
    {
        /// <summary>
        /// Determines whether this instance can migrate.
        /// </summary>
        /// <param name="fromVersion">From version.</param>
        /// <param name="toVersion">To version.</param>
        /// <returns>
        /// Boolean value indicating whether this instance can migrate or not
        /// </returns>
        public bool CanMigrate(System.Version fromVersion, System.Version toVersion)
        {
            // Only the exact step from 4.6.0 to 4.6.1 is accepted; the revision part is ignored,
            // and any range that spans this step is rejected.
            if (fromVersion.Major == 4 && fromVersion.Minor == 6 && fromVersion.Build == 0
                && toVersion.Major == 4 && toVersion.Minor == 6 && toVersion.Build == 1)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Handles the data migration
        /// </summary>
        /// <returns>Migration Summary</returns>
        public List<MigrationSummary> MigrateData()
        {
            var migrationSummaries = new List<MigrationSummary>();

            // A workspace root is created before the data changes and is not otherwise used in
            // this method.
            var workspaceRoot = new AssetWorkspaceRoot();

            foreach (Instantiation.InterfaceLink item in SvcExecutionContext.Current.DataProvider.All<Instantiation.InterfaceLink>())
            {
                // Every interface link in the database, of any kind, is reset to OneToOne,
                // whatever its previous binding.
                item.InterfaceLinkBindingType = BindingType.OneToOne;
            }

            foreach (var instance in SvcExecutionContext.Current.DataProvider.All<JaldeMex.ProcessExpert.Application.ApplicationInstance>())
            {
                instance.UpdateParameterPathIntoInstanceData();
            }

            // The summary list is always returned empty.
            return migrationSummaries;
        }
    }
}
