using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Data.Attribute;


namespace JaldeMex.ProcessExpert.Topology
{
	/// <summary>
	/// Uses to hold CIP client configuration.
	/// </summary>
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Topology")]
	[Persistible]
	public class CipClientConfiguration : ClientLogicalConfiguration
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CipClientConfiguration" /> class.
		/// </summary>
		/// <param name="target">The target.</param>
		public CipClientConfiguration(PhysicalResource target)
			: base(target)
		{
		}
	}
}
