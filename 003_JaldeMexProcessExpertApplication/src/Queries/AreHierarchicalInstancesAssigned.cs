/*
 * Declares a data-contract query on QueryInfo with no data members of its own; its contract name
 * and namespace set how serializers identify it.
 */
namespace JaldeMex.ProcessExpert.Application.Queries {
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
    using System;
    using System.Runtime.Serialization;

    [DataContract(Name = "AreHierarchicalInstancesAssigned", Namespace = "JaldeMex.ProcessExpert.Application.Queries")]
    public class AreHierarchicalInstancesAssigned : QueryInfo {
        public override Result Execute() {
            throw new NotImplementedException("Not implemented");
        }
    }
}
