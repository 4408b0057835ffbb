/*
 * Carries, as a data contract, the name of a system and how many instances it has.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Security;
namespace JaldeMex.ProcessExpert.Application.Transient
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Application.Transient")]
    public class SystemInstanceCountDetails
    {
        [DataMember]
        public string SystemName { get; set; }

        [DataMember]
        public int InstanceCount { get; set; }

        public SystemInstanceCountDetails()
        {
        }
    }
}
