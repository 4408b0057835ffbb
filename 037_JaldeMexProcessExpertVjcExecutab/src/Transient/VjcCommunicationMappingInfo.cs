/*
 * Reuses the IoDevice communication mapping info unchanged but serializes it under its own
 * contract name and namespace.
 */
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Topology.Transient;

namespace JaldeMex.ProcessExpert.Vjc.Executable.Transient
{
    [DataContract(Name = "VjcCommunicationMappingInfo", Namespace = "JaldeMex.ProcessExpert.Vjc.Executable.Transient")]
    public class VjcCommunicationMappingInfo : IoDeviceCommunicationMappingInfo
    {
    }
}
