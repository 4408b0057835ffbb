/*
 * Holds a single RuleType value as a serializable entity, and Row.Cells collects cells of this
 * type. Reload copies another Cell's value through the setter, and the other overrides defer to
 * Entity.
 */
#region

using System.ComponentModel;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Data;

#endregion

namespace JaldeMex.ProcessExpert.Templatization
{
        [DataContract(Name = "Cell", Namespace = "JaldeMex.ProcessExpert.Templatization")]
        public class Cell : Entity
        {
                private RuleType _value;

                #region Public Properties

                /// <summary>
                /// The setter is internal, so outside code can read the rule type but not assign
                /// it. Assigning the current value raises no event.
                /// </summary>
                [DataMember(Name = "Value")]
                public RuleType Value
                {
                        get { return _value; }
                        internal set
                        {
                                if (_value != value)
                                {
                                        _value = value;
                                        OnPropertyChanged(new PropertyChangedEventArgs("Value"));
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
                        // A null or non-Cell argument leaves only the base reload applied.
                        var c = newValue as Cell;
                        if (c != null)
                        {
                                // Because this goes through the setter, listeners hear "Value"
                                // only when the rule type differs.
                                Value = c.Value;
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
