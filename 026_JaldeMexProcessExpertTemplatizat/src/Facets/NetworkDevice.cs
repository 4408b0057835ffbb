/*
 * Defines a globally persisted, data-contract facet of topological type. Its internal constructor
 * creates two attributes, hardware reference and hardware family, so only this assembly can create
 * instances and each one starts with both attributes.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.FoundationEssentials;
#pragma warning disable 1591

namespace JaldeMex.ProcessExpert.Templatization.Facets
{
    [Persistible(Global = true)]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Facets")]
    public sealed class NetworkDevice : Facet
    {
        public override TemplateType Type
        {
            get
            {
                return TemplateType.Topological;
            }
        }

        internal NetworkDevice()
        {
            CreateAttribute("Hardware Reference");
            CreateAttribute("Hardware Family");
        }
    }
}
