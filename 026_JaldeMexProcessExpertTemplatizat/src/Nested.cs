/*
 * Represents a pin that embeds one side of an interface, with Target being that interface's A or B
 * port. Type and Direction are fixed to Port and Inout in the constructor and again after reading,
 * and Always defaults to Defer. ElementaryDirection combines the directions of the pins in the
 * target port, descending into nested ones. Write stores the target as the interface signature
 * plus the role, and Read opens the interface and picks A or B from that role.
 */
using System;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Externalization;

namespace JaldeMex.ProcessExpert.Templatization
{
    [Persistible(Global = true), DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization")]
    public sealed class Nested : Pin, INested, IExposed<Port>, IRuleable, IBindable
    {
        [Persistent]
        RuleType always;
        [Persistent, DataMember(Name = "Target")]
        Reference<Port> target;

        [DataMember, Persistent]
        public RuleType Always
        {
            get { return always; }
            internal set
            {
                if (always != value)
                {
                    var oldValue = always;
                    always = value;
                    OnModified("Always", value, oldValue);
                }
            }
        }

        [Persistent]
        public Port Target
        {
            get { return target; }
            internal set
            {
                if (target != value)
                {
                    var oldValue = (Port)target;
                    target = value;
                    OnModified("Target", value, oldValue);
                }
            }
        }

        public Port Origin => Target;

        [DataMember]
        public RoleType Role { get { return Target.Role; } internal set { value.Drain(); } }
        [DataMember]
        public Cardinality Cardinality { get { return Target.Cardinality; } internal set { value.Drain(); } }
        /// <summary>
        /// The cast throws when the target port's owner is not an Interface.
        /// </summary>
        [DataMember]
        public Interface Interface { get { return (Interface)Target.Owner; } internal set { value.Drain(); } }

        public DirectionType ElementaryDirection
        {
            get
            {
                // Starting from the enum's zero value, each pin's direction is OR-ed in, so with
                // no pins the result is that zero value; nested pins contribute their own
                // recursive result instead of their fixed Inout.
                var direction = default(DirectionType);
                foreach (var member in Target.Members)
                {
                    var pin = member as Pin;
                    if (pin != null)
                    {
                        var nested = pin as Nested;
                        direction |= nested != null ? nested.ElementaryDirection : pin.Direction;
                    }
                }
                return direction;
            }
        }

        internal Nested()
        {
            Type = CanonicalType.Port;
            Direction = DirectionType.Inout;
            Always = RuleType.Defer;
        }

        /// <summary>
        /// ExposedNested.Explode passes this method to CreateMember as the factory for nested
        /// members.
        /// </summary>
        public ExposedNested ToExposed() => new ExposedNested { Target = this };

        #region Externalization
        public override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.Write("Always", Always);
            writer.WriteFragment<Interface>("Target", Fragment<Interface>.Compose(Target.Interface.Signature, Target.Role), Target.Interface);
        }
        public override void Read(IReader reader)
        {
            base.Read(reader);
            // Reapplied after base.Read so whatever the base read cannot override the fixed type
            // and direction.
            Type = CanonicalType.Port;
            Direction = DirectionType.Inout;
            Always = reader.Read<RuleType>("Always");
            var fragment = reader.ReadFragment<Interface>("Target");
            var target = fragment.Open("Signature = ?", Guid.Parse(fragment.Signature));
            // Any role other than A selects port B; Enum.Parse throws on a name that RoleType does
            // not define.
            Target = (RoleType)Enum.Parse(typeof(RoleType), fragment.Data) == RoleType.A ? target.A : target.B;
        }
        #endregion
    }
}
