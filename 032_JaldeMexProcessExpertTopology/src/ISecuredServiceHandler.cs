namespace JaldeMex.ProcessExpert.Topology
{
	/// <summary>
	/// IsProtected and EnforceSecurity are separate flags, so a handler may be protected without
	/// enforcement being required, or the reverse.
	/// </summary>
	public interface ISecuredServiceHandler : JaldeMex.ProcessExpert.CachingBase.ICachable
	{
		/// <summary>
		/// Gets EnforceSecurity
		/// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name="EnforceSecurity")]
        bool EnforceSecurity { get;  }
        
		/// <summary>
		/// Gets wheather Protected or not
		/// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name="IsProtected")]
        bool IsProtected { get;  }

        /// <summary>
        /// Gets ServiceType
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name = "ServiceType")]
        string ServiceType { get; }
	}
}
