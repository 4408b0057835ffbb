/*
 * Reuses every MbTcpMappingInfo member under its own data-contract name.
 */
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Topology.Transient
{
    [DataContract(Name = "PeerToPeerMappingInfo", Namespace = "JaldeMex.ProcessExpert.Topology.Transient")]
    public class PeerToPeerMappingInfo : MbTcpMappingInfo
    {
    }
}
