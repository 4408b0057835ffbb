/*
 * Represents a ServiceHandler subtype that can be built from a template and adds no state. Each
 * override forwards to ServiceHandler, so flushing, reloading, deletion and relationship updates
 * follow that class unchanged. The type is serialized by value under its own contract name.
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
    using JaldeMex.ProcessExpert.Utility;

	#region Enums

	#endregion

	#region Interfaces

	#endregion

	#region OfsService
	[DataContract(IsReference = false, Name = "OfsService", Namespace = "JaldeMex.ProcessExpert.Topology")]
	public class OfsService : ServiceHandler, IIdentifiable, ITemplatizedTopologyEntity, ITopologyEntity, ICachable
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

		/// <summary>
		/// No members are copied here, so a reload refreshes only what ServiceHandler handles.
		/// </summary>
		public override void Reload(object newValue)
		{
			base.Reload(newValue);
		}

		public override void OnDelete()
		{
			base.OnDelete();
		  }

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
