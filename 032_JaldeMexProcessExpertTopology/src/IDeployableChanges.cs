/*
 * Exposes one read-only flag that implementers report, serialized under the name IsDeployable.
 */
namespace JaldeMex.ProcessExpert.Topology
{
	public interface IDeployableChanges
	{
		/// <summary>
		/// Gets IsDeployable
		/// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name="IsDeployable")]
        bool IsDeployable { get; }
	}
}
