using System.ComponentModel;
using System.Runtime.Serialization;

// NOTE - WARNING! Do not remove the following using statements:
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.CachingBase;

namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    /// Backing contract class for Equipment object
    /// </summary>
    [DataContract(Name="Equipment", Namespace="JaldeMex.ProcessExpert.Topology")]
    public abstract class Equipment : BaseEntity , IIdentifiable , ITemplatizedTopologyEntity , ITopologyEntity , ICachable      
    {
        /// <summary>
        /// Backing field for Property HardwareReferenceTag.
        /// </summary>
        string _hardwarereferencetag;
        [DataMember(Name="HardwareReferenceTag")]
        public string HardwareReferenceTag { 
            get { return _hardwarereferencetag; }
            internal set 
            {
                if (_hardwarereferencetag != value)
                {
                    _hardwarereferencetag= value;
                    OnPropertyChanged(new PropertyChangedEventArgs("HardwareReferenceTag"));
                }
            }
        }

        /// <summary>
        /// Backing field for Property Area.
        /// </summary>
        string _area;
        [DataMember(Name="Area")]
        public string Area { 
            get { return _area; }
            internal set 
            {
                if (_area != value)
                {
                    _area= value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Area"));
                }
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
        /// Backing field for Property Children.
        /// </summary>
        References<Equipment> _children;
        /// <summary>
        /// Replacing the collection instance raises "Children", but changes made inside the
        /// collection go through the collection's own events.
        /// </summary>
        [DataMember(Name="Children")]
        public References<Equipment> Children { 
            get { return _children; }
            internal set 
            {
                if (_children != value)
                {
                    _children= value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Children"));
                }
            }
        }

        /// <summary>
        /// Back-reference contract field for relationship RootEntity.
        /// </summary>
        [DataMember(Name="RootEntity")]
        Reference<TopologyRootEntity> _rootentity;
        public TopologyRootEntity RootEntity
        { 
            get
            {
                return _rootentity != null ? _rootentity.Value : null;
            }
        }

        /// <summary>
        /// Back-reference contract field for relationship PhysicalConfiguration.
        /// </summary>
        [DataMember(Name="PhysicalConfiguration")]
        Reference<LogicalConfigurationSet> _physicalconfiguration;
        public LogicalConfigurationSet PhysicalConfiguration
        { 
            get
            {
                return _physicalconfiguration != null ? _physicalconfiguration.Value : null;
            }
        }
        
        /// <summary>
        /// Backing field for Property PhysicalResources.
        /// </summary>
        References<PhysicalResource> _physicalresources;
        [DataMember(Name="PhysicalResources")]
        public References<PhysicalResource> PhysicalResources { 
            get { return _physicalresources; }
            internal set 
            {
                if (_physicalresources != value)
                {
                    _physicalresources= value;
                    OnPropertyChanged(new PropertyChangedEventArgs("PhysicalResources"));
                }
            }
        }


        /// <summary>
        /// Flushes all events that are queued in this object.
        /// </summary>
        public override void FlushEventsQueue()
        {
            base.FlushEventsQueue();
            // Both collections are flushed after the base queue; each must be non-null, or
            // flushing throws.
            Children.FlushEventsQueue();
            PhysicalResources.FlushEventsQueue();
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
            Equipment inst= newValue as Equipment;
            if(inst != null)
            {
                HardwareReferenceTag = inst.HardwareReferenceTag;
                // This reads three reference keys with no null check; a copy missing any of
                // ReferenceInstance, RootEntity or PhysicalConfiguration throws part-way, leaving
                // earlier fields already updated.
                UpdateOneToOneRelationship("ReferenceInstance", inst._referenceinstance.Key);
                // The children are merged in place instead of the collection being swapped, so the
                // Children notification from the setter is not raised.
                Children.ApplyChanges(inst.Children);
                UpdateOneToOneRelationship("RootEntity", inst._rootentity.Key);
                UpdateOneToOneRelationship("PhysicalConfiguration", inst._physicalconfiguration.Key);
                PhysicalResources.ApplyChanges(inst.PhysicalResources);
                // Area is assigned last, so Area listeners see the new relationships and
                // collections already in place.
                Area = inst.Area;
            }
        }

        /// <summary>
        /// Implements membuild delete functionality. Override to implement
        /// cleanup when object is going to be removed.
        /// </summary>
        public override void OnDelete()
        {
            // Both collections are detached before the base delete runs, which keeps the base from
            // seeing live child links.
            Children.ClearReferences();
            PhysicalResources.ClearReferences();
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
            // The three relationships are tested in order, each ignoring case, and each returns
            // once handled. Any other name, such as ParentFolder is not, goes to BaseEntity.
            if (string.Compare(relationship, "ReferenceInstance", System.StringComparison.OrdinalIgnoreCase) == 0)
            {
                if (_referenceinstance.Update(relatedObjectId))
                {
                    OnPropertyChanged(new PropertyChangedEventArgs(relationship));
                }
                return;
            }
            if (string.Compare(relationship, "RootEntity", System.StringComparison.OrdinalIgnoreCase) == 0)
            {
                if (_rootentity.Update(relatedObjectId))
                {
                    OnPropertyChanged(new PropertyChangedEventArgs(relationship));
                }
                return;
            }
            if (string.Compare(relationship, "PhysicalConfiguration", System.StringComparison.OrdinalIgnoreCase) == 0)
            {
                if (_physicalconfiguration.Update(relatedObjectId))
                {
                    OnPropertyChanged(new PropertyChangedEventArgs(relationship));
                }
                return;
            }
            base.UpdateOneToOneRelationship(relationship, relatedObjectId);
        }
    }
}
