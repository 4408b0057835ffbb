using System;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Project.Queries
{
    /// <summary>
    /// Provides query capabilities for retrieving the list of control projects.
    /// </summary>    
    [DataContract(Name="GetControlProjectsList", Namespace="JaldeMex.ProcessExpert.Project.Queries")]
    public class GetControlProjectsList : QueryInfo
    {
        #region Properties
        /// <summary>
        /// Gets or sets projectName
        /// </summary>        
        [DataMember(Name="ProjectName")]
        public string ProjectName
        {
            // ProjectName is an input filter. Leaving it null sends no name.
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
            // This always throws. Use ExecuteAsync.
            throw new NotImplementedException("Not implemented");
        }
        #endregion
    }
}
