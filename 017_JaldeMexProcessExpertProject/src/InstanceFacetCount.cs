/*
 * Data contract that pairs an instance key with its facet count. Both are 64-bit values serialized
 * as data members.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Data.Externalization;

namespace JaldeMex.ProcessExpert.Project
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project")]
    public class InstanceFacetCount
    {
        [DataMember]
        public long FacetCount { get; set; }

        [DataMember]
        public long InstanceKey { get; set; }
    }
}
