/*
 * An Entity subclass that links a referred entity and a dependent entity through two
 * Reference<Entity> fields and carries a usage description. The reference fields are the
 * serialized members, and the public getters resolve them. Reload copies another container's
 * reference keys and description. UpdateOneToOneRelationship updates the named reference and
 * raises PropertyChanged only when that update reports a change.
 */
using JaldeMex.ProcessExpert.Data;
using System.ComponentModel;
using System.Runtime.Serialization;
namespace JaldeMex.ProcessExpert.Core.DataObjects
{
    [DataContract(Name = "UsageContainer", Namespace = "JaldeMex.ProcessExpert.Core.DataObjects")]
    public partial class UsageContainer : Entity
    {
        private string _usagedescription;

        [DataMember(Name = "UsageDescription")]
        public string UsageDescription
        {
            get { return _usagedescription; }
            // The setter is internal. It skips equal values, since strings compare by value, so
            // PropertyChanged fires only on a real change.
            internal set
            {
                if (_usagedescription != value)
                {
                    _usagedescription = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("UsageDescription"));
                }
            }
        }

        /// <summary>
        /// The DataMember attribute sits on this private field, so the ReferredEntity property
        /// below is not itself serialized.
        /// </summary>
        [DataMember(Name = "ReferredEntity")]
        private Reference<Entity> _referredentity;

        public Entity ReferredEntity
        {
            get
            {
                if (_referredentity != null)
                    return _referredentity.Value;
                return null;
            }
        }

        [DataMember(Name = "DependentEntity")]
        private Reference<Entity> _dependententity;

        public Entity DependentEntity
        {
            get
            {
                if (_dependententity != null)
                    return _dependententity.Value;
                return null;
            }
        }

        public override void FlushEventsQueue()
        {
            base.FlushEventsQueue();
        }

        public override void Reload(object newValue)
        {
            base.Reload(newValue);
            // This runs after base.Reload. When newValue is not a UsageContainer, only the base
            // state is reloaded.
            UsageContainer usageContainer = newValue as UsageContainer;
            if (usageContainer != null)
            {
                UpdateOneToOneRelationship("ReferredEntity", usageContainer._referredentity.Key);
                UpdateOneToOneRelationship("DependentEntity", usageContainer._dependententity.Key);
                // Assigned through the setter so that listeners are notified only if the text
                // differs.
                this.UsageDescription = usageContainer.UsageDescription;
            }
        }

        public override void OnDelete()
        {
            base.OnDelete();
        }
        
        public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
        {
            // Names match case-insensitively, but the raised event carries the name as passed. For
            // example, "referredentity" raises PropertyChanged with that lowercase text.
            if (string.Compare(relationship, "ReferredEntity", System.StringComparison.OrdinalIgnoreCase) == 0)
            {
                if (_referredentity.Update(relatedObjectId))
                    OnPropertyChanged(new PropertyChangedEventArgs(relationship));
            }
            else if (string.Compare(relationship, "DependentEntity", System.StringComparison.OrdinalIgnoreCase) == 0)
            {
                if (_dependententity.Update(relatedObjectId))
                    OnPropertyChanged(new PropertyChangedEventArgs(relationship));
            }
            else
            {
                // Any other relationship name is left to Entity.
                base.UpdateOneToOneRelationship(relationship, relatedObjectId);
            }
        }
    }
}
