namespace JaldeMex.ProcessExpert.Topology
{
	/// <summary>
	/// Represents controller service handlers which can handle control project sync status
	/// </summary>
    public interface IServiceHandlerWithProjectSyncStatus : JaldeMex.ProcessExpert.CachingBase.ICachable
    {
		/// <summary>
		/// Gets the identifier of ControlProjectRequireUpdate
		/// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name="ControlProjectRequireUpdate")]
        string ControlProjectRequireUpdate { get; }
	}
}
