/*
 * Adds one serialized boolean flag, IsSubProjectInclude, to LocalContent and keeps it in step on
 * reload. The setter raises PropertyChanged only when the value actually changes. Reload lets the
 * base class handle the new value first, then copies the flag from it when it is a
 * LocalProjectContent. The remaining overrides pass through to the base.
 */
using System;
using System.Runtime.Serialization;
using System.ComponentModel;

using JaldeMex.ProcessExpert.Repository;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.Vjc.Repository.Utilities;

namespace JaldeMex.ProcessExpert.Vjc.Repository
{
    [DataContract(Name = "LocalProjectContent", Namespace = "JaldeMex.ProcessExpert.Vjc.Repository")]
    public class LocalProjectContent : LocalContent
    {
        /// <summary>
        /// Starts false, so a new instance does not count as a sub-project include until the flag
        /// is set.
        /// </summary>
        private bool _issubprojectinclude = false;

        [DataMember(Name = "IsSubProjectInclude")]
        public bool IsSubProjectInclude
        {
            get { return _issubprojectinclude; }
            set
            {
                // Setting true twice raises the change event only once, on the first switch from
                // false.
                if (!_issubprojectinclude.Equals(value))
                {
                    _issubprojectinclude = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("IsSubProjectInclude"));
                }
            }
        }

        public override void FlushEventsQueue()
        {
            base.FlushEventsQueue();
        }

        public override void Reload(object newValue)
        {
            base.Reload(newValue);

            // A null newValue or one of any other type leaves the flag untouched.
            LocalProjectContent newContent = newValue as LocalProjectContent;
            if (newContent != null)
            {
                this.IsSubProjectInclude = newContent.IsSubProjectInclude;
            }
        }

        public override void OnDelete()
        {
            base.OnDelete();
        }

        public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
        {
            base.UpdateOneToOneRelationship(relationship, relatedObjectId);
        }
    }
}
