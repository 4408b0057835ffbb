/*
 * Represents a client resource that can act as a communication mapping client. It adds no fields
 * of its own. Every override only calls the ClientResource implementation, so flushing, reloading,
 * deletion and relationship updates behave exactly as in the base class. The type is serialized by
 * value.
 */
namespace JaldeMex.ProcessExpert.Topology
{
    using JaldeMex.ProcessExpert.LocalizationService;
    using JaldeMex.ProcessExpert.IsaXml;
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.CachingBase;
    using JaldeMex.ProcessExpert.Core;
    using JaldeMex.ProcessExpert.Core.ObjectContracts;
    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.ExecutableBaseContract;
    using JaldeMex.ProcessExpert.Utility;

	#region Enums

	#endregion

	#region Interfaces

	#endregion

	#region MbTcpClient
	[DataContract(IsReference = false, Name = "MbTcpClient", Namespace = "JaldeMex.ProcessExpert.Topology")]
	public class MbTcpClient : ClientResource, ITopologyEntity, IIdentifiable, ICommunicationMappingClient, ICachable
	{

		#region Instance Variables

		#endregion

		#region Properties

		#endregion

		#region Event Handlers
		public override void FlushEventsQueue()
		{
			base.FlushEventsQueue();
		}

		public override void Reload(object newValue)
		{
			base.Reload(newValue);
		}

		public override void OnDelete()
		{
			base.OnDelete();
		  }

		/// <summary>
		/// With no relationships of its own, every name, such as "Target", is handled by
		/// ClientResource.
		/// </summary>
		public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
		{
			base.UpdateOneToOneRelationship(relationship, relatedObjectId);
		}
		#endregion

		#region Methods

		#endregion

	}
	#endregion


}
