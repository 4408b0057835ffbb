namespace JaldeMex.ProcessExpert.Topology
{
	using System.ComponentModel;
	
	/// <summary>
	/// Defines the basic identity of a topology entity within the Define Resources module
	/// </summary>
    public interface ITopologyEntity : JaldeMex.ProcessExpert.CachingBase.ICachable
    {
		/// <summary>
		/// Gets Identifier
		/// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name="Identifier")]
        string Identifier { get; }
        
		/// <summary>
		/// Gets Description
		/// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name="Description")]
        string Description { get;  }
	}
}
