/*
 * Abstract Equipment subtype with no state of its own; FlushEventsQueue, Reload, OnDelete and
 * UpdateOneToOneRelationship each just forward to Equipment, so every behaviour of a Bus comes
 * from that base.
 */
namespace JaldeMex.ProcessExpert.Topology {
	[System.Runtime.Serialization.DataContract(Name = "Bus", Namespace = "JaldeMex.ProcessExpert.Topology")]
	public  abstract   class Bus : Equipment, JaldeMex.ProcessExpert.Core.ObjectContracts.IIdentifiable, ITemplatizedTopologyEntity, ITopologyEntity, JaldeMex.ProcessExpert.CachingBase.ICachable {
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
