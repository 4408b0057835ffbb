/*
 * Serializable record of a name and a description, both plain strings with no validation.
 */
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Core.DataObjects
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Core.DataObjects")]
    public class ServerHotFixDetails
    {
        [DataMember]
        public string Name { get; set;}

        [DataMember]
        public string Description { get; set; }
    }
}
