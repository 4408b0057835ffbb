using System.Collections.Generic;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using System.Xml.Linq;

namespace JaldeMex.ProcessExpert.Topology.Queries
{
    /// <summary>
    /// Get the catalog of target in XML format
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Queries")]
    public class GetCatalog : Query<XElement>
    {
        /// <summary>
        /// Handle
        /// </summary>
        /// <returns></returns>
        public override XElement Handle()
        {
            // A target that is not a List of NodeEntity reaches GetCatalog as null through the as
            // cast.
            return DomainRoot.GetCatalog(Target as List<NodeEntity>);
        }        
    }
}
