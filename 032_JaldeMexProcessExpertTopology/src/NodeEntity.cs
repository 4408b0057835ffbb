using System.ComponentModel;
using System.Runtime.Serialization;

// NOTE - WARNING! Do not remove the following using statements:
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.CachingBase;
using JaldeMex.ProcessExpert.Core.ObjectContracts;

namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    /// Backing contract class for NodeEntity object
    /// </summary>
    [DataContract(Name="NodeEntity", Namespace="JaldeMex.ProcessExpert.Topology")]
    public abstract class NodeEntity : BaseEntity , ITopologyEntity , ICachable , IIdentifiable      
    {
        /// <summary>
        /// Back-reference contract field for relationship ParentFolder.
        /// </summary>
        [DataMember(Name="ParentFolder")]
        Reference<TopologyFolder> _parentfolder;
        public TopologyFolder ParentFolder
        { 
            get
            {
                // Returns null when the folder reference is absent, instead of dereferencing it.
                return _parentfolder != null ? _parentfolder.Value : null;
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
            NodeEntity inst= newValue as NodeEntity;
            if(inst != null)
            {
                // An incoming _parentfolder that is null is skipped; the notification for ParentFolder
                // is raised only when the key changes.
                if (inst._parentfolder != null)
                {
                    UpdateOneToOneRelationship("ParentFolder", inst._parentfolder.Key);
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
            // Names are matched case-insensitively; any name other than ParentFolder is handled by
            // BaseEntity's chain.
            if (string.Compare(relationship, "ParentFolder", System.StringComparison.OrdinalIgnoreCase) == 0)
            {
                if (_parentfolder.Update(relatedObjectId))
                {
                    OnPropertyChanged(new PropertyChangedEventArgs(relationship));
                }
                return;
            }
            base.UpdateOneToOneRelationship(relationship, relatedObjectId);
        }
    }
}
