/*
 * Holds a string identifier and a list of string values as a serializable entity. Its setters
 * raise PropertyChanged only when the stored string or list reference changes. Reload copies
 * another Attribute's state into this instance, and the other overrides pass straight to Entity.
 */
#region

using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;

#endregion

namespace JaldeMex.ProcessExpert.Templatization
{
        [DataContract(Name = "Attribute", Namespace = "JaldeMex.ProcessExpert.Templatization")]
        public class Attribute : Entity, IIdentifiable
        {
                private string _identifier;
                private List<string> _values;

                #region Public Properties

                /// <summary>
                /// Only code in this assembly can assign this. The != test uses string value
                /// equality, so assigning an equal string raises no event.
                /// </summary>
                [DataMember(Name = "Identifier")]
                public virtual string Identifier
                {
                        get { return _identifier; }
                        internal set
                        {
                                if (_identifier != value)
                                {
                                        _identifier = value;
                                        OnPropertyChanged(new PropertyChangedEventArgs("Identifier"));
                                }
                        }
                }

                /// <summary>
                /// This is a plain list, not a References collection, so its items are strings with
                /// no relationship tracking.
                /// </summary>
                [DataMember(Name = "Values")]
                public List<string> Values
                {
                        get { return _values; }
                        internal set
                        {
                                // This compares list references, not contents. A new list with the
                                // same items still raises "Values", and adding to the current list
                                // raises nothing here.
                                if (_values != value)
                                {
                                        _values = value;
                                        OnPropertyChanged(new PropertyChangedEventArgs("Values"));
                                }
                        }
                }
                #endregion

                public override void FlushEventsQueue()
                {
                        base.FlushEventsQueue();
                }

                /// <summary>
                /// The values are copied into the existing list, so listeners keep their reference
                /// and no "Values" event fires. If there is no list yet, a new one is set.
                /// </summary>
                public override void Reload(object newValue)
                {
                        base.Reload(newValue);
                        // A null argument, or one of another type, leaves this object with only
                        // the base reload applied.
                        var c = newValue as Attribute;
                        if (c != null)
                        {
                                // Goes through the setter, so an event fires only if the text
                                // differs.
                                Identifier = c.Identifier;
                                // A missing list is created and a null source list copies nothing.
                                // A duplicate string in the source is kept as a duplicate.
                                if (Values == null)
                                        Values = new List<string>();
                                else
                                        Values.Clear();
                                if (c.Values != null)
                                        Values.AddRange(c.Values);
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
