// UsageCount: a persistent counter of how many users an entity has (assignments of an instance).
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Data.Attribute;

namespace JaldeMex.ProcessExpert.Data
{
    [Persistible]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Data")]
    public abstract class UsageCount : Entity
    {
        [Persistent]
        private long value;

        [DataMember]
        [Persistent]
        public long Value
        {
            get
            {
                return this.value;
            }

            private set
            {
                if (this.value != value)
                {
                    var old = this.value;
                    this.value = value;
                    this.OnModified("Value", value, old, true);
                }
            }
        }

        public void RegisterUsageCount()
        {
            this.Value = this.value + 1;
        }

        /// <summary>
        /// One user less; the count never goes below zero.
        /// </summary>
        public void UnregisterUsageCount()
        {
            if (this.value > 0)
            {
                this.Value = this.value - 1;
            }
        }
    }
}
