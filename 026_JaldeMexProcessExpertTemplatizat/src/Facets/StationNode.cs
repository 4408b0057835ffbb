/*
 * Defines a globally persisted, data-contract facet of topological type. Its internal constructor
 * creates a single hardware family attribute; unlike the network device facet, it has no hardware
 * reference attribute.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.FoundationEssentials;

namespace JaldeMex.ProcessExpert.Templatization.Facets
{
    [Persistible(Global = true)]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Facets")]
    public sealed class StationNode : Facet
    {
        public override TemplateType Type
        {
            get
            {
                return TemplateType.Topological;
            }
        }

        internal StationNode()
        {
            CreateAttribute("Hardware Family");
        }
    }
}
