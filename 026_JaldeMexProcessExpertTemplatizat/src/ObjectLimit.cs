/*
 * Data contract pairing a Template string with a Count under the Templatization namespace.
 */
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Templatization
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization")]
    public class ObjectLimit
    {
        [DataMember]
        public string Template { get; set; }
        
        [DataMember]
        public int Count { get; set; }
    }
}
