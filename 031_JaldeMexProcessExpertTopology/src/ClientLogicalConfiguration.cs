using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Topology.Transient;


namespace JaldeMex.ProcessExpert.Topology
{
	/// <summary>
	/// Client logical configuration element.
	/// </summary>
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Topology")]
	[Persistible]
	public class ClientLogicalConfiguration : CommunicationConfiguration
{
		/// <summary>
		/// Initializes a new instance of the <see cref="ClientLogicalConfiguration" /> class.
		/// </summary>
		/// <param name="target">The target.</param>
		public ClientLogicalConfiguration(PhysicalResource target)
			: base(target)
		{
		}

		/// <summary>
		/// Determines whether this instance is empty.
		/// </summary>
		/// <param name="mappingInfo">The mapping info.</param>
		/// <returns><c>true</c> if empty; <c>false</c> otherwise.</returns>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "OK")]
		public virtual bool IsEmpty(CommunicationMappingInfo mappingInfo = null)
		{
			// The base configuration has no mappings and always reports empty; subclasses that
			// hold mappings override this.
			return true;
		}
	}
}
