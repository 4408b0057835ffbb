using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;

namespace JaldeMex.ProcessExpert.TopologyWorkArea
{
    /// <summary>
    /// Implemented by ethernet root viewmodel
    /// </summary>
    public interface IEthernetRootEntityViewModel
    {
        /// <summary>
        /// Create physical connection between two ethernet devices
        /// </summary>
        /// <param name="createPhysicalConnectionCommand">Dependency creation</param>
        void CreatePhysicalConnection(UserCommand createPhysicalConnectionCommand);
    }
}
