using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;


namespace JaldeMex.ProcessExpert.Topology.Queries
{
    /// <summary>
    /// Gets the communication resources of the target ethernet entity
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Queries")]
    public class GetCommunicationResources : QueryInfo
    {
        /// <summary>
        /// Executes this instance.
        /// </summary>
        /// <returns></returns>
        public override Result Execute()
        {
            // The target must be an EthernetBaseEntity; any other type throws
            // InvalidCastException.
            var communicationSocket = (EthernetBaseEntity)Target;
            // The entity's own resource collection is returned as it stands.
            return new ResultObjectList<CommunicationResource> { IsSuccess = true, Result = new System.Collections.Generic.List<CommunicationResource>(communicationSocket.CommunicationResources) };
        }
    }
}
