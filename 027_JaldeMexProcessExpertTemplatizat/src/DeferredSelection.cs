/*
 * Extends Element with an alias, a direction and a Selection target, all serialized. Alias raises
 * PropertyChanged only when its text changes, while Direction and Target are stored without
 * notification. Reload runs the Element reload first and then copies the three values from another
 * DeferredSelection. The other overrides simply call Element.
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
        [DataContract(Name = "DeferredSelection", Namespace = "JaldeMex.ProcessExpert.Templatization")]
        public class DeferredSelection : Element, IIdentifiable, IBindable, ICachable
        {
                private string _alias;
                private DirectionType _direction;
                /// <summary>
                /// The target is a direct object, not a keyed Reference, so this class needs no
                /// relationship handling of its own.
                /// </summary>
                private Selection _target;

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
                                        OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Alias"));
                                }
                        }
                }

                [DataMember(Name = "Direction")]
                public virtual DirectionType Direction
                {
                        get { return _direction; }
                        // No event is raised, so a direction change is silent to listeners.
                        internal set { _direction = value; }
                }

                [DataMember(Name = "Target")]
                public virtual Selection Target
                {
                        get { return _target; }
                        internal set { _target = value; }
                }
                #endregion

                public override void FlushEventsQueue()
                {
                        base.FlushEventsQueue();
                }

                public override void Reload(object newValue)
                {
                        base.Reload(newValue);
                        // A null or differently typed argument leaves only the Element reload
                        // applied.
                        var c = newValue as DeferredSelection;
                        if (c != null)
                        {
                                // Only this first assignment can raise an event; the next two are
                                // silent.
                                Alias = c.Alias;
                                Direction = c.Direction;
                                Target = c.Target;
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
