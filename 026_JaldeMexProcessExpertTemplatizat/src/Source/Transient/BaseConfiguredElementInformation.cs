/*
 * Serializable tree node describing a configured element by name and type, with ConfiguredElements
 * holding child nodes of the same base type so groups and elements can nest.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Templatization.Source.Transient
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Source.Transient")]
    public class BaseConfiguredElementInformation
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Type { get; set; }

        [DataMember]
        public IList<BaseConfiguredElementInformation> ConfiguredElements { get; set; }
    }
}
