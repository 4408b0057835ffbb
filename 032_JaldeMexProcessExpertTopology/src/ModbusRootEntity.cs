/*
 * Represents a device I/O root entity that carries no state of its own. Each override forwards
 * straight to DeviceIoRootEntity, so flushing, reloading, deletion and relationship updates follow
 * the base class unchanged. The type is serialized by value under its own contract name.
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

	#region ModbusRootEntity
	[DataContract(IsReference = false, Name = "ModbusRootEntity", Namespace = "JaldeMex.ProcessExpert.Topology")]
	public class ModbusRootEntity : DeviceIoRootEntity, ITopologyEntity, ICachable, IIdentifiable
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
		/// Every relationship name, whatever its case, is handled by DeviceIoRootEntity.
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
