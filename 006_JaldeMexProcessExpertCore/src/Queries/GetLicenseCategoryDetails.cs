/*
 * Declares a query on QueryInfo that adds no input members of its own, serialized under the
 * GetLicenseCategoryDetails contract name in Core.Queries.
 */
using System;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Data;

namespace JaldeMex.ProcessExpert.Core.Queries
{
    /// <summary>
    /// GetLicenseCategoryDetails Query
    /// </summary>
    [DataContract(Name = "GetLicenseCategoryDetails", Namespace = "JaldeMex.ProcessExpert.Core.Queries")]
    public class GetLicenseCategoryDetails : QueryInfo
    {
        public override Result Execute()
        {
            throw new NotImplementedException("Not implemented");
        }
    }
}
