using System;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace JaldeMex.ProcessExpert.Project.Queries
{
    /// <summary>
    /// Provides query capabilities for better instance selection on the client
    /// </summary>    
    [DataContract(Name="GetInstanceCandidateInformation", Namespace="JaldeMex.ProcessExpert.Project.Queries")]
    public class GetInstanceCandidateInformation : QueryInfo
    {
        #region Properties
        /// <summary>
        /// Gets or sets instanceKeys
        /// </summary>        
        [DataMember(Name="InstanceKeys")]
        public List<long> InstanceKeys
        {
            // These are the instance keys to evaluate. A null or empty list sends no candidates to
            // examine.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the SupportedTemplateTypes
        /// </summary>        
        [DataMember(Name="SupportedTemplateTypes")]
        public List<string> SupportedTemplateTypes
        {
            // Template type names are matched as strings, so their spelling must agree with the
            // server's.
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
            // This always throws. Run the query through ExecuteAsync.
            throw new NotImplementedException("Not implemented");
        }
        #endregion
    }
}
