using System.ComponentModel;
using System.Runtime.Serialization;

// NOTE - WARNING! Do not remove the following using statements:
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.CachingBase;
using JaldeMex.ProcessExpert.Core.ObjectContracts;

namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    /// Backing contract class for CommunicationResource object
    /// </summary>
    [DataContract(Name="CommunicationResource", Namespace="JaldeMex.ProcessExpert.Topology")]
    public abstract class CommunicationResource : PhysicalResource , ITopologyEntity , ICachable , IIdentifiable      
    {
        /// <summary>
        /// Back-reference contract field for relationship CommunicationSocket.
        /// </summary>
        [DataMember(Name="CommunicationSocket")]
        Reference<CommunicationSocket> _communicationsocket;
        public CommunicationSocket CommunicationSocket
        { 
            get
            {
                // The property shares its name with its type; inside this class the bare
                // identifier CommunicationSocket refers to the property.
                return _communicationsocket != null ? _communicationsocket.Value : null;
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
            CommunicationResource inst= newValue as CommunicationResource;
            if(inst != null)
            {
                // Only the socket key is taken from the copy; the socket's own
                // CommunicationResources collection is not touched here.
                UpdateOneToOneRelationship("CommunicationSocket", inst._communicationsocket.Key);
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
            // The name is checked before calling the base, so PhysicalResource's "Parent" still
            // reaches its own handler.
            if (string.Compare(relationship, "CommunicationSocket", System.StringComparison.OrdinalIgnoreCase) == 0)
            {
                if (_communicationsocket.Update(relatedObjectId))
                {
                    OnPropertyChanged(new PropertyChangedEventArgs(relationship));
                }
                return;
            }
            base.UpdateOneToOneRelationship(relationship, relatedObjectId);
        }
    }
}
