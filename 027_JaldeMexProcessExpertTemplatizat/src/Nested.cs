/*
 * Extends Pin with a RuleType named Always, a role, a cardinality, an interface and a keyed
 * reference to a Port. Always notifies on change, and the Target relationship notifies when its
 * reference's Update returns true; role, cardinality and interface are stored silently. Reload
 * copies Always, then the target key through UpdateOneToOneRelationship, then the three silent
 * values, so listeners see at most those two events, in that order. Other relationship names are
 * handed to Pin.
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
        [DataContract(Name = "Nested", Namespace = "JaldeMex.ProcessExpert.Templatization")]
        public class Nested : Pin, IIdentifiable, IBindable, IRuleable, ICachable
        {
                private RuleType _always;
                private RoleType _role;
                private Cardinality _cardinality;
                private Interface _interface;
                /// <summary>
                /// Serialized as a reference that holds a key; Target resolves it through Value.
                /// </summary>
                [DataMember(Name = "Target")] private Reference<Port> _target;

                #region Public Properties

                [DataMember(Name = "Always")]
                public virtual RuleType Always
                {
                        get { return _always; }
                        // Setting the same rule type again raises nothing.
                        internal set
                        {
                                if (_always != value)
                                {
                                        _always = value;
                                        OnPropertyChanged(new PropertyChangedEventArgs("Always"));
                                }
                        }
                }

                [DataMember(Name = "Role")]
                public RoleType Role
                {
                        get { return _role; }
                        internal set { _role = value; }
                }

                [DataMember(Name = "Cardinality")]
                public Cardinality Cardinality
                {
                        get { return _cardinality; }
                        // There is no change check or event here, unlike Port.Cardinality, which
                        // raises on every assignment.
                        internal set { _cardinality = value; }
                }

                [DataMember(Name = "Interface")]
                public Interface Interface
                {
                        get { return _interface; }
                        internal set { _interface = value; }
                }

                public Port Target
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
                        // A null or non-Nested argument stops after the Pin reload.
                        var c = newValue as Nested;
                        if (c != null)
                        {
                                Always = c.Always;
                                // A source whose _target is null has no target key to copy.
                                if (c._target != null)
                                        UpdateOneToOneRelationship("Target", c._target.Key);
                                Role = c.Role;
                                Cardinality = c.Cardinality;
                                Interface = c.Interface;
                        }
                }

                public override void OnDelete()
                {
                        base.OnDelete();
                }

                public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
                {
                        // Matching ignores case, so "target" is accepted and becomes the event
                        // name as given.
                        if (String.Compare(relationship, "Target", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                                if (_target.Update(relatedObjectId))
                                {
                                        OnPropertyChanged(new PropertyChangedEventArgs(relationship));
                                }
                                return;
                        }
                        // All other names, null included, go to Pin.
                        base.UpdateOneToOneRelationship(relationship, relatedObjectId);
                }
        }
}
