namespace JaldeMex.ProcessExpert.Vjc.Templatization.Migration
{
    using System;
    using System.Collections.Generic;

    using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;

    /// <summary>
    /// Defines an instance of <see cref="IMigrationData"/> for migrating from version 4.4.1 to version 4.5.0.
    /// </summary>
    [Migrate(SystemType.Any, DomainType.ModelData)]
    public class Migration441To450 : IMigrationData
    {
        /// <summary>
        /// Determines whether the current <see cref="IMigrationData"/> supports migration between the two versions given.
        /// </summary>
        /// <param name="fromVersion">Migrate from version.</param>
        /// <param name="toVersion">Migrate to version.</param>
        /// <returns>True if the migration versions are supported. Otherwise <c>false</c>.</returns>
        public bool CanMigrate(Version fromVersion, Version toVersion)
        {
            if (fromVersion.Major == 4 && fromVersion.Minor == 4 && fromVersion.Build == 1 &&
                toVersion.Major == 4 && toVersion.Minor == 5 && toVersion.Build == 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Migrates the data from the specified fromVersion to the specified toVersion
        /// </summary>
        /// <returns>
        /// The operations done in the migration.
        /// </returns>
        public List<MigrationSummary> MigrateData()
        {
            // The version pair is not passed on, so the helper's work is the same for whatever
            // pair CanMigrate accepted.
            return VjcHelper.MigrateData();
        }
    }
}
