/*
 * Serializable description of a configured element, adding to the base node a connection type and
 * two string-to-string maps, one of attributes and one of interface HMI connections.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Templatization.Source.Transient
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Source.Transient")]
    public class ConfiguredElementInformation : BaseConfiguredElementInformation
    {
        [DataMember]
        public string ConnectionType { get; set; }

        [DataMember]
        public Dictionary<string, string> Attributes { get; set; }

        [DataMember]
        public Dictionary<string, string> InerfaceHmiConnections { get; set; }
    }
}
