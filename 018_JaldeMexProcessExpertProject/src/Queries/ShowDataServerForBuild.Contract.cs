using System;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Project.Queries
{
    [DataContract(Name="ShowDataServerForBuild", Namespace="JaldeMex.ProcessExpert.Project.Queries")]
    public class ShowDataServerForBuild : QueryInfo
    {
        #region QueryInfo Implementation
        /// <summary>
        /// Deprecated method. This method should no longer be used and it will soon be 
        /// removed. Instead, clients should use ExecuteAsync.
        /// </summary>        
        public override Result Execute()
        {
            // This always throws. Use ExecuteAsync.
            throw new NotImplementedException("Not implemented");
        }
        #endregion
    }
}
