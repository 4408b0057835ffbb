/*
 * Wraps a References collection of AssignedInstances in a data-contract Entity so the whole set
 * can be reached as one object, which Project exposes through InstanceHolder. Flushing, reloading
 * and deleting each cascade into the collection alongside the Entity base call.
 */
using System.ComponentModel;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Data;

namespace JaldeMex.ProcessExpert.Project
{
    [DataContract(Name = "AssignedInstancesHolder", Namespace = "JaldeMex.ProcessExpert.Project")]
    public class AssignedInstancesHolder : Entity
    {
        private References<AssignedInstances> _assignedinstances;
        [DataMember(Name = "AssignedInstances")]
        public References<AssignedInstances> AssignedInstances
        {
            get
            {
                return this._assignedinstances;
            }
            set
            {
                if (this._assignedinstances != value)
                {
                    this._assignedinstances = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("AssignedInstances"));
                }
            }
        }

        #region Override methods
        public override void FlushEventsQueue()
        {
            base.FlushEventsQueue();
            // This runs after the holder's own flush, and the collection must be non-null here.
            this.AssignedInstances.FlushEventsQueue();
        }

        public override void Reload(object newValue)
        {
            base.Reload(newValue);
            AssignedInstancesHolder obj = newValue as AssignedInstancesHolder;
            if (obj != null)
            {
                // ApplyChanges merges the incoming set into the existing collection instead of
                // replacing the collection object, so the AssignedInstances property keeps the
                // same object and raises no change event.
                this.AssignedInstances.ApplyChanges(obj.AssignedInstances);
            }
        }

        public override void OnDelete()
        {
            // The collection's references are cleared before Entity's own delete handling runs.
            this.AssignedInstances.ClearReferences();
            base.OnDelete();
        }

        public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
        {
            base.UpdateOneToOneRelationship(relationship, relatedObjectId);
        }
        #endregion
    }
}
