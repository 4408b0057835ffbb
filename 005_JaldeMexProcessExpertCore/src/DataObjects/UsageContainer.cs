/*
 * Persistible entity that records a usage link from a dependent entity to the entity it refers to,
 * with an optional description. The three values are set only through the constructors, because
 * the setters are private. Each setter stores a value only when it differs from the current one,
 * then reports the change through OnModified with the property name, the new value and the old
 * value.
 */
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Core.DataObjects
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Core.DataObjects")]
    [Persistible]
    public class UsageContainer : Entity
    {
        public UsageContainer(Entity referredEntity, Entity dependentEntity)
        {
            this.ReferredEntity = referredEntity;
            this.DependentEntity = dependentEntity;
        }

        /// <summary>
        /// Chains to the two-entity constructor first, so both references are set before the
        /// description. For example, new UsageContainer(a, b, null) raises no description change,
        /// because null equals the field's initial value.
        /// </summary>
        public UsageContainer(Entity referredEntity, Entity dependentEntity, string usageDescription)
            : this(referredEntity, dependentEntity)
        {
            this.UsageDescription = usageDescription;
        }

        /// <summary>
        /// The DataMember name matches the property name, so the serialized field reads as
        /// ReferredEntity although the stored member is a Reference&lt;Entity&gt;.
        /// </summary>
        [Persistent]
        [DataMember(Name = "ReferredEntity")]
        Reference<Entity> referredEntityReference;
        [Persistent]
        public Entity ReferredEntity
        {
            get { return referredEntityReference; }
            private set
            {
                if (this.referredEntityReference != value)
                {
                    var old = this.referredEntityReference;
                    this.referredEntityReference = value;
                    OnModified("ReferredEntity", value, old, true);
                }
            }
        }

        /// <summary>
        /// Same pattern as referredEntityReference. Keep the DataMember name stable.
        /// </summary>
        [Persistent]
        [DataMember(Name = "DependentEntity")]
        Reference<Entity> dependentEntityReference;
        [Persistent]
        public Entity DependentEntity
        {
            get { return dependentEntityReference; }
            private set
            {
                if (this.dependentEntityReference != value)
                {
                    var old = this.dependentEntityReference;
                    this.dependentEntityReference = value;
                    OnModified("DependentEntity", value, old, true);
                }
            }
        }

        [Persistent]
        string usageDescription;
        [DataMember]
        [Persistent]
        public string UsageDescription
        {
            get { return usageDescription; }
            private set
            {
                if (this.usageDescription != value)
                {
                    var old = this.usageDescription;
                    this.usageDescription = value;
                    OnModified("UsageDescription", value, old, true);
                }
            }
        }
    }
}
