using System;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Project.Queries
{
    /// <summary>
    /// Provides query capabilities for retrieval of the analysis information and results
    /// from validation execution.
    /// </summary>    
    [DataContract(Name="GetProjectAnalysisInformation", Namespace="JaldeMex.ProcessExpert.Project.Queries")]
    public class GetProjectAnalysisInformation : QueryInfo
    {
        #region QueryInfo Implementation
        /// <summary>
        /// Deprecated method. This method should no longer be used and it will soon be 
        /// removed. Instead, clients should use ExecuteAsync.
        /// </summary>        
        public override Result Execute()
        {
            // Calling Execute synchronously always throws. Use ExecuteAsync instead.
            throw new NotImplementedException("Not implemented");
        }
        #endregion
    }
}
