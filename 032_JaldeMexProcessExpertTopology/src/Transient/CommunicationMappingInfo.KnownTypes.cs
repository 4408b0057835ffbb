using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Topology.Transient
{
    /// <summary>
    /// Only PeerToPeerMappingInfo is declared known here.
    /// </summary>
    [KnownType(typeof(PeerToPeerMappingInfo))]
	public abstract partial class CommunicationMappingInfo
    {
	}
}
