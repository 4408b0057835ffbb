/*
 * Pairs an instance key with a facet count as a serializable record. Both members are plain long
 * fields with no checks, so zero or negative values pass through unchanged.
 */
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Project
{
    [DataContract(Name="InstanceFacetCount",Namespace="JaldeMex.ProcessExpert.Project")]
    public class InstanceFacetCount
    {
        long _facetcount;
        long _instancekey;

    
        [DataMember(Name="FacetCount")]
        public long FacetCount
        {
            get { return _facetcount; }
            set { _facetcount = value; }
        }
    
        [DataMember(Name="InstanceKey")]
        public long InstanceKey
        {
            get { return _instancekey; }
            set { _instancekey = value; }
        }
    }
}
