/*
 * Holds one instance key together with a list of facet keys as a data-contract Entity, and raises
 * PropertyChanged whenever either property is assigned a different value. Reload copies both
 * values from another AssignedInstances, and the remaining overrides only defer to Entity.
 * AssignedInstancesHolder keeps these objects in a References collection.
 */
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Collections.Generic;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Application;


namespace JaldeMex.ProcessExpert.Project
{
    [DataContract(Name = "AssignedInstances", Namespace = "JaldeMex.ProcessExpert.Project")]
    public class AssignedInstances : Entity
    {
        private long _instancekey;
        [DataMember(Name = "InstanceKey")]
        public long InstanceKey
        {
            get
            {
                return this._instancekey;
            }
            set
            {
                if (_instancekey != value)
                {
                    this._instancekey = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("InstanceKey"));
                }
            }
        }
        private List<long> _facetkeys;
        [DataMember(Name = "FacetKeys")]
        public List<long> FacetKeys
        {
            get
            {
                return this._facetkeys;
            }
            set
            {
                // The comparison is between list references, not contents, so assigning a new list
                // that holds the same keys still raises the event.
                if (this._facetkeys != value)
                {
                    this._facetkeys = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("FacetKeys"));
                }
            }
        }

        #region Override methods
        public override void FlushEventsQueue()
        {
            base.FlushEventsQueue();
        }

        public override void Reload(object newValue)
        {
            base.Reload(newValue);
            AssignedInstances obj = newValue as AssignedInstances;
            if (obj != null)
            {
                this.InstanceKey = obj.InstanceKey;

                // The existing list is refilled in place, so no FacetKeys notification is raised,
                // and both lists must be non-null; for example, [1, 2] reloaded from [2, 2, 5]
                // becomes [2, 2, 5], with the duplicates kept in order.
                this.FacetKeys.Clear();
                this.FacetKeys.AddRange(obj.FacetKeys);

            }
        }

        public override void OnDelete()
        {
            base.OnDelete();
        }

        public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
        {
            base.UpdateOneToOneRelationship(relationship, relatedObjectId);
        }
        #endregion

    }
}
