using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Core.DataObjects
{
    /// <summary>
    /// Persisted link recording that DependentEntity uses ReferredEntity, with an optional
    /// description.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Core.DataObjects")]
    [Persistible]
    public class UsageContainer : Entity
    {
        /// <summary>
        /// Goes through the private setters, so each assignment raises OnModified.
        /// </summary>
        public UsageContainer(Entity referredEntity, Entity dependentEntity)
        {
            this.ReferredEntity = referredEntity;
            this.DependentEntity = dependentEntity;
        }

        public UsageContainer(Entity referredEntity, Entity dependentEntity, string usageDescription)
            : this(referredEntity, dependentEntity)
        {
            this.UsageDescription = usageDescription;
        }

        /// <summary>
        /// The field is serialized under the property's name, so the contract name must not change
        /// when the field is renamed.
        /// </summary>
        [Persistent]
        [DataMember(Name = "ReferredEntity")]
        Reference<Entity> bo;
        [Persistent]
        public Entity ReferredEntity
        {
            get { return bo; }
            private set
            {
                // Raises OnModified only when the value really changes, so assigning the same
                // value does not mark the entity modified.
                if (this.bo != value)
                {
                    var old = this.bo;
                    this.bo = value;
                    // Passes the new value before the old value.
                    OnModified("ReferredEntity", value, old, true);
                }
            }
        }

        /// <summary>
        /// Same pattern as bo. Keep the DataMember name stable.
        /// </summary>
        [Persistent]
        [DataMember(Name = "DependentEntity")]
        Reference<Entity> bp;
        [Persistent]
        public Entity DependentEntity
        {
            get { return bp; }
            private set
            {
                if (this.bp != value)
                {
                    var old = this.bp;
                    this.bp = value;
                    OnModified("DependentEntity", value, old, true);
                }
            }
        }

        /// <summary>
        /// This field is persisted but not a DataMember itself. The property below is serialized
        /// instead.
        /// </summary>
        [Persistent]
        string bq;
        [DataMember]
        [Persistent]
        public string UsageDescription
        {
            get { return bq; }
            private set
            {
                // Ordinal string comparison. Null to empty counts as a change.
                if (this.bq != value)
                {
                    var old = this.bq;
                    this.bq = value;
                    OnModified("UsageDescription", value, old, true);
                }
            }
        }
    }
}
