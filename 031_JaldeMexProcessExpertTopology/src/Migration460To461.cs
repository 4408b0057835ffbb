/*
 * Connections-domain data migration that runs only for 4.6.0 to 4.6.1. It sets ComputerName to an
 * empty string on every StationNode and returns one Information summary per station.
 */
using System;
using System.Collections.Generic;
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Data;

namespace JaldeMex.ProcessExpert.Topology
{
    [MigrateAttribute(SystemType.ControlExpert, DomainType.Connections)]
    public class Migration460To461 : IMigrationData
    {
        public bool CanMigrate(Version fromVersion, Version toVersion)
        {
            return ((fromVersion.Major == 4)
                && (fromVersion.Minor == 6)
                && (fromVersion.Build == 0)
                && (toVersion.Major == 4)
                && (toVersion.Minor == 6)
                && (toVersion.Build == 1));
        }

        public List<MigrationSummary> MigrateData()
        {
            return UpdateStationNodeComputerName();
        }

        /// <summary>
        /// Clears every station whatever its current name, and each message names the station by
        /// Identifier. An empty station set gives an empty list.
        /// </summary>
        private List<MigrationSummary> UpdateStationNodeComputerName()
        {
            List<MigrationSummary> summaries = new List<MigrationSummary>();
            var resilientStations = SvcExecutionContext.Current.DataProvider.All<StationNode>();
            foreach(var resilientStation in resilientStations)
            {
                summaries.Add(new MigrationSummary
                {
                    Domain = DomainType.Connections,
                    Message = string.Format("{0} stationNode Computer Name updated", resilientStation.Identifier),
                    SummaryType = MessageType.Information
                });

                resilientStation.ComputerName = string.Empty;
            }

            return summaries;
        }
    }
}
