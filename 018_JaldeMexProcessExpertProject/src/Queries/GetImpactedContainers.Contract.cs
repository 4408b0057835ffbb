using System;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace JaldeMex.ProcessExpert.Project.Queries
{
    /// <summary>
    /// Provides query capabilities for retrieving impacted changed instances
    /// that exist for the project and how these will be handled
    /// during the generate operation.
    /// </summary>    
    [DataContract(Name="GetImpactedContainers", Namespace="JaldeMex.ProcessExpert.Project.Queries")]
    public class GetImpactedContainers : QueryInfo
    {
        #region Properties
        /// <summary>
        /// Gets the result of the query
        /// </summary>        
        [DataMember(Name="ModifiedInstances")]
        public List<long> ModifiedInstances
        {
            // Each of the four lists is separate, so nothing here stops one key from appearing in
            // more than one of them.
            get;
            set;
        }

        /// <summary>
        /// Gets the result of the query
        /// </summary>        
        [DataMember(Name="OpenInstances")]
        public List<long> OpenInstances
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the result of the query
        /// </summary>        
        [DataMember(Name="DeletedInstances")]
        public List<long> DeletedInstances
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the result of the query
        /// </summary>        
        [DataMember(Name="LinkedInstances")]
        public List<long> LinkedInstances
        {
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
            // Calling Execute synchronously always throws. The query must go through ExecuteAsync.
            throw new NotImplementedException("Not implemented");
        }
        #endregion
    }
}
