/*
 * Result subclass that carries one Summary object back to the caller as a data-contract member
 * named Summary.
 */
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Core.DataObjects;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Vjc.Project.Commands
{
    /// <summary>
    /// Command object 
    /// </summary>
    [DataContract(Name = "PageImportSummaryResult", Namespace="JaldeMex.ProcessExpert.Vjc.Project.Commands")]
    public class PageImportSummaryResult : Result
    {
        /// <summary>
        /// Stays null until a caller sets it; nothing in this class fills it.
        /// </summary>
        private Summary _summary; 

        [DataMember(Name = "Summary")]
        public Summary Summary
        {
            get { return _summary; }
            set { _summary = value; }
        }
    }
}
