/*
 * Declares a serializable query type on the QueryInfo base. It is registered under the
 * IsStationNodeDeployed data-contract name in the Source.Queries namespace, so it can be exchanged
 * by that name.
 */
using System;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;


namespace JaldeMex.ProcessExpert.Callenix.Topology.Source.Queries
{
    [DataContract(Name = "IsStationNodeDeployed", Namespace = "JaldeMex.ProcessExpert.Callenix.Topology.Source.Queries")]
    public class IsStationNodeDeployed : QueryInfo
    {
        #region Instance Method(Overriden)
        public override Result Execute()
        {
            throw new NotImplementedException("Not implemented");
        }
        #endregion
    }
}
