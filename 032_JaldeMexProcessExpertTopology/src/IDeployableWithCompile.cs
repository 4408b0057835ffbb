namespace JaldeMex.ProcessExpert.Topology
{
	/// <summary>
	/// Compiles the source code, stores the built information and deploys the project to the controller
	/// </summary>
    public interface IDeployableWithCompile : JaldeMex.ProcessExpert.CachingBase.ICachable
    {
		/// <summary>
		/// Gets the SelectedDataServer
		/// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name="SelectedDataServer")]
        string SelectedDataServer { get; }
	}
}
