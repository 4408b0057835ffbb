using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;

namespace JaldeMex.ProcessExpert.ExecutableBaseContract
{
	/// <summary>
	/// The server side of a communication mapping (a server resource of the topology).
	/// </summary>
	[DataInterface, Persistible]
	public interface ICommunicationMappingServer : IEntity,
		JaldeMex.ProcessExpert.Data.Externalization.IExternalizable
	{
	}
}
