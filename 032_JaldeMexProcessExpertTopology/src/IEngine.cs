namespace JaldeMex.ProcessExpert.Topology
{
	/// <summary>
	/// Defines the command target engine
	/// </summary>
    public interface IEngine : ITopologyEntity, JaldeMex.ProcessExpert.CachingBase.ICachable
    {
		/// <summary>
		/// Gets ControllerSync
		/// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name="ControllerSync")]
        ControllerSync ControllerSync { get; }
        
		/// <summary>
		/// Gets IsOpcProtocolSupported
		/// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name="IsOpcProtocolSupported")]
        bool IsOpcProtocolSupported { get; }
	}
}
