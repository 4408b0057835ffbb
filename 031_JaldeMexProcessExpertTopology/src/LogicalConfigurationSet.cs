/*
 * Holds the logical configuration elements for one piece of equipment and keeps each element's
 * Owner pointing back at this set. Callers see Elements only as a read-only wrapper. They must use
 * the add and remove methods, which change the list and the back-link together. Evict and Read
 * both walk the list to detach or reattach owners, so each element's Owner matches the set it
 * belongs to.
 */
namespace JaldeMex.ProcessExpert.Topology
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.Data.Attribute;
    using JaldeMex.ProcessExpert.Data.Externalization;
    using JaldeMex.ProcessExpert.FoundationUtils;

    /// <summary>
    /// A set of logical configurations. Its serialization follows its base entity's (a derived
    /// data contract can't keep object references when its base doesn't).
    /// </summary>
    [
        Persistible,
        DataContract(Namespace = "JaldeMex.ProcessExpert.Topology")
    ]
    public class LogicalConfigurationSet : BaseEntity
    {
        [Persistent]
        [DataMember(Name = "Target")]
        private Reference<Equipment> target;

        [Persistent]
        [DataMember(Name = "Elements")]
        private References<LogicalConfigurationElement> elements;

        public LogicalConfigurationSet(Equipment target)
        {
            this.Target = target;
            this.Elements = new List<LogicalConfigurationElement>();
        }

        [Persistent]
        public Equipment Target
        {
            get
            {
                return this.target;
            }

            internal set
            {
                if (this.target != value)
                {
                    Equipment oldValue = this.target;
                    this.target = value;
                    this.OnModified(nameof(Target), value, oldValue);
                }
            }
        }
        
        [Persistent]
        [ExposeAsReadOnly]
        public IList<LogicalConfigurationElement> Elements
        {
            get
            {
                // A new read-only wrapper is built on every get, so calling Add or Remove on it
                // throws NotSupportedException; use AddConfigurationElement or
                // RemoveConfigurationElement instead.
                return new ReadOnlyCollection<LogicalConfigurationElement>(this.elements);
            }

            private set
            {
                if (!ReferenceEquals(this.elements, value))
                {
                    IList<LogicalConfigurationElement> oldValue = this.elements;
                    // The incoming list is wrapped in a References collection that is given this
                    // entity and the property name.
                    this.elements = new References<LogicalConfigurationElement>(value, this, nameof(Elements));
                    this.OnModified(nameof(Elements), value, oldValue);
                }
            }
        }

        public void AddConfigurationElement(LogicalConfigurationElement element)
        {
            this.elements.Add(element);
            element.Owner = this;
        }

        public void RemoveConfigurationElement(LogicalConfigurationElement element)
        {
            this.elements.Remove(element);
            // Owner is cleared whether or not the element was found in the list.
            element.Owner = null;
        }
        
        public override void Evict()
        {
            // ToList takes a snapshot, so removing from elements inside the loop does not change
            // the sequence being enumerated. Each element is detached before it is evicted, and
            // the set's own base eviction runs last.
            foreach (var element in this.elements.ToList())
            {
                this.elements.Remove(element);
                element.Owner = null;
                element.Evict();
            }

            base.Evict();
        }

        public override void Read(IReader reader)
        {
            this.Elements = new List<LogicalConfigurationElement>();
            
            base.Read(reader);

            // Replaces the empty placeholder with the collection read under the Elements name.
            this.Elements = reader.ReadCollection<LogicalConfigurationElement>(NameOf(() => this.Elements));
            // An element's own Read restores only Target, so each Owner back-link is set again
            // here.
            this.elements.ForEach(element => element.Owner = this);
        }

        public override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.Write<IList<LogicalConfigurationElement>>(NameOf(() => this.Elements), this.elements);
        }
    }
}
