using System;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Project.Queries
{
    /// <summary>
    /// The wire name keeps a lowercase "c". Changing it, or the class name, would break peers that
    /// match on it.
    /// </summary>
    [DataContract(Name="GetAutoAssignmentconfirmation", Namespace="JaldeMex.ProcessExpert.Project.Queries")]
    public class GetAutoAssignmentconfirmation : QueryInfo
    {
        #region QueryInfo Implementation
        /// <summary>
        /// Deprecated method. This method should no longer be used and it will soon be 
        /// removed. Instead, clients should use ExecuteAsync.
        /// </summary>        
        public override Result Execute()
        {
            // This always throws, so only the async execution path works.
            throw new NotImplementedException("Not implemented");
        }
        #endregion
    }
}
