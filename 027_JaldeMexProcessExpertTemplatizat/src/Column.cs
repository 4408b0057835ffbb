/*
 * Points at one IRuleable member through a keyed reference, and Table.Columns collects columns of
 * this type. Reload copies the other column's member key by calling UpdateOneToOneRelationship.
 * That call updates the reference and raises a notification only when Update returns true. Any
 * other relationship name is passed to Entity.
 */
#region

using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Data;

#endregion

namespace JaldeMex.ProcessExpert.Templatization
{
        [DataContract(Name = "Column", Namespace = "JaldeMex.ProcessExpert.Templatization")]
        public class Column : Entity
        {
                /// <summary>
                /// Only this reference is serialized; Member reads through it each time.
                /// </summary>
                [DataMember(Name = "Member")] private Reference<IRuleable> _member;

                #region Public Properties

                public IRuleable Member
                {
                        get
                        {
                                return null != _member ? _member.Value : null;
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
                        var c = newValue as Column;
                        if (c != null)
                        {
                                // A source with no member reference has no member key to copy.
                                if (null != c._member)
                                        UpdateOneToOneRelationship("Member", c._member.Key);
                        }
                }

                public override void OnDelete()
                {
                        base.OnDelete();
                }

                public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
                {
                        // The name test ignores case, so "member" also matches, and the raised
                        // event then carries "member" as given.
                        if (String.Compare(relationship, "Member", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                                if (_member.Update(relatedObjectId))
                                {
                                        OnPropertyChanged(new PropertyChangedEventArgs(relationship));
                                }
                                return;
                        }
                        // Names other than Member, null included, fall through to Entity.
                        base.UpdateOneToOneRelationship(relationship, relatedObjectId);
                }
        }
}
