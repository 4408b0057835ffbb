using System.Runtime.Serialization;

// NOTE - WARNING! Do not remove the following using statements:
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.ExecutableBaseContract;
using JaldeMex.ProcessExpert.CachingBase;

namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    /// Backing contract class for ServerResource object
    /// </summary>
    [DataContract(Name="ServerResource", Namespace="JaldeMex.ProcessExpert.Topology")]
    public abstract class ServerResource : CommunicationResource , ITopologyEntity , IIdentifiable , ICommunicationMappingServer , ICachable      
    {
        /// <summary>
        /// Backing field for Property Configuration.
        /// </summary>
        ServerLogicalConfiguration _configuration;
        /// <summary>
        /// Unlike most setters here, this one neither compares values nor raises PropertyChanged.
        /// </summary>
        [DataMember(Name="Configuration")]
        public ServerLogicalConfiguration Configuration { 
            get { return _configuration; }
            internal set 
            {
                // No notification is raised, so bindings to Configuration are not refreshed when
                // it changes.
                _configuration = value;
            }
        }


        /// <summary>
        /// Flushes all events that are queued in this object.
        /// </summary>
        public override void FlushEventsQueue()
        {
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
            base.Reload(newValue);
            ServerResource inst= newValue as ServerResource;
            if(inst != null)
            {
                // The copy's object is assigned directly rather than merged field by field, so
                // afterwards both instances point to the same value.
                Configuration = inst.Configuration;
            }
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
            // No relationship of its own; every name is forwarded to CommunicationResource.
            base.UpdateOneToOneRelationship(relationship, relatedObjectId);
        }
    }
}
