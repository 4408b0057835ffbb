using System;
using System.ComponentModel;
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.CachingBase;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Executable;
using JaldeMex.ProcessExpert.Repository;

namespace JaldeMex.ProcessExpert.Vjc.Executable
{
    /// <summary>
    /// The VjcExecutable class represents the <b>VjcExecutable</b> entity in Operational Intent for Vijeo Citect.
    /// </summary>
    [DataContract(Name = "VjcExecutable", Namespace = "JaldeMex.ProcessExpert.Vjc.Executable")]
    public class VjcExecutable : SupervisionExecutable, ICachable
    {
        /// <summary>
        /// Backing strong field for one to one relationship
        /// </summary>
        [DataMember(Name = "OfsContent")]
        private Reference<LocalContent> _ofscontent;

        /// <summary>
        /// Entity that represents the OFS file.
        /// </summary>
        public LocalContent OfsContent
        {
            get
            {
                // Returns null when no reference object exists, so callers must handle a missing
                // OFS content.
                return _ofscontent == null ? null : _ofscontent.Value;
            }
        }

        public override void FlushEventsQueue()
        {
            base.FlushEventsQueue();
        }

        /// <summary>
        /// The base reload must run before the OfsContent relationship is updated, otherwise the
        /// update acts on an OfsContent instance that is about to be replaced.
        /// </summary>
        public override void Reload (object newValue)
        {
            // This should be invoked first! If not it will use OfsContent instance that would be replaced.
            base.Reload(newValue);

            VjcExecutable source = newValue as VjcExecutable;
            // A value that is not a VjcExecutable leaves the OfsContent relationship unchanged.
            if (source != null && source._ofscontent != null)
            {
                UpdateOneToOneRelationship("OfsContent", source._ofscontent.Key);
            }
        }

        public override void OnDelete ()
        {
            base.OnDelete();
        }

        public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
        {
            // The match is case-insensitive, so any casing of "OfsContent" is handled here and
            // never reaches the base class.
            if (string.Compare(relationship, "OfsContent", StringComparison.OrdinalIgnoreCase) == 0)
            {
                // The property change is raised only when Update reports that the stored reference
                // changed.
                if (_ofscontent == null)
                    _ofscontent = new Reference<LocalContent>(0);
                if (_ofscontent.Update (relatedObjectId))
                {
                    OnPropertyChanged (new PropertyChangedEventArgs (relationship));
                }
                return;
            }

            base.UpdateOneToOneRelationship(relationship, relatedObjectId);
        }
    }
}
