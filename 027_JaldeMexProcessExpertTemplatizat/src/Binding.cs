/*
 * Links two IBindable objects, a source and a destination, held as keyed references, and records a
 * BindingType. Reload copies the other binding's reference keys and type. The key changes go
 * through UpdateOneToOneRelationship, which updates the matching reference and raises
 * PropertyChanged named after the relationship only when Update returns true. Relationship names
 * other than Source and Destination go to Entity's handler.
 */
#region

using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Data;

#endregion

namespace JaldeMex.ProcessExpert.Templatization
{
        [DataContract(Name = "Binding", Namespace = "JaldeMex.ProcessExpert.Templatization")]
        public class Binding : Entity
        {
                /// <summary>
                /// Only the reference object is serialized; the Source property resolves it on each
                /// read through Reference.Value.
                /// </summary>
                [DataMember(Name = "Source")] private Reference<IBindable> _source;
                [DataMember(Name = "Destination")] private Reference<IBindable> _destination;
                private BindingType _bindingtype;

                #region Public Properties

                /// <summary>
                /// Returns null when no reference object exists, otherwise whatever the reference's
                /// Value yields.
                /// </summary>
                public IBindable Source
                {
                        get
                        {
                                return null != _source ? _source.Value : null;
                        }
                }

                public IBindable Destination
                {
                        get
                        {
                                return null != _destination ? _destination.Value : null;
                        }
                }

                [DataMember(Name = "BindingType")]
                public BindingType BindingType
                {
                        get { return _bindingtype; }
                        internal set
                        {
                                if (_bindingtype != value)
                                {
                                        _bindingtype = value;
                                        OnPropertyChanged(new PropertyChangedEventArgs("BindingType"));
                                }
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
                        var c = newValue as Binding;
                        if (c != null)
                        {
                                // Source is updated before Destination, then the type is set. Each
                                // step can raise its own event; a null reference on the source
                                // object has no key to copy.
                                if (null != c._source)
                                        UpdateOneToOneRelationship("Source", c._source.Key);
                                if (null != c._destination)
                                        UpdateOneToOneRelationship("Destination", c._destination.Key);
                                BindingType = c.BindingType;
                        }
                }

                public override void OnDelete()
                {
                        base.OnDelete();
                }

                public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
                {
                        // The match ignores case, so "source" or "SOURCE" selects this branch. The
                        // event then carries the name exactly as passed, for example "source"
                        // rather than "Source".
                        if (String.Compare(relationship, "Source", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                                // The notification depends on Update's return value, so an update
                                // that returns false tells no listener.
                                if (_source.Update(relatedObjectId))
                                {
                                        OnPropertyChanged(new PropertyChangedEventArgs(relationship));
                                }
                                // Returning here keeps a handled name away from the base handler.
                                return;
                        }
                        if (String.Compare(relationship, "Destination", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                                if (_destination.Update(relatedObjectId))
                                {
                                        OnPropertyChanged(new PropertyChangedEventArgs(relationship));
                                }
                                return;
                        }
                        // Any other name goes to Entity, including null, since String.Compare
                        // never returns zero for null against "Destination".
                        base.UpdateOneToOneRelationship(relationship, relatedObjectId);
                }
        }
}
