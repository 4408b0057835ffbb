/*
 * Declares a query with no members whose result type is an XElement. The partial Query<T>
 * declaration lists GetCatalog as a known type, so the serializer accepts it where the base type
 * is expected.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Topology.Feedback;
using JaldeMex.ProcessExpert.Topology.Interface;

namespace JaldeMex.ProcessExpert.Topology.Queries
{
    [DataContract(Name = "GetCatalog", Namespace = "JaldeMex.ProcessExpert.Topology.Queries")]
    public class GetCatalog : Query<System.Xml.Linq.XElement>
    {
    }
}
