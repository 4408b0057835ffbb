using System;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Data.Externalization;

namespace JaldeMex.ProcessExpert.Templatization
{
    /// <summary>
    /// A base class for all templatized entities
    /// </summary>
    [Persistible(Global = true)]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization")]
    public abstract class Element : Entity, IElement
    {
        [Persistent]
        [DataMember(Name = "Owner")]
        private Reference<BaseTemplate> owner;

        /// <summary>
        /// The template this element belongs to.
        /// Can be an instance template for an element template, or a template for an instance.
        /// </summary>
        [Persistent]
        public BaseTemplate Owner
        {
            get { return owner; }
            internal set
            {
                // The owner is compared as a BaseTemplate rather than as a reference wrapper, so
                // assigning the same template again raises no modification.
                if (owner != (BaseTemplate)value)
                {
                    // The previous owner is captured before the field is overwritten so OnModified
                    // receives both the new and the old value.
                    BaseTemplate oldOwner = owner;
                    owner = value;
                    OnModified("Owner", value, oldOwner, true);
                }
            }
        }

        [Persistent]
        private string identifier;

        /// <summary>
        /// An identifier for the element, used to declare the variable name
        /// </summary>
        [Persistent]
        [DataMember]
        public virtual string Identifier
        {
            get { return identifier; }
            internal set
            {
                // Setting an equal identifier is a no-op and raises no modification.
                if (identifier != value)
                {
                    string oldIdentifier = identifier;
                    identifier = value;
                    OnModified("Identifier", value, oldIdentifier, true);
                }
            }
        }

        [Persistent]
        private string description;
        /// <summary>
        /// A description for the element
        /// </summary>
        [Persistent]
        [DataMember]
        public virtual string Description
        {
            get { return description; }
            internal set
            {
                if (description != value)
                {
                    string oldDescription = description;
                    description = value;
                    OnModified("Description", value, oldDescription, true);
                }
            }
        }

        [Persistent]
        private Position position;
        /// <summary>
        /// A position within it's owning template's configuration
        /// </summary>
        [Persistent]
        [DataMember]
        public Position Position
        {
            get { return position; }
            internal set
            {
                if (position != value)
                {
                    Position oldPosition = position;
                    position = value;
                    OnModified("Position", value, oldPosition, true);
                }
            }
        }

        [Persistent]
        private bool isExcluded;

        /// <summary>
        /// Defines whether the variable should be excluded from external consumption.
        /// When true, the variable should not be created, nor configuration 
        /// or other runtime mechanisms enabled for this variable.
        /// </summary>
        [Persistent]
        [DataMember]
        public bool IsExcluded
        {
            get { return isExcluded; }
            internal set
            {
                if (isExcluded != value)
                {
                    bool oldIsExcluded = isExcluded;
                    isExcluded = value;
                    OnModified("IsExcluded", value, oldIsExcluded, true);
                }
            }
        }

        /// <summary>
        /// This flag is neither Persistent nor written by Write, so only data contract
        /// serialization carries it.
        /// </summary>
        private bool canHideOnFilter;
        /// <summary>
        /// Indicates whether the element can be hidden when the view filter is applied
        /// </summary>
        [DataMember]
        public virtual bool CanHideOnFilter
        {
            get { return canHideOnFilter; }
            private set { canHideOnFilter = value; }
        }

        /// <summary>
        /// Needed for serialization
        /// </summary>
        protected internal Element() { }

        /// <summary>
        /// Deleting an element evicts it; subclasses that override this should keep calling the
        /// base to preserve that.
        /// </summary>
        public virtual void Delete()
        {
            Evict();
        }

        /// <summary>
        /// Elements disallow underscores unless a subclass overrides this.
        /// </summary>
        public virtual bool IsUnderscoreAllowed
        {
            get { return false; }
        }

        public Boolean Auto { get; set; }
        public Double X { get; set; }
        public Double Y { get; set; }

        /// <summary>
        /// The base implementation does nothing; subclasses override it to rebind to a target.
        /// </summary>
        internal virtual void Rebind(object target) { }

        /// <summary>
        /// The keys written here must match the keys read back in Read, including "Excluded" for
        /// IsExcluded; renaming one side alone loses that value on load.
        /// </summary>
        public override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.Write("Identifier", Identifier);
            writer.Write("Description", Description);
            writer.Write("Position", Position);
            writer.Write("Excluded", IsExcluded);
            // UI persistent state
            writer.Write("X", X);
            writer.Write("Y", Y);
            writer.Write("Auto", Auto);
        }

        public override void Read(IReader reader)
        {
            base.Read(reader);
            // Reading goes through the internal setters, so each loaded value that differs from
            // the current one raises OnModified just as a user edit would.
            Identifier = reader.Read<String>("Identifier");
            Description = reader.Read<String>("Description");
            // When the stored value lacks a "Position" entry, new Position(true) is the fallback
            // default.
            Position = reader.Read("Position", new Position(true));
            IsExcluded = reader.Read<Boolean>("Excluded");
            // UI persistent state
            X = reader.Read<Double>("X");
            Y = reader.Read<Double>("Y");
            Auto = reader.Read<Boolean>("Auto");
        }
    }
}
