/*
 * Declares a query on QueryInfo that adds no input members, serialized under the
 * GetAuthorisedActions contract name.
 */
using System;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Core.FaultContracts;


namespace JaldeMex.ProcessExpert.Core.Queries
{
    [DataContract(Name = "GetAuthorisedActions", Namespace = "JaldeMex.ProcessExpert.Core.Queries")]
    public class GetAuthorisedActions : QueryInfo
    {
        public override Result Execute()
        {
            throw new NotImplementedException("Not implemented");
        }
    }
}
