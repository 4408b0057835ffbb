/*
 * Defines an Entity subtype serialized with IsReference=true, so an instance shared within one
 * graph comes back as one object after a round trip. It declares no data, and its four overrides
 * forward to Entity unchanged.
 */
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Patterns.Instantiation;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;
using JaldeMex.ProcessExpert.CachingBase;

namespace JaldeMex.ProcessExpert.Topology
{
    [DataContract(IsReference=true, Namespace = "JaldeMex.ProcessExpert.Topology", Name = "DeploymentFailureLogger")]
    public class DeploymentFailureLogger : Entity
    {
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

		public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
		{
            base.UpdateOneToOneRelationship(relationship, relatedObjectId);
		}
		}
}
