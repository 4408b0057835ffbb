using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Core.Queries;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Project.Queries
{
    /// <summary>
    /// Provides query capabilities for retrieving ProjectFacetInformation
    /// that exists for the project library instances
    /// </summary>
    [DataContract(Name = "GetProjectFacets", Namespace = "JaldeMex.ProcessExpert.Project.Queries")]
    public class GetProjectFacets : QueryPage<ProjectFacet>
    {
        #region Properties
        /// <summary>
        /// Gets ParticipantBaseType Property
        /// </summary>
        [DataMember(Name = "ParticipantBaseType")]
        public string ParticipantBaseType
        {
            // These are paging query filters. The string is matched as given, and ContainerLevel
            // uses its enum default when unset.
            get;
            set;
        }

        /// <summary>
        /// Gets ContainerLevel Property
        /// </summary>
        [DataMember(Name = "ContainerLevel")]
        public ContainerLevel ContainerLevel
        {
            get;
            set;
        }
        #endregion
    }
}
