/*
 * Abstract TopologyRootEntity subtype with no state. Each override forwards straight to
 * TopologyRootEntity, so this level inherits its Area and Equipments handling, including the
 * Equipments flush, the reload merge and the clear on delete.
 */
namespace JaldeMex.ProcessExpert.Topology {
	[System.Runtime.Serialization.DataContract(Name = "EthernetBaseEntity", Namespace = "JaldeMex.ProcessExpert.Topology")]
	public  abstract   class EthernetBaseEntity : TopologyRootEntity, ITopologyEntity, JaldeMex.ProcessExpert.CachingBase.ICachable, JaldeMex.ProcessExpert.Core.ObjectContracts.IIdentifiable {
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
