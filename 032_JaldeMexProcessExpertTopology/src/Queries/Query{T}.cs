namespace JaldeMex.ProcessExpert.Topology.Queries {
	/// <summary>
	/// The fixed contract name Query_T is shared by every closed generic type.
	/// </summary>
	[System.Runtime.Serialization.DataContract(Name = "Query_T", Namespace = "JaldeMex.ProcessExpert.Topology.Queries")]
	public  abstract   partial class Query<T> : Query where T : class {
	}
}
