/*
 * Query request with no parameters. Its synchronous Execute throws NotImplementedException, so
 * callers must not rely on Execute to get a result.
 */
using System;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Project.Queries
{
    [DataContract(Name="IsRefineContentModified", Namespace="JaldeMex.ProcessExpert.Project.Queries")]
    public class IsRefineContentModified : QueryInfo
    {
        public override Result Execute()
        {
            throw new NotImplementedException("Not implemented");
        }
    }
}
