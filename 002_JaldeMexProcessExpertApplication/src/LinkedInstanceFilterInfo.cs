/*
 * Stores two persisted filter flags, disabled and unlinked, for the instance with the given key,
 * as an Entity that reports its own changes. Each setter changes the backing field and calls
 * OnModified with the property name, the new value and the old value, but only when the value
 * really differs. Assigning the value a field already holds therefore reports nothing. The
 * constructor assigns through the setters, so its assignments are reported like any later change.
 */
using System;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;

namespace JaldeMex.ProcessExpert.Application
{
    [Persistible]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Application")]
    public class LinkedInstanceFilterInfo : Entity
    {
        [Persistent]
        private Int64 instanceKey;

        [Persistent]
        private bool isDisabledFiltered;

        [Persistent]
        private bool isUnlinkedFiltered;

        /// <summary>
        /// Example: new LinkedInstanceFilterInfo(0, false, false) leaves every field at its default
        /// of 0 or false, so none of the three setters calls OnModified; with key 42 only
        /// InstanceKey reports a change, from 0 to 42.
        /// </summary>
        public LinkedInstanceFilterInfo(Int64 key, bool isDisabledFiltered, bool isUnlinkedFiltered)
        {
            this.InstanceKey = key;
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
                // The equality guard is what keeps repeated assignments of the same key from
                // calling OnModified; note that the new value is passed before the old one.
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
