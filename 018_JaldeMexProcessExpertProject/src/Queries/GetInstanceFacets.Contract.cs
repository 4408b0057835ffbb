/*
 * Paged query over InstanceFacet, built on QueryPage. It adds filters for supported template
 * types, participant base type and assigned facet keys. All three are auto-properties and stay
 * null when not set.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Application;
using JaldeMex.ProcessExpert.Core.Queries;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace JaldeMex.ProcessExpert.Project.Queries
{
    /// <summary>
    /// Provides query capabilities for retrieving List Of InstanceFacet
    /// </summary>
    [DataContract(Name = "GetInstanceFacets", Namespace = "JaldeMex.ProcessExpert.Project.Queries")]
    public class GetInstanceFacets : QueryPage<InstanceFacet>
    {
        #region Properties
        [DataMember(Name = "SupportedTemplateTypes")]
        public List<string> SupportedTemplateTypes
        {
            get;
            set;
        }

        [DataMember(Name = "ParticipantBaseType")]
        public string ParticipantBaseType
        {
            get;
            set;
        }

        /// <summary>
        /// Null and an empty list are separate states on the wire, and duplicate keys are not
        /// removed here.
        /// </summary>
        [DataMember(Name = "AssignedFacetKeys")]
        public List<long> AssignedFacetKeys
        {
            get;
            set;
        }

        #endregion

    }
}
