using System.ComponentModel;
using System.Runtime.Serialization;

// NOTE - WARNING! Do not remove the following using statements:
using JaldeMex.ProcessExpert.Data;

namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    /// Backing contract class for CommunicationSocket object
    /// </summary>
    [DataContract(Name="CommunicationSocket", Namespace="JaldeMex.ProcessExpert.Topology")]
    public abstract class CommunicationSocket : Data.Entity
    {
        /// <summary>
        /// Backing field for Property Number.
        /// </summary>
        int _number;
        [DataMember(Name="Number")]
        public int Number { 
            get { return _number; }
            internal set 
            {
                if (_number != value)
                {
                    _number= value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Number"));
                }
            }
        }

        /// <summary>
        /// Backing field for Property Address.
        /// </summary>
        string _address;
        /// <summary>
        /// String inequality here is ordinal and case-sensitive, so an address that differs only in
        /// letter case counts as a change and raises a notification.
        /// </summary>
        [DataMember(Name="Address")]
        public string Address { 
            get { return _address; }
            internal set 
            {
                if (_address != value)
                {
                    _address= value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Address"));
                }
            }
        }

        /// <summary>
        /// Back-reference contract field for relationship Parent.
        /// </summary>
        [DataMember(Name="Parent")]
        Reference<Device> _parent;
        public Device Parent
        { 
            get
            {
                // A null reference yields a null Parent instead of throwing; this matters when the
                // "Parent" member is absent from the serialized data.
                return _parent != null ? _parent.Value : null;
            }
        }
        
        /// <summary>
        /// Backing field for Property CommunicationResources.
        /// </summary>
        References<CommunicationResource> _communicationresources;
        [DataMember(Name="CommunicationResources")]
        public References<CommunicationResource> CommunicationResources { 
            get { return _communicationresources; }
            internal set 
            {
                if (_communicationresources != value)
                {
                    _communicationresources= value;
                    OnPropertyChanged(new PropertyChangedEventArgs("CommunicationResources"));
                }
            }
        }


        /// <summary>
        /// Flushes all events that are queued in this object.
        /// </summary>
        public override void FlushEventsQueue()
        {
            base.FlushEventsQueue();
            // The base queue is flushed first, then the resource collection's queue. This assumes
            // CommunicationResources is not null; an object deserialized without that member would
            // throw here.
            CommunicationResources.FlushEventsQueue();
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
            CommunicationSocket inst= newValue as CommunicationSocket;
            if(inst != null)
            {
                Number = inst.Number;
                // This reads inst._parent.Key without a null check, so the incoming copy must
                // carry a Parent reference. Routing through UpdateOneToOneRelationship raises
                // "Parent" only when the key actually changes.
                UpdateOneToOneRelationship("Parent", inst._parent.Key);
                // The collection is merged in place instead of replaced, so existing listeners on
                // this collection stay attached.
                CommunicationResources.ApplyChanges(inst.CommunicationResources);
                Address = inst.Address;
            }
        }

        /// <summary>
        /// Implements membuild delete functionality. Override to implement
        /// cleanup when object is going to be removed.
        /// </summary>
        public override void OnDelete()
        {
            // References are cleared before the base delete runs, so the base sees the object
            // already detached from its resources.
            CommunicationResources.ClearReferences();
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
            // The name is matched case-insensitively, so "parent" also selects this relationship.
            // Any other name falls through to the base class.
            if (string.Compare(relationship, "Parent", System.StringComparison.OrdinalIgnoreCase) == 0)
            {
                // The notification is raised with the caller's spelling of the name, which can
                // differ in case from the property name "Parent".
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
