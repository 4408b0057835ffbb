/*
 * Persists a Position for the instance with the given key, together with the same disabled and
 * unlinked filter flags that LinkedInstanceFilterInfo keeps. Every setter changes its field and
 * calls OnModified with the property name, new value and old value, only when the value differs
 * from what is stored. Both constructors assign through these setters, so values that differ from
 * the field defaults are reported as modifications as soon as the object is built.
 */
using System;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Templatization;

namespace JaldeMex.ProcessExpert.Application
{
    [Persistible]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Application")]
    public class LinkedInstancePosition : Entity
    {
        [Persistent]
        private Int64 instanceKey;

        [Persistent]
        private Position position;

        [Persistent]
        private bool isDisabledFiltered;

        [Persistent]
        private bool isUnlinkedFiltered;

        /// <summary>
        /// Chains to the full constructor with both filter flags false; since false is already the
        /// field default, only the key and the position can cause OnModified calls here.
        /// </summary>
        public LinkedInstancePosition(Int64 key, Position position)
            : this(key, position, false, false)
        {
        }

        /// <summary>
        /// Assignments run in a fixed order (key, position, disabled flag, unlinked flag), so any
        /// change notifications raised during construction arrive in that order.
        /// </summary>
        public LinkedInstancePosition(Int64 key, Position position, bool isDisabledFiltered, bool isUnlinkedFiltered)
        {
            this.InstanceKey = key;
            this.Position = position;
            this.IsDisabledFiltered = isDisabledFiltered;
            this.IsUnlinkedFiltered = isUnlinkedFiltered;
        }

        [Persistent]
        [DataMember]
        public Int64 InstanceKey
        {
            get
            {
                return this.instanceKey;
            }
            set
            {
                if (this.instanceKey != value)
                {
                    Int64 oldValue = this.instanceKey;
                    this.instanceKey = value;
                    this.OnModified("InstanceKey", value, oldValue, true);
                }
            }
        }

        [Persistent]
        [DataMember]
        public Position Position
        {
            get
            {
                return this.position;
            }
            set
            {
                // The stored and the new Position are compared with !=; when that comparison says
                // they are equal, the field is left untouched and no change is reported.
                if (this.position != value)
                {
                    Position oldValue = this.position;
                    this.position = value;
                    // The old Position is kept in a local before the field is overwritten, so
                    // OnModified can receive both the new and the previous value.
                    this.OnModified("Position", value, oldValue, true);
                }
            }
        }

        [Persistent]
        [DataMember]
        public bool IsDisabledFiltered
        {
            get
            {
                return this.isDisabledFiltered;
            }
            set
            {
                if (this.isDisabledFiltered != value)
                {
                    bool oldValue = this.isDisabledFiltered;
                    this.isDisabledFiltered = value;
                    this.OnModified("IsDisabledFiltered", value, oldValue, true);
                }
            }
        }

        [Persistent]
        [DataMember]
        public bool IsUnlinkedFiltered
        {
            get
            {
                return this.isUnlinkedFiltered;
            }
            set
            {
                if (this.isUnlinkedFiltered != value)
                {
                    bool oldValue = this.isUnlinkedFiltered;
                    this.isUnlinkedFiltered = value;
                    this.OnModified("IsUnlinkedFiltered", value, oldValue, true);
                }
            }
        }
    }
}
