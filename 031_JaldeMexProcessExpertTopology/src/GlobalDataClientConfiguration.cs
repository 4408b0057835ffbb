using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Data.Attribute;


namespace JaldeMex.ProcessExpert.Topology
{
	/// <summary>
	/// Uses to hold global data client configuration.
	/// </summary>
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Topology")]
	[Persistible]
	public class GlobalDataClientConfiguration : ClientLogicalConfiguration
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="GlobalDataClientConfiguration" /> class.
		/// </summary>
		/// <param name="target">The target.</param>
		public GlobalDataClientConfiguration(PhysicalResource target)
			: base(target)
		{
		}
	}
}
