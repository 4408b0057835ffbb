/*
 * Abstract Device subtype that adds no state: each of its four overrides only calls the base
 * implementation, so event flushing, reload, deletion and one-to-one relationship updates behave
 * exactly as they do in Device.
 */
namespace JaldeMex.ProcessExpert.Topology {
	[System.Runtime.Serialization.DataContract(Name = "BaseDeviceIo", Namespace = "JaldeMex.ProcessExpert.Topology")]
	public  abstract   class BaseDeviceIo : Device, JaldeMex.ProcessExpert.Core.ObjectContracts.IIdentifiable, ITemplatizedTopologyEntity, ITopologyEntity, JaldeMex.ProcessExpert.CachingBase.ICachable {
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
