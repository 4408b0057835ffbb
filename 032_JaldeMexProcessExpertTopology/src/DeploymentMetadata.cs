/*
 * Defines the Entity subtype that DeploymentInfo links to through its Metadata relationship. It
 * declares no data, is not marked IsReference, and forwards all four overrides to Entity
 * unchanged.
 */
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Patterns.Instantiation;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;
using JaldeMex.ProcessExpert.CachingBase;

namespace JaldeMex.ProcessExpert.Topology
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology", Name = "DeploymentMetadata")]
    public class DeploymentMetadata : Entity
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
