using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.Topology.Commands;
using JaldeMex.ProcessExpert.Topology.Commands.Execution;

namespace JaldeMex.ProcessExpert.TopologyWorkArea
{
    /// <summary>
    /// Implemented by folder viewmodel
    /// </summary>
    public interface ITopologyFolderViewModel
    {
        /// <summary>
        /// Create Ethernet network in the topology structure
        /// </summary>
        /// <param name="createEthernetNetworkCommand"></param>
        void CreateEthernetNetwork(UserCommand createEthernetNetworkCommand);

        /// <summary>
        /// Create Device IO in the topology structure
        /// </summary>
        /// <param name="createDeviceIoCommand"></param>
        void CreateDeviceIo(UserCommand createDeviceIoCommand);

        /// <summary>
        /// Create Station Node in the topology structure
        /// </summary>
        /// <param name="createStationNodeCommand"></param>
        void CreateStationNode(UserCommand createStationNodeCommand);
    }
}
