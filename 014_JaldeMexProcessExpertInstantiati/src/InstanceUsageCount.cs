/*
 * Specializes UsageCount without adding any fields. Each override just calls its base, so
 * reloading, deletion, flushing and relationship updates behave exactly as in UsageCount.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Data;

namespace JaldeMex.ProcessExpert.Instantiation
{
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Instantiation")]
	public class InstanceUsageCount : UsageCount
	{
		public override void FlushEventsQueue()
		{
			base.FlushEventsQueue();
		}

		public override void Reload(object newValue)
		{
			// Call the base Reload
			base.Reload(newValue);

			// Currently no properties to be reloaded
		}

		public override void OnDelete()
		{
			base.OnDelete();
		}

		public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
		{
			base.UpdateOneToOneRelationship(relationship, relatedObjectId);
		}
	} // class InstanceUsageCount
} // namespace JaldeMex.ProcessExpert.Instantiation
