using System.ComponentModel;
using System.Runtime.Serialization;

// NOTE - WARNING! Do not remove the following using statements:
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.CachingBase;
using JaldeMex.ProcessExpert.Core.ObjectContracts;

namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    /// Backing contract class for LogicalConfigurationElement object
    /// </summary>
    [DataContract(Name="LogicalConfigurationElement", Namespace="JaldeMex.ProcessExpert.Topology")]
    public abstract class LogicalConfigurationElement : BaseEntity , ITopologyEntity , ICachable , IIdentifiable      
    {
        /// <summary>
        /// Back-reference contract field for relationship Owner.
        /// </summary>
        [DataMember(Name="Owner")]
        Reference<LogicalConfigurationSet> _owner;
        public LogicalConfigurationSet Owner
        { 
            get
            {
                // A null reference yields a null Owner; the Reference also resolves Value itself,
                // which can be null for a key that has not been loaded.
                return _owner != null ? _owner.Value : null;
            }
        }
        
        /// <summary>
        /// Back-reference contract field for relationship Target.
        /// </summary>
        [DataMember(Name="Target")]
        Reference<PhysicalResource> _target;
        public PhysicalResource Target
        { 
            get
            {
                return _target != null ? _target.Value : null;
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
            LogicalConfigurationElement inst= newValue as LogicalConfigurationElement;
            if(inst != null)
            {
                // Both keys are read without a null check, so the incoming copy must carry both
                // the Owner and the Target reference.
                UpdateOneToOneRelationship("Owner", inst._owner.Key);
                // Target is updated after Owner, so a listener reacting to Owner sees the old
                // Target.
                UpdateOneToOneRelationship("Target", inst._target.Key);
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
            // Each relationship is tested in turn and returns once handled, so a name matches at
            // most one branch.
            if (string.Compare(relationship, "Owner", System.StringComparison.OrdinalIgnoreCase) == 0)
            {
                if (_owner.Update(relatedObjectId))
                {
                    OnPropertyChanged(new PropertyChangedEventArgs(relationship));
                }
                return;
            }
            // Target links a logical element to a PhysicalResource; the comparison ignores case,
            // just like Owner.
            if (string.Compare(relationship, "Target", System.StringComparison.OrdinalIgnoreCase) == 0)
            {
                if (_target.Update(relatedObjectId))
                {
                    OnPropertyChanged(new PropertyChangedEventArgs(relationship));
                }
                return;
            }
            base.UpdateOneToOneRelationship(relationship, relatedObjectId);
        }
    }
}
