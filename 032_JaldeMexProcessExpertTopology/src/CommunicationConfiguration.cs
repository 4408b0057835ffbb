using System.Runtime.Serialization;

// NOTE - WARNING! Do not remove the following using statements:
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.CachingBase;
using JaldeMex.ProcessExpert.Core.ObjectContracts;

namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    /// Backing contract class for CommunicationConfiguration object
    /// </summary>
    [DataContract(Name="CommunicationConfiguration", Namespace="JaldeMex.ProcessExpert.Topology")]
    public abstract class CommunicationConfiguration : LogicalConfigurationElement , ITopologyEntity , ICachable , IIdentifiable      
    {


        /// <summary>
        /// Flushes all events that are queued in this object.
        /// </summary>
        public override void FlushEventsQueue()
        {
            // No state of its own; the queue is flushed entirely by LogicalConfigurationElement
            // and its bases.
            base.FlushEventsQueue();
        }
        
        /// <summary>
        /// Initializes the object with a new value. A new value is obtained from
        /// a cache provider and contains the same identity as this instance.
        /// </summary>
        /// <param name="newValue">
        /// New value for the the object. Must contain exactly the same identity as this instance.
        /// </param>
        public override void Reload(object newValue)
        {
            // Owner and Target are reloaded by LogicalConfigurationElement; this class adds no
            // members to copy.
            base.Reload(newValue);
        }

        /// <summary>
        /// Implements membuild delete functionality. Override to implement
        /// cleanup when object is going to be removed.
        /// </summary>
        public override void OnDelete()
        {
            base.OnDelete();
        }

        /// <summary>
        /// Updates one to one relationship with given ID when relationship
        /// with the given name is updated during the actions with
        /// the given relationship partner.
        /// </summary>
        /// <param name="relationship">
        /// Relationship name.
        /// </param>
        /// <param name="relatedObjectId">
        /// Related object ID.
        /// </param>
        public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
        {
            // No relationship of its own, so every name is passed to the base, which handles Owner
            // and Target.
            base.UpdateOneToOneRelationship(relationship, relatedObjectId);
        }
    }
}
