using System.ComponentModel;
using System.Runtime.Serialization;

// NOTE - WARNING! Do not remove the following using statements:
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.CachingBase;
using JaldeMex.ProcessExpert.Core.ObjectContracts;

namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    /// Backing contract class for ServiceHandler object
    /// </summary>
    [DataContract(Name="ServiceHandler", Namespace="JaldeMex.ProcessExpert.Topology")]
    public abstract class ServiceHandler : PhysicalResource , IIdentifiable , ITemplatizedTopologyEntity , ITopologyEntity , ICachable      
    {
        /// <summary>
        /// Backing field for Property Engine.
        /// </summary>
        IEngine _engine;
        /// <summary>
        /// Serialized as an interface, so the concrete engine type must be known to the serializer,
        /// or the object graph cannot be read back.
        /// </summary>
        [DataMember(Name="Engine")]
        public IEngine Engine { 
            get { return _engine; }
            internal set 
            {
                // Assigned without a change check or notification, so listeners are not told when
                // Engine is replaced.
                _engine= value;
            }
        }
        
        /// <summary>
        /// Back-reference contract field for relationship ReferenceInstance.
        /// </summary>
        [DataMember(Name="ReferenceInstance")]
        Reference<TopologyInstance> _referenceinstance;
        public TopologyInstance ReferenceInstance
        { 
            get
            {
                return _referenceinstance != null ? _referenceinstance.Value : null;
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
            ServiceHandler inst= newValue as ServiceHandler;
            if(inst != null)
            {
                // The relationship is updated before the engine, when the incoming _referenceinstance
                // is present.
                if (inst._referenceinstance != null)
                {
                    UpdateOneToOneRelationship("ReferenceInstance", inst._referenceinstance.Key);
                }
                // The engine object from the copy is shared rather than cloned.
                Engine = inst.Engine;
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
            // ReferenceInstance is tested first; any other name, such as Parent, goes to
            // PhysicalResource.
            if (string.Compare(relationship, "ReferenceInstance", System.StringComparison.OrdinalIgnoreCase) == 0)
            {
                if (_referenceinstance.Update(relatedObjectId))
                {
                    OnPropertyChanged(new PropertyChangedEventArgs(relationship));
                }
                return;
            }
            base.UpdateOneToOneRelationship(relationship, relatedObjectId);
        }
    }
}
