/*
 * Concrete BaseDeviceIo type that adds no members. Its overrides only call the base, so its
 * behaviour comes from Device, which flushes, merges and clears the built-in communication sockets
 * alongside Equipment.
 */
namespace JaldeMex.ProcessExpert.Topology {
	[System.Runtime.Serialization.DataContract(Name = "EthernetIpDevice", Namespace = "JaldeMex.ProcessExpert.Topology")]
	public class EthernetIpDevice : BaseDeviceIo, JaldeMex.ProcessExpert.Core.ObjectContracts.IIdentifiable, ITemplatizedTopologyEntity, ITopologyEntity, JaldeMex.ProcessExpert.CachingBase.ICachable {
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
