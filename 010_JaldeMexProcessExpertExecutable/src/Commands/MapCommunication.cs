/*
 * Defines two commands that change communication mappings on a target executable through
 * ExecutableGroup and then report the change. Both take the client name from the first entry's
 * client and the server name from the parent of the first entry's server resource. Both send two
 * notifications, with audit progress between them, only when both names are non-empty.
 * MapCommunication also rejects a first Modbus TCP entry whose read and write sizes are both zero,
 * adds the target address to the server name for IO device entries, and reports Modbus entries
 * only for the Add action. UpdateCommunicationMapping applies the update before reading the names.
 */
namespace JaldeMex.ProcessExpert.Executable.Commands
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.FoundationEssentials.Services;
    using JaldeMex.ProcessExpert.Core;
    using JaldeMex.ProcessExpert.Executable;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
    using JaldeMex.ProcessExpert.Topology.Transient;
    using System.Globalization;
    /// <summary>
    /// UpdateCommunicationMapping Command
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Executable.Commands")]
    public class UpdateCommunicationMapping : StaticTargetCommand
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
            // The update is applied first, so the names below are read from the entries after the
            // update.
            ExecutableGroup.UpdateCommunicationMapping(executable, MappingInfo);
            var serverName = string.Empty;
            var clientName = string.Empty;
            if (MappingInfo.Any())
            {
                clientName = MappingInfo[0].Client.ClientResourceIdentifier;
                // The server entry is cast to ServerResource, and its parent's identifier becomes
                // the server name. An entry of another type makes the cast throw
                // InvalidCastException.
                serverName = ((Topology.ServerResource)MappingInfo[0].Server).Parent.Identifier;
            }

            // If either name is empty, the update still stands but nothing is reported.
            if (!string.IsNullOrEmpty(serverName) && !string.IsNullOrEmpty(clientName))
            {
                NotificationHelper.SendNotification(
                    "Update",
                    executable.EntityFullPath,
                    string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Update", "Map Communication"),
                    "Executable");
                SvcExecutionContext.Current.AuditProvider.Progress("In-Progress");
                NotificationHelper.SendNotification(
                    "Update",
                    executable.EntityFullPath,
                    string.Format(CultureInfo.InvariantCulture,
                        "{0} updated between {1} and {2}", 
                        "Mapping", 
                        clientName,
                        serverName),
                    "Executable");
                SvcExecutionContext.Current.AuditProvider.Progress("Completed");
            }

            // Reaching this point always returns success; failures surface only as exceptions.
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

    /// <summary>
    /// MapCommunication Command
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Executable.Commands")]
    public class MapCommunication : StaticTargetCommand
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
            // Only the first entry is validated, and only when it is a Modbus TCP entry. ReadSize
            // 0 with WriteSize 0 is rejected, ReadSize 0 with WriteSize 10 passes, and a later
            // entry with both sizes zero is not checked.
            var firstModbusInfo = MappingInfo == null ? null : MappingInfo.FirstOrDefault() as MbTcpMappingInfo;
            if (firstModbusInfo != null && firstModbusInfo.ReadSize == 0 && firstModbusInfo.WriteSize == 0)
            {
                throw new ServerException("Both 'Read size' and 'Write size' cannot be 0.");
            }

            // The mapping is created after the size check above.
            ExecutableGroup.CreateCommunicationMapping(executable, MappingInfo);
            var clientName = string.Empty;
            var serverName = string.Empty;
            if (MappingInfo.Any())
            {
                clientName = MappingInfo[0].Client.ClientResourceIdentifier;
                serverName = ((Topology.ServerResource)MappingInfo[0].Server).Parent.Identifier;
                // For IO device entries the server name gets an address suffix. A secondary server
                // with TargetAddressB "B" gives "<secondary parent> [B]". Otherwise, a primary
                // server with TargetAddress "A" gives "S1 [A]" when the primary parent is "S1". If
                // neither address is set, the plain parent identifier is kept.
                var ioDeviceInfo = MappingInfo[0] as IoDeviceCommunicationMappingInfo;
                if (ioDeviceInfo != null)
                {
                    if (ioDeviceInfo.SecondaryServer != null && !string.IsNullOrWhiteSpace(ioDeviceInfo.TargetAddressB))
                    {
                        serverName = ((Topology.ServerResource)ioDeviceInfo.SecondaryServer).Parent.Identifier;
                        serverName = string.Format("{0} [{1}]", serverName, ioDeviceInfo.TargetAddressB);
                    }
                    else if (MappingInfo[0].Server != null && !string.IsNullOrWhiteSpace(ioDeviceInfo.TargetAddress))
                    {
                        serverName = string.Format("{0} [{1}]", serverName, ioDeviceInfo.TargetAddress);
                    }
                }
            }

            // The first entry is checked again to see whether it is a Modbus TCP entry, which
            // decides whether a notification is sent below.
            var modbusInfo = MappingInfo.FirstOrDefault() as MbTcpMappingInfo;
            if (!string.IsNullOrEmpty(serverName) && !string.IsNullOrEmpty(clientName))
            {
                // Modbus entries notify only for the Add action; entries of any other type
                // always notify.
                if (modbusInfo == null || modbusInfo.Action.ToString() == MappingAction.Add.ToString())
                {
                    // These notifications use the executable's own EntityType, whereas the update
                    // and delete commands pass the literal "Executable".
                    NotificationHelper.SendNotification(
                        "Create",
                        executable.EntityFullPath,
                        string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Create", "Map Communication"),
                        executable.EntityType);
                    SvcExecutionContext.Current.AuditProvider.Progress("In-Progress");
                    NotificationHelper.SendNotification(
                        "Create",
                        executable.EntityFullPath,
                        string.Format(CultureInfo.InvariantCulture,
                            "{0} created between {1} and {2}",
                            "Mapping",
                            clientName,
                            serverName),
                        executable.EntityType);
                    SvcExecutionContext.Current.AuditProvider.Progress("Completed");
                }
            }

            // Success is returned even when the Modbus action filter suppressed the notifications.
            return new Result { IsSuccess = true };
        }

        /// <summary>
        /// CanExecute
        /// </summary>
        /// <returns>True if command can execute and false otherwise</returns>
        public override bool CanExecute()
        {
            // No precondition is checked here; the size rule is enforced only when Execute runs.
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
