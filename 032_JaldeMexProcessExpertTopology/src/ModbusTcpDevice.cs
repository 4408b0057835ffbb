/*
 * Represents a device I/O entity that can be built from a template and adds no fields. Each
 * override only calls BaseDeviceIo, so a reload copies only what the base class copies and a
 * deletion clears only base references. The type is serialized by value under its own contract
 * name.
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

	#region ModbusTcpDevice
	[DataContract(IsReference = false, Name = "ModbusTcpDevice", Namespace = "JaldeMex.ProcessExpert.Topology")]
	public class ModbusTcpDevice : BaseDeviceIo, IIdentifiable, ITemplatizedTopologyEntity, ITopologyEntity, ICachable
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
		/// Only base state is reloaded, since this type has no members of its own to copy.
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
