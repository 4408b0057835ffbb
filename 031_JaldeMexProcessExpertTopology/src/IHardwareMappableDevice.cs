using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.Topology.Transient;
using System.Collections.Generic;

namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    /// Hardware mappable device interface.
    /// </summary>
    [Persistible]
    public interface IHardwareMappableDevice : ITopologyEntity, IEntity, IExternalizable
    {
        /// <summary>
        /// Gets the list of devices which can be mapped to the hardware module.
        /// </summary>
        IList<Device> MappableDevices
        {
            // Only a getter is declared, so callers cannot replace the list through this contract;
            // whether adding to the returned list changes the device depends on the
            // implementation.
            get;
        }

        /// <summary>
        /// Gets the list of MappedModuleNetworkInfo which can be mapped to the hardware module
        /// </summary>
        IList<MappedModuleNetworkInfo> MappableNetworkInfo
        {
            // Read-only like MappableDevices; the network info entries describe which networks the
            // hardware module can be mapped onto.
            get;
        }

    }
}
