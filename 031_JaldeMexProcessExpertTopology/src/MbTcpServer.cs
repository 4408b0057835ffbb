/*
 * Applies Modbus TCP mapping requests to a server's configuration by creating, refreshing or
 * removing ServerIoScannerBlock entries. The add path stores the new block in the request's
 * ServerIoScannerItem, which the client's create path then reads to build its matching block. The
 * update and remove paths use that same property to find the block. All helpers are static and
 * work only from the request and the configurations it carries.
 */
namespace JaldeMex.ProcessExpert.Topology
{
    using System.Globalization;
    using System.Linq;
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.Data.Attribute;
    using Transient;

    [Persistible]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology")]
    public class MbTcpServer : ServerResource
    {
        public MbTcpServer(Equipment parent) : base(parent)
        {
        }

        public override ServerLogicalConfiguration CreateConfiguration()
        {
            return new MbTcpServerLogicalConfiguration(this);
        }

        public override void UpdateCommunicationConfiguration(CommunicationMappingInfo mappingInfo)
        {
            var mbTcpMappingInfo = (MbTcpMappingInfo)mappingInfo;

            switch (mbTcpMappingInfo.Action)
            {
                // Unknown actions and Reorder do nothing.
                default:
                    break;
                case MappingAction.Add:
                    CreateIoScannerItem(mbTcpMappingInfo);
                    break;
                case MappingAction.Update:
                    UpdateIoScannerItem(mbTcpMappingInfo);
                    break;
                case MappingAction.Remove:
                    DeleteIoScannerItem(mbTcpMappingInfo);
                    break;
                case MappingAction.Reorder:
                    break;
            }
        }

        private static void CreateIoScannerItem(MbTcpMappingInfo mappingInfo)
        {
            var logicalServerConfig = (MbTcpServerLogicalConfiguration)mappingInfo.ServerConfig;
            mappingInfo.ServerIoScannerItem = new ServerIoScannerBlock(logicalServerConfig);
            // Sizes and descriptions are set before the block is added to the configuration.
            UpdateIoScannerItem(mappingInfo);
            logicalServerConfig.AddIoScannerItem(mappingInfo.ServerIoScannerItem);
        }

        private static void UpdateIoScannerItem(MbTcpMappingInfo mappingInfo)
        {
            ServerIoScannerBlock ioScannerItem = mappingInfo.ServerIoScannerItem;
            // The block's owner must target an MbTcpServer, or the cast throws. That server's
            // socket address becomes the device address.
            ioScannerItem.DeviceAddress = ((MbTcpServer)ioScannerItem.Owner.Target).CommunicationSocket.Address;
            // Each size list is cleared and given one entry, so a ReadSize of 10 leaves ReadSizes
            // as one entry "10" and TotalReadSize as 10.
            ioScannerItem.ReadSizes.Clear();
            ioScannerItem.ReadSizes.Add(mappingInfo.ReadSize.ToString(CultureInfo.InvariantCulture));
            ioScannerItem.WriteSizes.Clear();
            ioScannerItem.WriteSizes.Add(mappingInfo.WriteSize.ToString(CultureInfo.InvariantCulture));
            ioScannerItem.TotalReadSize = mappingInfo.ReadSize;
            ioScannerItem.TotalWriteSize = mappingInfo.WriteSize;
            ioScannerItem.ReadDescription = mappingInfo.ReadDescription;
            ioScannerItem.WriteDescription = mappingInfo.WriteDescription;
        }

        private static void DeleteIoScannerItem(MbTcpMappingInfo mappingInfo)
        {
            var logicalServerConfig = (MbTcpServerLogicalConfiguration)mappingInfo.ServerConfig;
            // Matches on the key of the request's server item, so the request must still carry
            // that item.
            IoScannerBlock ioScannerItem = logicalServerConfig.IoScannerItems.FirstOrDefault(item => (item.Key == mappingInfo.ServerIoScannerItem.Key));
            logicalServerConfig.RemoveIoScannerItem(ioScannerItem);
        }

        public override void RemoveAllConfigurationFromServer(ServerLogicalConfiguration serverLogicalConfiguration)
        {
            var logicalConfiguration = (MbTcpServerLogicalConfiguration)serverLogicalConfiguration;
            // Only ServerIoScannerBlock entries are removed, working from a copied list.
            foreach (var line in logicalConfiguration.IoScannerItems.OfType<ServerIoScannerBlock>().ToList())
            {
                logicalConfiguration.RemoveIoScannerItem(line);
            }
        }
    }
}
