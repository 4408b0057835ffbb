/*
 * Extends Block with a cardinality, a role and an interface, all serialized. Cardinality raises
 * PropertyChanged on every assignment, even when the new value equals the old one, while Role and
 * Interface are stored silently. Reload copies the three values from another Port after the Block
 * reload, so each reload from a Port raises one "Cardinality" event. The other overrides defer to
 * Block.
 */
#region

using System.ComponentModel;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Core.ObjectContracts;

#endregion

namespace JaldeMex.ProcessExpert.Templatization
{
        [DataContract(Name = "Port", Namespace = "JaldeMex.ProcessExpert.Templatization")]
        public class Port : Block, IIdentifiable
        {
                private Cardinality _cardinality;
                private RoleType _role;
                private Interface _interface;

                #region Public Properties

                [DataMember(Name = "Cardinality")]
                public virtual Cardinality Cardinality
                {
                        get { return _cardinality; }
                        internal set
                        {
                                // Cardinality declares no != operator, and this setter raises its
                                // event on each assignment, equal values included.
                                _cardinality = value;
                                OnPropertyChanged(new PropertyChangedEventArgs("Cardinality"));
                        }
                }

                [DataMember(Name = "Role")]
                public virtual RoleType Role
                {
                        get { return _role; }
                        internal set { _role = value; }
                }

                [DataMember(Name = "Interface")]
                public Interface Interface
                {
                        get { return _interface; }
                        internal set { _interface = value; }
                }
                #endregion

                public override void FlushEventsQueue()
                {
                        base.FlushEventsQueue();
                }

                public override void Reload(object newValue)
                {
                        base.Reload(newValue);
                        // A null or non-Port argument leaves only the Block reload applied.
                        var c = newValue as Port;
                        if (c != null)
                        {
                                Cardinality = c.Cardinality;
                                Role = c.Role;
                                Interface = c.Interface;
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
