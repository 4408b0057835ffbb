namespace JaldeMex.ProcessExpert.Topology
{
	/// <summary>
	/// Defines the SafeEngine topology entity
	/// </summary>
    public interface ISafeEngine : JaldeMex.ProcessExpert.CachingBase.ICachable
    {
		/// <summary>
		/// Gets EnforceSafetySecurity
		/// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name="EnforceSafetySecurity")]
        bool EnforceSafetySecurity { get; }
        
		/// <summary>
		/// Gets IsSafetyProtected
		/// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name="IsSafetyProtected")]
        bool IsSafetyProtected { get; }
        
		/// <summary>
		/// Gets IsOfflineAndOnlineSafetyPasswordMismatch
		/// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name="IsOfflineAndOnlineSafetyPasswordMismatch")]
        bool IsOfflineAndOnlineSafetyPasswordMismatch { get; }
	}
}
