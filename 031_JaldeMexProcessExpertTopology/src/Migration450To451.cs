/*
 * Connections-domain data migration that accepts only a move from 4.5.0 to 4.6.0. For every
 * StationNode in the current data provider it sets TcpListeningPort to the fixed value 49152 and
 * adds one Information summary.
 */
using System;
using System.Collections.Generic;
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Data;

namespace JaldeMex.ProcessExpert.Topology
{
    [MigrateAttribute(SystemType.ControlExpert, DomainType.Connections)]
    public class Migration450To451 : IMigrationData
    {
        public bool CanMigrate(Version fromVersion, Version toVersion)
        {
            return ((fromVersion.Major == 4)
                && (fromVersion.Minor == 5)
                && (fromVersion.Build == 0)
                && (toVersion.Major == 4)
                && (toVersion.Minor == 6)
                && (toVersion.Build == 0));
        }

        public List<MigrationSummary> MigrateData()
        {
            return UpdateStationNodeListeningPort();
        }

        /// <summary>
        /// Adds one summary per station, naming it by Identifier, before assigning the port. With
        /// no stations the returned list is empty.
        /// </summary>
        private List<MigrationSummary> UpdateStationNodeListeningPort()
        {
            List<MigrationSummary> summaries = new List<MigrationSummary>();
            var resilientStations = SvcExecutionContext.Current.DataProvider.All<StationNode>();
            foreach (var resilientStation in resilientStations)
            {
                summaries.Add(new MigrationSummary
                {
                    Domain = DomainType.Connections,
                    Message = string.Format("{0} stationNode TCP Listening port updated", resilientStation.Identifier),
                    SummaryType = MessageType.Information
                });

                resilientStation.TcpListeningPort = 49152;
            }

            return summaries;
        }
    }
}
