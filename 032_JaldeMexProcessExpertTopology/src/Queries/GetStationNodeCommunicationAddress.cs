/*
 * Declares a QueryInfo subtype with no members, so the request is identified only by its type and
 * its data-contract name.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Topology.Feedback;
using JaldeMex.ProcessExpert.Topology.Interface;

namespace JaldeMex.ProcessExpert.Topology.Queries
{
    [DataContract(Name = "GetStationNodeCommunicationAddress", Namespace = "JaldeMex.ProcessExpert.Topology.Queries")]
    public class GetStationNodeCommunicationAddress : QueryInfo
    {
    }
}
