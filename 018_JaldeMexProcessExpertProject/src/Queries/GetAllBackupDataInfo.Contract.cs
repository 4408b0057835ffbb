using System;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Project.Queries
{
    /// <summary>
    /// Provides query capabilities for backup
    /// </summary>    
    [DataContract(Name="GetAllBackupDataInfo", Namespace="JaldeMex.ProcessExpert.Project.Queries")]
    public class GetAllBackupDataInfo : QueryInfo
    {
        #region QueryInfo Implementation
        /// <summary>
        /// Deprecated method. This method should no longer be used and it will soon be 
        /// removed. Instead, clients should use ExecuteAsync.
        /// </summary>        
        public override Result Execute()
        {
            // This always throws. Backup information is only available through ExecuteAsync.
            throw new NotImplementedException("Not implemented");
        }
        #endregion
    }
}
