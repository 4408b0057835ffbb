using System;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Project.Queries
{
    /// <summary>
    /// Provides query capabilities for fetching application root folder path
    /// </summary>    
    [DataContract(Name="GetApplicationRoot", Namespace="JaldeMex.ProcessExpert.Project.Queries")]
    public class GetApplicationRoot : QueryInfo
    {
        #region QueryInfo Implementation
        /// <summary>
        /// Deprecated method. This method should no longer be used and it will soon be 
        /// removed. Instead, clients should use ExecuteAsync.
        /// </summary>        
        public override Result Execute()
        {
            // This always throws. The application root path is only returned through ExecuteAsync.
            throw new NotImplementedException("Not implemented");
        }
        #endregion
    }
}
