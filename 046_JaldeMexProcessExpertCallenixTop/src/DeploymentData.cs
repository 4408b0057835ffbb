using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Data;

namespace JaldeMex.ProcessExpert.Callenix.Topology
{
    /// <summary>
    /// Serialized as its Entity base is (a derived contract must match the base's IsReference).
    /// </summary>
    [DataContract(Name = "DeploymentData", Namespace = "JaldeMex.ProcessExpert.Callenix.Topology")]
    public class DeploymentData : Entity
    {
        /// <summary>
        /// These overrides only forward to Entity and add no behavior of their own.
        /// </summary>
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
