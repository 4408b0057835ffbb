/*
 * Declares a query on QueryInfo with no input members of its own, so a request carries only what
 * QueryInfo itself serializes. It goes on the wire under the FetchCrossDomainUsage contract name
 * in the Core.Queries namespace.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Core.FaultContracts;
using JaldeMex.ProcessExpert.Core.Source.DataObjects;

namespace JaldeMex.ProcessExpert.Core.Queries
{
    [DataContract(Name = "FetchCrossDomainUsage", Namespace = "JaldeMex.ProcessExpert.Core.Queries")]
    public class FetchCrossDomainUsage : QueryInfo
    {
        #region FEATUREREF: 207898 - _Provide possibility to display the Tags, their used variables and there usage inside different sections from the Tag Editor or Tag Manager
        /// <summary>
        /// Execute
        /// </summary>
        public override Result Execute()
        {
            throw new NotImplementedException("Not implemented");
        }
        #endregion FEATUREREF: 207898
    }
}
