/*
 * Migrates stored topology data from any 4.0.x version to exactly 4.1.0, for example from 4.0.3
 * but not to 4.1.1. MigrateData runs two passes over all matching entities from the current data
 * provider. The first copies each ethernet socket's subnet mask from a parameter of its parent's
 * reference instance. The second links each MbTcpServer that has no communication socket to the
 * first built-in socket of its parent Device.
 */
namespace JaldeMex.ProcessExpert.Topology
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using JaldeMex.ProcessExpert.Core;
    using JaldeMex.ProcessExpert.FoundationEssentials.Services;
    using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;

    /// <summary>
    /// Used to migrate data from 40x to 41.
    /// </summary>
    public class Migration40XTo41 : IMigrationData
    {
        /// <summary>
        /// Determines whether [can migrate] [the specified from version].
        /// </summary>
        /// <param name="fromVersion">From version.</param>
        /// <param name="toVersion">To version.</param>
        /// <returns>True if it can migrated false otherwise.</returns>
        public bool CanMigrate(Version fromVersion, Version toVersion)
        {
            // 40x
            return fromVersion.Major == 4
                && fromVersion.Minor == 0
                && fromVersion.Build >= 0
                && toVersion.Major == 4
                && toVersion.Minor == 1
                && toVersion.Build == 0;
        }

        /// <summary>
        /// Migrates the data.
        /// </summary>
        /// <returns>A list of migration summaries.</returns>
        public List<MigrationSummary> MigrateData()
        {
            UpdateEthernetSocket();
            UpdateMbTcpServerResource();

            // No summaries are recorded, so callers get an empty list, not null.
            return new List<MigrationSummary>();
        }

        private static void UpdateEthernetSocket()
        {
            foreach (var ethernetSocket in SvcExecutionContext.Current.DataProvider.All<EthernetSocket>())
            {
                var moduleInstance = ethernetSocket.Parent.ReferenceInstance;
                // Sockets whose parent has no reference instance are skipped and keep their
                // current mask.
                if (moduleInstance != null)
                {
                    string mask = moduleInstance.GetParameterValue("SubnetMask");
                    // Both spellings of the parameter name are tried. "SubNetMask" is read only
                    // when "SubnetMask" is null or empty.
                    if (string.IsNullOrEmpty(mask))
                    {
                        mask = moduleInstance.GetParameterValue("SubNetMask");
                    }

                    // The mask is assigned even when both lookups came back empty, so the socket
                    // can end with an empty mask.
                    ethernetSocket.SubnetMask = mask;

                    SvcExecutionContext.Current.ServiceHub.Logger.Info(System.Globalization.CultureInfo.InvariantCulture, "Updated subnet mask of ethernet socket {0}", moduleInstance.Identifier);
                }
            }
        }

        private static void UpdateMbTcpServerResource()
        {
            foreach (var mbServerResource in SvcExecutionContext.Current.DataProvider.All<MbTcpServer>())
            {
                // Servers that already have a socket are left untouched, so a second run relinks
                // nothing.
                if (mbServerResource.CommunicationSocket == null)
                {
                    var parent = mbServerResource.Parent as Device;
                    // Servers whose parent is not a Device are skipped.
                    if (parent != null)
                    {
                        // The first built-in socket is always chosen, so the Device must have at
                        // least one.
                        parent.BuiltInCommunicationSockets[0].LinkCommunicationResource(mbServerResource);
                        SvcExecutionContext.Current.ServiceHub.Logger.Info(System.Globalization.CultureInfo.InvariantCulture, "Updated server resource of {0}", parent.Identifier);
                    }
                }
            }
        }
    }
}
