namespace JaldeMex.ProcessExpert.Topology
{
	/// <summary>
	/// Defines a topology entity which is 'based on' a templatized control module
	/// </summary>
    public interface ITemplatizedTopologyEntity : ITopologyEntity, JaldeMex.ProcessExpert.CachingBase.ICachable
    {
		/// <summary>
		/// Gets ReferenceInstance
		/// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name="ReferenceInstance")]
        TopologyInstance ReferenceInstance { get;  }
	}
}
