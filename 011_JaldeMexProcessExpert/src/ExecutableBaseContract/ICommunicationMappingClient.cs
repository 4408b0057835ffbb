/*
 * Declares an entity contract, marked as a persistible data interface, that is also externalizable
 * and exposes a read-only client resource identifier.
 */
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;

namespace JaldeMex.ProcessExpert.ExecutableBaseContract
{
	[DataInterface, Persistible]
	public interface ICommunicationMappingClient : IEntity ,
		JaldeMex.ProcessExpert.Data.Externalization.IExternalizable
	{
		/// <summary>
		/// Gets the client resource identifier.
		/// </summary>
		string ClientResourceIdentifier{ get; }
	}
}
