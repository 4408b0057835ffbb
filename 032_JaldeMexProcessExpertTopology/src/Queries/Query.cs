/*
 * Abstract query info whose Execute throws NotImplementedException, so every concrete query must
 * override Execute to return a Result.
 */
namespace JaldeMex.ProcessExpert.Topology.Queries {
	[System.Runtime.Serialization.DataContract(Name = "Query", Namespace = "JaldeMex.ProcessExpert.Topology.Queries")]
	public  abstract   class Query : JaldeMex.ProcessExpert.FoundationEssentials.Queries.QueryInfo {
		public override JaldeMex.ProcessExpert.FoundationEssentials.DataContracts.Result Execute() {
			throw new System.NotImplementedException("Not implemented");
		}
	}
}
