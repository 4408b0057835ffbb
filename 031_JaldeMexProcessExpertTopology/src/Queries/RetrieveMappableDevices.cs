using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;


namespace JaldeMex.ProcessExpert.Topology.Queries
{
    /// <summary>
    /// Gets the mappable devices of the target ethernet entity
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Queries")]
    public class RetrieveMappableDevices : QueryInfo
    {
        /// <summary>
        /// Executes this instance.
        /// </summary>
        /// <returns></returns>
        public override Result Execute()
        {
            // The target must be an EthernetBaseEntity; any other type throws
            // InvalidCastException.
            var ethernetBaseEntity = (EthernetBaseEntity)Target;
            // The entity's mappable device list is returned as it stands.
            var mappedDevices = ethernetBaseEntity.MappableDevices;
            return new ResultObjectList<Device> { IsSuccess = true, Result = new System.Collections.Generic.List<Device>(mappedDevices) };
        }
    }
}
