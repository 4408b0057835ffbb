using System.Runtime.Serialization;

// NOTE - WARNING! Do not remove the following using statements:
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.ExecutableBaseContract;
using JaldeMex.ProcessExpert.CachingBase;

namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    /// Backing contract class for ClientResource object
    /// </summary>
    [DataContract(Name="ClientResource", Namespace="JaldeMex.ProcessExpert.Topology")]
    public abstract class ClientResource : CommunicationResource , ITopologyEntity , IIdentifiable , ICommunicationMappingClient , ICachable      
    {


        /// <summary>
        /// Flushes all events that are queued in this object.
        /// </summary>
        public override void FlushEventsQueue()
        {
            // Beyond its base it only adds an interface, so there is nothing of its own to flush.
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
            // No fields of its own; the reload is complete once CommunicationResource and its
            // bases have run.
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
            // Every relationship name is forwarded, ending with CommunicationSocket and Parent in
            // the base classes.
            base.UpdateOneToOneRelationship(relationship, relatedObjectId);
        }
    }
}
