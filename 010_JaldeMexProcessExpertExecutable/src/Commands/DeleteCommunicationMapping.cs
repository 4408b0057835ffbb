/*
 * Deletes communication mappings from the target executable through ExecutableGroup and, if the
 * first mapping yields both a client and a server name, reports the deletion. The names are read
 * before the delete call, so they reflect the mappings as they stood before removal. Reporting
 * sends a general "Delete Map Communication" notification, then audit progress "In-Progress", then
 * a notification naming both ends, then progress "Completed".
 */
namespace JaldeMex.ProcessExpert.Executable.Commands
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Runtime.Serialization;
    using FoundationEssentials.Commands;
    using FoundationEssentials.DataContracts;
    using FoundationEssentials.Exceptions;
    using FoundationEssentials.Services;
    using Core;
    using Topology.Transient;
    /// <summary>
    /// DeleteCommunicationMapping
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Executable.Commands")]
    public class DeleteCommunicationMapping : StaticTargetCommand
    {
        /// <summary>
        /// Gets or sets the mapping info
        /// </summary>
        [DataMember]
        [SuppressMessage(
            "Microsoft.Usage",
            "CA2227:CollectionPropertiesShouldBeReadOnly",
            Justification = "Suppression is OK")]
        public IList<CommunicationMappingInfo> MappingInfo { get; set; }

        /// <summary>
        /// Executes the Map command
        /// </summary>
        /// <returns>Result</returns>
        public override Result Execute()
        {
            var executable = (Executable)Target;
            var serverName = string.Empty;
            var clientName = string.Empty;
            // An empty list leaves both names empty, so the delete call still runs but nothing is
            // reported.
            if (MappingInfo.Any())
            {
                // Only the first entry names the notification, even when several mappings are
                // deleted together.
                clientName = MappingInfo[0].Client.ClientResourceIdentifier;
                serverName = executable.GetServerResourceFromCommunicationMappingInfo(MappingInfo[0]);
            }

            ExecutableGroup.DeleteCommunicationMapping(executable, MappingInfo);

            // Both names must be non-empty. If the server lookup returns an empty string, the
            // deletion happens without any notification.
            if (!string.IsNullOrEmpty(serverName) && !string.IsNullOrEmpty(clientName))
            {
                NotificationHelper.SendNotification(
                    "Delete",
                    executable.EntityFullPath,
                    string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Delete", "Map Communication"),
                    "Executable");
                SvcExecutionContext.Current.AuditProvider.Progress("In-Progress");
                NotificationHelper.SendNotification(
                    "Delete",
                    executable.EntityFullPath,
                    string.Format(CultureInfo.InvariantCulture,
                        "{0} deleted between {1} and {2}", 
                        "Mapping",
                        clientName,
                        serverName),
                    "Executable");
                SvcExecutionContext.Current.AuditProvider.Progress("Completed");
            }

            // Once this point is reached the result is always success; failures surface only as
            // exceptions from the calls above.
            return new Result { IsSuccess = true };
        }

        /// <summary>
        /// CanExecute
        /// </summary>
        /// <returns>True if command can execute and false otherwise</returns>
        public override bool CanExecute()
        {
            // No precondition is checked, so the command is always enabled.
            return true;
        }

        /// <summary>
        /// Initialize
        /// </summary>
        public override void Initialize()
        {
        }
    }
}
