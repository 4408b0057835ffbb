/*
 * Applies Modbus TCP mapping requests to a client's configuration by adding, updating or removing
 * ClientIoScannerBlock entries. UpdateCommunicationConfiguration chooses the path from the
 * request's action. The add path writes the new block's key into the request's ClientIoScannerKey,
 * and the update and remove paths look blocks up by that key. Updates copy timing, hold and
 * description settings from the request onto the block. For update requests only, they also send a
 * property-change notification for each notified setting whose text changed.
 */
namespace JaldeMex.ProcessExpert.Topology
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.Core;
    using JaldeMex.ProcessExpert.Core.Exceptions;
    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.Data.Attribute;
    using JaldeMex.ProcessExpert.FoundationEssentials.Services;
    using Transient;

    [Persistible]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology")]
    public class MbTcpClient : ClientResource
    {
        public MbTcpClient(Equipment parent) : base(parent)
        {
        }

        /// <summary>
        /// Gets Modbus TCP Client Configuration
        /// </summary>
        /// <value>Modbus TCp Client Configuration from the base class.</value>
        public override ClientLogicalConfiguration CreateConfiguration()
        {
            return new MbTcpClientConfiguration(this);
        }

        public override void UpdateCommunicationConfiguration(CommunicationMappingInfo mappingInfo)
        {
            // Any mapping info that is not an MbTcpMappingInfo causes an InvalidCastException
            // here.
            var mbTcpMappingInfo = (MbTcpMappingInfo)mappingInfo;

            switch (mbTcpMappingInfo.Action)
            {
                // Unknown actions and Reorder leave the configuration unchanged.
                default:
                    break;
                case MappingAction.Add:
                    this.CreateIoScannerItem(mbTcpMappingInfo);
                    break;
                case MappingAction.Update:
                    NotificationHelper.SendNotification("Update", Parent.FullPath + "-" + mbTcpMappingInfo.FullPath, string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Update", "Map Communication"), EntityType);
                    // Audit progress is reported around the update; if the update throws,
                    // Completed is not reported.
                    SvcExecutionContext.Current.AuditProvider.Progress("Started");
                    this.UpdateIoScannerItem(mbTcpMappingInfo);
                    SvcExecutionContext.Current.AuditProvider.Progress("Completed");
                    break;
                case MappingAction.Remove:
                    DeleteIoScannerItem(mbTcpMappingInfo);
                    break;
                case MappingAction.Reorder:
                    break;
            }
        }

        private void CreateIoScannerItem(MbTcpMappingInfo mappingInfo)
        {
            var logicalConfig = (MbTcpClientConfiguration)mappingInfo.ClientConfig;
            ServerIoScannerBlock serverIoScannerItem = mappingInfo.ServerIoScannerItem;

            // A server block may feed only one client block in this configuration. A match on
            // Source.Key aborts the operation, and the message names the already mapped instance.
            if (logicalConfig.IoScannerItems.OfType<ClientIoScannerBlock>().Any(s => s.Source.Key == serverIoScannerItem.Key))
            {
                throw new AbortOperationException(string.Format(CultureInfo.CurrentCulture, "Unable to create channel because {0} is already mapped", serverIoScannerItem.IoScannerElement.Instance.FullPath));
            }

            var clientIoScannerItem = new ClientIoScannerBlock(logicalConfig, serverIoScannerItem);
            // The key goes back to the caller through the request. The settings are filled in
            // before the block is added to the configuration.
            mappingInfo.ClientIoScannerKey = clientIoScannerItem.Key;
            this.UpdateIoScannerItem(clientIoScannerItem, mappingInfo);
            logicalConfig.AddIoScannerItem(clientIoScannerItem);
        }

        private void UpdateIoScannerItem(MbTcpMappingInfo mappingInfo)
        {
            // First throws InvalidOperationException when no block has the requested key. The
            // found block's Source then becomes the request's server item.
            ClientIoScannerBlock clientIoScannerItem = ((MbTcpClientConfiguration)mappingInfo.ClientConfig).IoScannerItems.OfType<ClientIoScannerBlock>().First(line => line.Key == mappingInfo.ClientIoScannerKey);
            mappingInfo.ServerIoScannerItem = clientIoScannerItem.Source;
            this.UpdateIoScannerItem(clientIoScannerItem, mappingInfo);
        }

        private void UpdateIoScannerItem(ClientIoScannerBlock ioScannerItem, MbTcpMappingInfo mappingInfo)
        {
            var mbTcpClientConfiguration = (MbTcpClientConfiguration)mappingInfo.ClientConfig;
            // The entity type is taken from the request's Client, not from this instance.
            string entityType = ((MbTcpClient)mappingInfo.Client).EntityType;

            mbTcpClientConfiguration.UpdateIoScannerBlock(ioScannerItem);

            // For each notified setting, the notification runs before the assignment because the
            // old value is read from the block. For example, HoldLastValue true on the block and
            // false in the request reports Hold to Reset.
            if (mappingInfo.Action == MappingAction.Update)
            {
                string newHoldLastValue = mappingInfo.HoldLastValue ? "Hold" : "Reset";
                string oldHoldLastValue = ioScannerItem.HoldLastValue ? "Hold" : "Reset";
                SendPropertyUpdateNotification(this.Parent.HierarchyPath + "-" + mappingInfo.FullPath, oldHoldLastValue, newHoldLastValue, "Last value", entityType);
            }

            ioScannerItem.HoldLastValue = mappingInfo.HoldLastValue;

            if (mappingInfo.Action == MappingAction.Update)
            {
                SendPropertyUpdateNotification(this.Parent.HierarchyPath + "-" + mappingInfo.FullPath, ioScannerItem.Timeout.ToString(CultureInfo.InvariantCulture), mappingInfo.TimeOut.ToString(CultureInfo.InvariantCulture), "Timeout", entityType);
            }

            ioScannerItem.Timeout = mappingInfo.TimeOut;

            if (mappingInfo.Action == MappingAction.Update)
            {
                SendPropertyUpdateNotification(this.Parent.HierarchyPath + "-" + mappingInfo.FullPath, ioScannerItem.ScanRate.ToString(CultureInfo.InvariantCulture), mappingInfo.ScanRate.ToString(CultureInfo.InvariantCulture), "Scan rate (ms)", entityType);
            }

            ioScannerItem.ScanRate = mappingInfo.ScanRate;
            // Descriptions and order are copied without any notification.
            ioScannerItem.ReadDescription = mappingInfo.ReadDescription;
            ioScannerItem.WriteDescription = mappingInfo.WriteDescription;
            ioScannerItem.Order = mappingInfo.Order;
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "source", Justification = "source not required but added becaue of structure of event subscriber")]
        private void SendPropertyUpdateNotification(string fullPath, string oldValue, string newValue, string propertyName, string entityType)
        {
            var actionData = new ActionData
            {
                Entity = fullPath,
                EntityType = entityType,
            };

            // Values are compared as text, so a Timeout of 500 on both sides sends nothing.
            if (oldValue != newValue)
            {
                actionData.OldValue = oldValue;
                actionData.NewValue = newValue;
                actionData.Attribute = propertyName;
                NotificationHelper.SendPropertyChangeNotificationWithAttribute(actionData, this.Identifier);
            }
        }

        private static void DeleteIoScannerItem(MbTcpMappingInfo mappingInfo)
        {
            var mbTcpClientConfiguration = (MbTcpClientConfiguration)mappingInfo.ClientConfig;
            // Looks up the block by the request's ClientIoScannerKey; FirstOrDefault yields null
            // when no block matches.
            ClientIoScannerBlock clientIoScannerItem = mbTcpClientConfiguration.IoScannerItems.OfType<ClientIoScannerBlock>().FirstOrDefault(item => (item.Key == mappingInfo.ClientIoScannerKey));
            mbTcpClientConfiguration.RemoveIoScannerItem(clientIoScannerItem);
        }

        public override void RemoveAllConfigurationFromClient(ClientLogicalConfiguration clientConfiguration)
        {
            var logicalConfiguration = (MbTcpClientConfiguration)clientConfiguration;
            // Only ClientIoScannerBlock entries are removed. ToList copies them first so that
            // removal does not disturb the enumeration.
            foreach (var line in logicalConfiguration.IoScannerItems.OfType<ClientIoScannerBlock>().ToList())
            {
                logicalConfiguration.RemoveIoScannerItem(line);
            }
        }
    }
}
