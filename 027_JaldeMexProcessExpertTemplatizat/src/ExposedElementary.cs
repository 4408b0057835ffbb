/*
 * Records a CanonicalType on an ExposedPortMember and points at one Elementary object through a
 * keyed reference. When the source has a reference, Reload copies the type and routes the source's
 * key through UpdateOneToOneRelationship. That call updates the local reference and raises a
 * notification named after the relationship only when Update returns true. Other relationship
 * names go to the base class.
 */
#region

using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.CachingBase;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;

#endregion

namespace JaldeMex.ProcessExpert.Templatization
{
        [DataContract(Name = "ExposedElementary", Namespace = "JaldeMex.ProcessExpert.Templatization")]
        public class ExposedElementary : ExposedPortMember, IIdentifiable, IBindable, ICachable
        {
                private CanonicalType _type;
                /// <summary>
                /// Only the reference is serialized; Target resolves it through Reference.Value on
                /// each read.
                /// </summary>
                [DataMember(Name = "Target")] private Reference<Elementary> _target;

                #region Public Properties

                [DataMember(Name = "Type")]
                public CanonicalType Type
                {
                        get { return _type; }
                        // Assignment raises no PropertyChanged, so a type change made by Reload is
                        // silent.
                        internal set { _type = value; }
                }

                public Elementary Target
                {
                        get
                        {
                                return null != _target ? _target.Value : null;
                        }
                }
                #endregion

                public override void FlushEventsQueue()
                {
                        base.FlushEventsQueue();
                }
                public override void Reload(object newValue)
                {
                        base.Reload(newValue);
                        var c = newValue as ExposedElementary;
                        if (c != null)
                        {
                                Type = c.Type;
                                // A source whose _target is null has no target key to copy.
                                if (c._target != null)
                                        UpdateOneToOneRelationship("Target", c._target.Key);
                        }
                }

                public override void OnDelete()
                {
                        base.OnDelete();
                }

                public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
                {
                        // Case is ignored, so "target" matches too, and the event then uses the
                        // name as passed.
                        if (String.Compare(relationship, "Target", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                                if (_target.Update(relatedObjectId))
                                {
                                        OnPropertyChanged(new PropertyChangedEventArgs(relationship));
                                }
                                return;
                        }
                        // Any other name, null included, is left to ExposedPortMember.
                        base.UpdateOneToOneRelationship(relationship, relatedObjectId);
                }
        }
}
