using System;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace JaldeMex.ProcessExpert.Project.Queries
{
    /// <summary>
    /// Fetch a list of all supported instance keys.
    /// </summary>    
    [DataContract(Name="GetSupportedInstanceFacetKeys", Namespace="JaldeMex.ProcessExpert.Project.Queries")]
    public class GetSupportedInstanceFacetKeys : QueryInfo
    {
        #region Properties
        /// <summary>
        /// Gets or sets a list of supported template types
        /// </summary>        
        [DataMember(Name="SupportedTemplateTypes")]
        public List<string> SupportedTemplateTypes
        {
            // Only instance facets of these template types are considered. A null or empty list
            // supplies no type filter.
            get;
            set;
        }
        #endregion

        #region QueryInfo Implementation
        /// <summary>
        /// Deprecated method. This method should no longer be used and it will soon be 
        /// removed. Instead, clients should use ExecuteAsync.
        /// </summary>        
        public override Result Execute()
        {
            // This always throws, so only ExecuteAsync can run this query.
            throw new NotImplementedException("Not implemented");
        }
        #endregion
    }
}
