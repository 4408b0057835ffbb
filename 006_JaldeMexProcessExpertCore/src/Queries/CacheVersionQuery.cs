/*
 * Declares a QueryInfo subclass with no input members, serialized under the CacheVersionQuery
 * contract name in Core.Queries.
 */
using System;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Core.FaultContracts;

namespace JaldeMex.ProcessExpert.Core.Queries
{
    /// <summary>
    /// CacheVersionQuery Query
    /// </summary>
    [DataContract(Name = "CacheVersionQuery", Namespace = "JaldeMex.ProcessExpert.Core.Queries")]
    public class CacheVersionQuery : QueryInfo
    {
        public override Result Execute()
        {
            throw new NotImplementedException("Not implemented");
        }
    }
}
