/*
 * Migration for the PeSystems domain server that applies only from version 4.3.1 to 4.4.0 and then
 * creates the default system setting, logging and recording one summary entry.
 */
using System;
using System.Collections.Generic;
using JaldeMex.ProcessExpert.Systems;
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;

namespace  JaldeMex.ProcessExpert.Systems
{
    [Migrate(SystemType.DomainServer, DomainType.PeSystems)]
    public class SystemSettingsMigration: IMigrationData
    {
        public bool CanMigrate(Version fromVersion, Version toVersion)
        {
            if (fromVersion.Major == 4 && fromVersion.Minor == 3 && fromVersion.Build == 1 &&
                toVersion.Major == 4 && toVersion.Minor == 4 && toVersion.Build == 0)
            {
                return true;
            }
            return false;
        }

        public List<MigrationSummary> MigrateData()
        {
            Domain.CreateDefaultSystemSetting();
            AddMigrationSummary("Created default system setting");
            return migrationSummary;
        }

        private void AddMigrationSummary(string message)
        {
            SvcExecutionContext.Current.ServiceHub.Logger.Info(message);
            migrationSummary.Add(new MigrationSummary { Domain = DomainType.PeSystems, Message = message, SummaryType = MessageType.Normal });
        }

        /// <summary>
        /// Entries accumulate on this instance, so a second MigrateData call returns the same list
        /// holding two entries.
        /// </summary>
        List<MigrationSummary> migrationSummary = new List<MigrationSummary>();
    }
}
