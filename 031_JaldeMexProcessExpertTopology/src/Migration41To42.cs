/*
 * Migration step registered for the server's common domain. It applies only when moving from
 * exactly 4.1.0 to exactly 4.2.0. It then calls UpdateIoDeviceServerResources on every
 * ModbusTcpDevice in the data store and reports no summaries.
 */
using System.Collections.Generic;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;

namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    /// Migration data for CommonDomainImplementation version 4.2
    /// </summary>
    [Migrate(SystemType.Server, DomainType.CommonDomainImplementation)]
    public class Migration41To42 : IMigrationData
    {
        #region IMigrationData Implementation
        public bool CanMigrate(System.Version fromVersion, System.Version toVersion)
        {
            const int ToMajor = 4;
            const int ToMinor = 2;
            const int ToBuild = 0;

            const int FromMajor = 4;
            const int FromMinor = 1;
            const int FromBuild = 0;

            return ((fromVersion.Major == FromMajor) && (fromVersion.Minor == FromMinor) && (fromVersion.Build == FromBuild) &&
                    toVersion.Major == ToMajor && toVersion.Minor == ToMinor && toVersion.Build == ToBuild);

        }

        public List<MigrationSummary> MigrateData()
        {
            UpdateIoDeviceServerResource();

            // The returned list is empty even when devices were updated.
            return new List<MigrationSummary>();
        }
        #endregion
        private static void UpdateIoDeviceServerResource()
        {
            foreach (var modbusTcpDevice in SvcExecutionContext.Current.DataProvider.All<ModbusTcpDevice>())
            {
                modbusTcpDevice.UpdateIoDeviceServerResources();
            }
        }
    }
}
