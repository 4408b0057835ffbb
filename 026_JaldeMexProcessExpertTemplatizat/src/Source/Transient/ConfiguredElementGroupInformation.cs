/*
 * Serializable group node that adds no members; its type alone tells a group apart from a plain
 * element.
 */
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Templatization.Source.Transient
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Source.Transient")]
    public class ConfiguredElementGroupInformation : BaseConfiguredElementInformation
    {
    }
}
