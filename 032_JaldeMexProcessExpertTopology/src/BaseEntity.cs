using System.ComponentModel;
using System.Runtime.Serialization;

// NOTE - WARNING! Do not remove the following using statements:
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.CachingBase;
using JaldeMex.ProcessExpert.Core.ObjectContracts;

namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    /// Backing contract class for BaseEntity object
    /// </summary>
    [DataContract(Name="BaseEntity", Namespace="JaldeMex.ProcessExpert.Topology")]
    public abstract class BaseEntity : Data.Entity, ITopologyEntity , ICachable , IIdentifiable      
    {
        /// <summary>
        /// Backing field for Property ShowLock.
        /// </summary>
        bool _showlock;
        /// <summary>
        /// Serialized under the name "ShowLock"; renaming the property is safe, but changing this
        /// name breaks existing serialized data. The setter is internal, so only code in this
        /// assembly or Reload changes it.
        /// </summary>
        [DataMember(Name="ShowLock")]
        public virtual bool ShowLock { 
            get { return _showlock; }
            internal set 
            {
                // The equality check means assigning the same value raises no PropertyChanged, so
                // Reload can copy every field without flooding listeners.
                if (_showlock != value)
                {
                    _showlock= value;
                    OnPropertyChanged(new PropertyChangedEventArgs("ShowLock"));
                }
            }
        }

        /// <summary>
        /// Backing field for Property Identifier.
        /// </summary>
        string _identifier;
        [DataMember(Name="Identifier")]
        public string Identifier { 
            get { return _identifier; }
            internal set 
            {
                if (_identifier != value)
                {
                    _identifier= value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Identifier"));
                }
            }
        }
        
        /// <summary>
        /// Backing field for Property Description.
        /// </summary>
        string _description;
        [DataMember(Name="Description")]
        public string Description { 
            get { return _description; }
            internal set 
            {
                if (_description != value)
                {
                    _description= value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Description"));
                }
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
            // A newValue of another type, or null, makes the cast yield null; then only the base
            // part is reloaded and these fields keep their old values.
            BaseEntity inst= newValue as BaseEntity;
            if(inst != null)
            {
                // Assigning through the setters rather than the backing fields is what makes a
                // reload raise a change notification for each field that actually differs.
                ShowLock= inst.ShowLock;
                Identifier = inst.Identifier;
                Description = inst.Description;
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
            base.UpdateOneToOneRelationship(relationship, relatedObjectId);
        }
    }
}
