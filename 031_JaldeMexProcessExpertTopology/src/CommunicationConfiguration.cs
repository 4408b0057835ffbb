using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Data.Attribute;


namespace JaldeMex.ProcessExpert.Topology
{
	/// <summary>
	/// Communication configuration.
	/// </summary>
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Topology")]
	[Persistible]
	public abstract class CommunicationConfiguration : LogicalConfigurationElement
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CommunicationConfiguration" /> class.
		/// </summary>
		/// <param name="target">The target.</param>
		protected CommunicationConfiguration(PhysicalResource target)
			: base(target)
		{
		}
	}
}
