/*
 * Describes a port as a Complex with a direction, a cardinality, an interface, a role, an exploded
 * flag and a keyed reference to a BasePort. Only IsExploded and the Target relationship raise
 * PropertyChanged, each only on a change; the other four properties are assigned silently. Reload
 * copies the five plain values from another ExposedPort and then the target key, which runs
 * through UpdateOneToOneRelationship. Relationship names other than Target are passed to Complex.
 */
#region

using System.ComponentModel;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.CachingBase;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;

#endregion

namespace JaldeMex.ProcessExpert.Templatization
{
        [DataContract(Name = "ExposedPort", Namespace = "JaldeMex.ProcessExpert.Templatization")]
        public class ExposedPort : Complex, IIdentifiable, IBindable, IExplodable, ICachable
        {
                private DirectionType _direction;
                /// <summary>
                /// Cardinality is a struct, so this field holds its own copy and the getter hands
                /// out another copy on each read.
                /// </summary>
                private Cardinality _cardinality;
                private Interface _interface;
                private RoleType _role;
                private bool _isexploded;
                /// <summary>
                /// Only the key-holding reference is serialized; Target reads through it.
                /// </summary>
                [DataMember(Name = "Target")] private Reference<BasePort> _target;

                #region Public Properties

                [DataMember(Name = "Direction")]
                public virtual DirectionType Direction
                {
                        get { return _direction; }
                        internal set { _direction = value; }
                }

                [DataMember(Name = "Cardinality")]
                public Cardinality Cardinality
                {
                        get { return _cardinality; }
                        internal set { _cardinality = value; }
                }

                [DataMember(Name = "Interface")]
                public Interface Interface
                {
                        get { return _interface; }
                        internal set { _interface = value; }
                }

                [DataMember(Name = "Role")]
                public RoleType Role
                {
                        get { return _role; }
                        internal set { _role = value; }
                }

                [DataMember(Name = "IsExploded")]
                public virtual bool IsExploded
                {
                        get { return _isexploded; }
                        // Setting the flag to its current value raises no event.
                        internal set
                        {
                                if (_isexploded != value)
                                {
                                        _isexploded = value;
                                        OnPropertyChanged(new PropertyChangedEventArgs("IsExploded"));
                                }
                        }
                }

                public BasePort Target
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
                        var c = newValue as ExposedPort;
                        if (c != null)
                        {
                                // These four assignments raise no events, so a reload lets
                                // listeners see at most the IsExploded and Target notifications.
                                Direction = c.Direction;
                                Cardinality = c.Cardinality;
                                Interface = c.Interface;
                                Role = c.Role;
                                IsExploded = c.IsExploded;
                                // A source with no target reference has no target key to copy.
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
                        // Case is ignored, so "TARGET" matches, and the event carries that
                        // spelling.
                        if (string.Compare(relationship, "Target", System.StringComparison.OrdinalIgnoreCase) == 0)
                        {
                                // Listeners are notified only when Update returns true.
                                if (_target.Update(relatedObjectId))
                                {
                                        OnPropertyChanged(new PropertyChangedEventArgs(relationship));
                                }
                                return;
                        }
                        // Names other than Target, null included, go to Complex.
                        base.UpdateOneToOneRelationship(relationship, relatedObjectId);
                }
        }
}
