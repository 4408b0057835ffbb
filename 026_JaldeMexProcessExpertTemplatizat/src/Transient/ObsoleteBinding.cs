/*
 * Serializable record of one binding, given by source and destination and tied to a template
 * identifier; it holds data only.
 */
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Templatization.Transient
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Transient")]
    public class ObsoleteBinding
    {
        [DataMember]
        public string BindingSource { get; set; }

        [DataMember]
        public string BindingDestination { get; set; }

        [DataMember]
        public string TemplateIdentifier { get; set; }
    }
}
