/*
 * Base for a configuration entry that ties a physical resource (Target) to the set that holds it
 * (Owner). Both links are kept in Reference fields. They change only through property setters,
 * which call OnModified with the new and old value and only when the value differs. Read and Write
 * carry Target as a reference. Owner is not written here; the owning set rebuilds it when it reads
 * its elements.
 */
namespace JaldeMex.ProcessExpert.Topology
{
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.Data.Attribute;
    using JaldeMex.ProcessExpert.Data.Externalization;
    using JaldeMex.ProcessExpert.FoundationUtils;

    [
        Persistible,
        DataContract(Namespace = "JaldeMex.ProcessExpert.Topology")
    ]
    public abstract class LogicalConfigurationElement : BaseEntity
    {
        [Persistent]
        [DataMember(Name = "Owner")]
        private Reference<LogicalConfigurationSet> owner;

        [Persistent]
        [DataMember(Name = "Target")]
        private Reference<PhysicalResource> target;

        protected LogicalConfigurationElement(PhysicalResource target)
        {
            this.Target = target;
        }

        [Persistent]
        public LogicalConfigurationSet Owner
        {
            get
            {
                return this.owner;
            }

            // This setter is internal, so only code in this assembly can move an element between
            // sets, for example LogicalConfigurationSet's add, remove, evict and read steps.
            internal set
            {
                if (this.owner != value)
                {
                    LogicalConfigurationSet oldValue = this.owner;
                    this.owner = value;
                    this.OnModified(nameof(Owner), value, oldValue);
                }
            }
        }

        [Persistent]
        public PhysicalResource Target
        {
            get
            {
                return this.target;
            }

            // Because this setter is private, only the constructor and Read can change the target.
            private set
            {
                if (target != value)
                {
                    PhysicalResource oldValue = this.target;
                    target = value;
                    this.OnModified(nameof(Target), value, oldValue);
                }
            }
        }

        public virtual void ApplyTemplate()
        {
        }

        public override void Read(IReader reader)
        {
            base.Read(reader);
            var options = new OptionCollection();
            options.Add(ItemSpecs.Reference);
            this.Target = reader.Read<PhysicalResource>(NameOf(() => this.Target), options);
        }

        public override void Write(IWriter writer)
        {
            base.Write(writer);
            var options = new OptionCollection();
            options.Add(ItemSpecs.Reference);
            writer.Write(NameOf(() => this.Target), this.Target, options);
        }
    }
}
