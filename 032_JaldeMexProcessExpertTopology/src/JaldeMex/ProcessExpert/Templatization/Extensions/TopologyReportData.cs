/*
 * Concrete data entity that implements ITopologyReportData and ICachable without adding state; its
 * four overrides only call Entity's versions. IsReference = true in its DataContract makes the
 * serializer keep object identity, so an instance shared in a graph is written once and then
 * referenced.
 */
namespace JaldeMex.ProcessExpert.Templatization.Extensions {
	[System.Runtime.Serialization.DataContract(IsReference = true, Name = "TopologyReportData", Namespace = "JaldeMex.ProcessExpert.Templatization.Extensions")]
	public class TopologyReportData : JaldeMex.ProcessExpert.Data.Entity, JaldeMex.ProcessExpert.Systems.ReportGeneration.ITopologyReportData, JaldeMex.ProcessExpert.CachingBase.ICachable {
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
