/*
 * Abstract EthernetBaseEntity subtype with no fields. Its four life-cycle overrides only call the
 * base implementation, so flushing, reload, deletion and relationship updates come unchanged from
 * EthernetBaseEntity and TopologyRootEntity.
 */
namespace JaldeMex.ProcessExpert.Topology {
	[System.Runtime.Serialization.DataContract(Name = "DeviceIoRootEntity", Namespace = "JaldeMex.ProcessExpert.Topology")]
	public  abstract   class DeviceIoRootEntity : EthernetBaseEntity, ITopologyEntity, JaldeMex.ProcessExpert.CachingBase.ICachable, JaldeMex.ProcessExpert.Core.ObjectContracts.IIdentifiable {
		public override void FlushEventsQueue() {
			base.FlushEventsQueue();
		}
		
		public override void Reload(System.Object newValue) {
			base.Reload(newValue);
		}
		
		public override void OnDelete() {
			base.OnDelete();
		}
		
		public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId) {
			base.UpdateOneToOneRelationship(relationship, relatedObjectId);
		}
	}
}
