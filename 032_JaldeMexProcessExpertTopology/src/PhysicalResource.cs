using System.ComponentModel;
using System.Runtime.Serialization;

// NOTE - WARNING! Do not remove the following using statements:
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.CachingBase;
using JaldeMex.ProcessExpert.Core.ObjectContracts;

namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    /// Backing contract class for PhysicalResource object
    /// </summary>
    [DataContract(Name="PhysicalResource", Namespace="JaldeMex.ProcessExpert.Topology")]
    public abstract class PhysicalResource : BaseEntity , ITopologyEntity , ICachable , IIdentifiable      
    {
        /// <summary>
        /// Back-reference contract field for relationship Parent.
        /// </summary>
        [DataMember(Name="Parent")]
        Reference<Equipment> _parent;
        public Equipment Parent
        { 
            get
            {
                // A missing Parent reference yields null rather than throwing.
                return _parent != null ? _parent.Value : null;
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
            PhysicalResource inst= newValue as PhysicalResource;
            if(inst != null)
            {
                // An incoming _parent that is null is skipped, as the Parent getter allows it.
                if (inst._parent != null)
                {
                    UpdateOneToOneRelationship("Parent", inst._parent.Key);
                }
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
            // Subclasses that also handle a relationship named "Parent" must test it before
            // calling this method, because this class consumes that name.
            if (string.Compare(relationship, "Parent", System.StringComparison.OrdinalIgnoreCase) == 0)
            {
                if (_parent.Update(relatedObjectId))
                {
                    OnPropertyChanged(new PropertyChangedEventArgs(relationship));
                }
                return;
            }
            base.UpdateOneToOneRelationship(relationship, relatedObjectId);
        }
    }
}
