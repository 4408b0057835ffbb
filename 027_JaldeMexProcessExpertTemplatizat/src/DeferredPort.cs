/*
 * Extends BasePort with an alias, an ExposedPort target and a DirectionType, all serialized. Alias
 * raises PropertyChanged through the base class only when its text changes, while Target and
 * Direction are assigned without any notification. Reload applies the base reload and then copies
 * all three values from another DeferredPort. The other overrides pass straight to BasePort.
 */
#region

using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.CachingBase;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;

#endregion

namespace JaldeMex.ProcessExpert.Templatization
{
        [DataContract(Name = "DeferredPort", Namespace = "JaldeMex.ProcessExpert.Templatization")]
        public class DeferredPort : BasePort, IIdentifiable, IRuleable, IBindable, ICachable
        {
                private string _alias;
                /// <summary>
                /// Stored as the object itself rather than a keyed Reference, so it never goes
                /// through UpdateOneToOneRelationship.
                /// </summary>
                private ExposedPort _target;
                private DirectionType _direction;

                #region Public Properties

                [DataMember(Name = "Alias")]
                public virtual string Alias
                {
                        get { return _alias; }
                        internal set
                        {
                                if (_alias != value)
                                {
                                        _alias = value;
                                        // Calling base.OnPropertyChanged runs BasePort's
                                        // implementation directly and bypasses any override of
                                        // OnPropertyChanged in a subclass.
                                        base.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Alias"));
                                }
                        }
                }

                [DataMember(Name = "Target")]
                public virtual ExposedPort Target
                {
                        get { return _target; }
                        internal set { _target = value; }
                }

                [DataMember(Name = "Direction")]
                public virtual DirectionType Direction
                {
                        get { return _direction; }
                        internal set { _direction = value; }
                }
                #endregion

                public override void FlushEventsQueue()
                {
                        base.FlushEventsQueue();
                }

                public override void Reload(object newValue)
                {
                        base.Reload(newValue);
                        // A null or non-DeferredPort argument stops after the base reload.
                        var c = newValue as DeferredPort;
                        if (c != null)
                        {
                                Alias = c.Alias;
                                Target = c.Target;
                                // The Target and Direction changes made here raise no event,
                                // unlike Alias above.
                                Direction = c.Direction;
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
