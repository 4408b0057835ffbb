/*
 * Data migration for the instantiation domain, accepted only for a move from version 4.6.1 to
 * 4.7.0. MigrateData runs every stored InstanceData entity through its own migration step and
 * saves it, then returns one informational summary.
 */
using System;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;
using System.Globalization;
using System.Collections.Generic;

namespace JaldeMex.ProcessExpert.Instantiation
{
    [Migrate(SystemType.Mgmt, DomainType.Instantiation)]
    public class Migration461To470 : IMigrationData
    {
        public bool CanMigrate(Version fromVersion, Version toVersion)
        {
            var canMigrate = false;

            if ((fromVersion.Major == 4) && (fromVersion.Minor == 6) && (fromVersion.Build == 1) &&
                (toVersion.Major == 4) && (toVersion.Minor == 7) && (toVersion.Build == 0))
            {
                canMigrate = true;
            }

            return canMigrate;
        }

        public List<MigrationSummary> MigrateData()
        {
            var summaryList = new List<MigrationSummary>();

            // Needs an active execution context; each entity is migrated before Update so the
            // saved state includes the migrated data.
            foreach (var instanceData in SvcExecutionContext.Current.DataProvider.All<InstanceData>())
            {
                instanceData.MigrateInstanceData();

                //This recomputes the key for the entity, since that may potentially have changed.
                instanceData.Update(true);
            }

            MigrationSummary summaryDetail = new MigrationSummary
            {
                Domain = DomainType.Instantiation,
                Message = string.Format(CultureInfo.InvariantCulture, "Migrated instance data"),
                SummaryType = MessageType.Info
            };

            summaryList.Add(summaryDetail);

            return summaryList;
        }
    }
}
