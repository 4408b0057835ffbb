/*
 * Concrete DeviceIoRootEntity with no members of its own. Each override delegates upward, ending
 * in TopologyRootEntity's handling of Area and the Equipments references, which must be non-null
 * for flush, reload and delete.
 */
namespace JaldeMex.ProcessExpert.Topology {
	[System.Runtime.Serialization.DataContract(Name = "EthernetIpDeviceRootEntity", Namespace = "JaldeMex.ProcessExpert.Topology")]
	public class EthernetIpDeviceRootEntity : DeviceIoRootEntity, ITopologyEntity, JaldeMex.ProcessExpert.CachingBase.ICachable, JaldeMex.ProcessExpert.Core.ObjectContracts.IIdentifiable {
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
