/*
 * Declares a data-contract query on QueryInfo with no arguments of its own; the explicit contract
 * name and namespace identify it to serializers.
 */
namespace JaldeMex.ProcessExpert.Application.Queries {
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
    using System;
    using System.Runtime.Serialization;

    [DataContract(Name = "GetInstanceCountDetails", Namespace = "JaldeMex.ProcessExpert.Application.Queries")]
    public class GetInstanceCountDetails : QueryInfo {
        public override Result Execute() {
            throw new NotImplementedException("Not implemented");
        }
    }
}
