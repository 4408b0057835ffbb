/*
 * Exposes a port of a template as a port of its owning block, taking identifier, cardinality,
 * interface and role from the referenced Target. Explode copies the members of the target's Origin
 * onto the owner block as exposed elementary and nested members, and Implode removes them again.
 * IsExploded records which of the two states holds. On persistence the target is saved by
 * identifier only, so after Read the reference stays unresolved until Rebind looks it up in a
 * Template.
 */
using System.Linq;
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Externalization;

namespace JaldeMex.ProcessExpert.Templatization
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization")]
    [Persistible(Global = true)]
    public sealed class ExposedPort : Complex, IExposed<BasePort>, IExplodable, IBindable
    {
        /// <summary>
        /// Backing state for IsExploded; changed only through the property setter, so each change
        /// raises a modification event.
        /// </summary>
        [Persistent]
        private bool _is_exploded;

        [Persistent]
        [DataMember(Name = "Target")]
        private Reference<BasePort> _target;

        #region Identifiable

        public override string Identifier
        {
            get
            {
                // A deferred target reports its Alias when that is not blank or whitespace,
                // otherwise the identifier of the port it defers to.
                var deferred = Target as DeferredPort;
                if (deferred != null)
                {
                    return !string.IsNullOrWhiteSpace(deferred.Alias) ? deferred.Alias : deferred.Target.Identifier;
                }

                return Target.Identifier;
            }
        }
        #endregion

        #region Port

        [DataMember]
        public DirectionType Direction
        {
            // Direction is derived from Role: a Materialization role makes the exposed port an
            // Input, and any other role an Output.
            get { return Role == RoleType.Materialization ? DirectionType.Input : DirectionType.Output; }
            // The getter derives its value from Role; the setter hands the value to Drain and
            // stores nothing in this object. The same pattern is used for the three properties
            // below.
            internal set { value.Drain(); }
        }

        [DataMember]
        public Cardinality Cardinality
        {
            get { return Target.Cardinality; }
            internal set { value.Drain(); }
        }

        [DataMember]
        public Interface Interface
        {
            get { return Target.Interface; }
            internal set { value.Drain(); }
        }

        [DataMember]
        public RoleType Role
        {
            get { return Target.Role; }
            internal set { value.Drain(); }
        }
        #endregion

        #region Exposed

        [DataMember]
        [Persistent]
        public bool IsExploded
        {
            get
            {
                return _is_exploded;
            }
            internal set
            {
                // OnModified is raised only on an actual change, so assigning the current value is
                // silent.
                if (_is_exploded != value)
                {
                    var old_value = _is_exploded;
                    _is_exploded = value;
                    OnModified("IsExploded", value, old_value, true);
                }

            }
        }

        [Persistent]
        public BasePort Target
        {
            get { return (BasePort)_target; }
            internal set
            {
                // Compared and stored as a Reference, and the modification event is raised only
                // when the reference differs.
                if (_target != (Reference<BasePort>)value)
                {
                    BasePort old_value = (BasePort)_target;
                    _target = (Reference<BasePort>)value;
                    OnModified("Target", value, old_value, true);
                }
            }
        }

        public Port Origin
        {
            get { return Target.Origin; }
        }
        #endregion

        #region Construction

        internal ExposedPort()
            : base()
        {
        }

        public void Explode()
        {
            // Calling Explode again is a no-op, so members are not duplicated.
            if (IsExploded)
            {
                return;
            }

            foreach (var member in Origin.Members)
            {
                var elementary = member as Elementary;
                // Members are created on the owning block, which must be a Block or the cast
                // throws. Members that are neither Elementary nor Nested are skipped.
                if (elementary != null)
                {
                    ((Block)Owner).CreateMember<ExposedElementary>(this, elementary.ToExposed);
                }
                else
                {
                    var nested = member as Nested;
                    if (nested != null)
                    {
                        var exposed = ((Block)Owner).CreateMember<ExposedNested>(this, nested.ToExposed);
                        // Nested members are exploded recursively, so the whole member tree of the
                        // origin is exposed.
                        exposed.Explode();
                    }
                }
            }

            IsExploded = true;
        }

        public void Implode()
        {
            if (!IsExploded)
            {
                return;
            }

            // ToList snapshots the members before deletion so the collection is not changed while
            // it is enumerated, and the "$IsConnected" member is kept.
            foreach (var member in Members.Where(m => m.Identifier != "$IsConnected").ToList())
            {
                DeleteMember(member);
            }

            IsExploded = false;
        }
        #endregion

        #region Externalizable Overrides

        public override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.Write("Exploded", IsExploded);
            // Only the identifier is written, not the target itself.
            writer.Write("Target", Target.Identifier);
        }

        public override void Read(IReader reader)
        {
            base.Read(reader);
            IsExploded = reader.Read<bool>("Exploded");
            // The target cannot be resolved while reading, so its identifier is kept here until
            // Rebind.
            TargetIdentifier = reader.Read<string>("Target");
        }
        #endregion
        internal string TargetIdentifier { get; set; }

        internal override void Rebind(object target)
        {
            // First throws if the template has no BasePort with the stored identifier. Target is
            // set before base.Rebind because the origin is taken from it.
            Target = ((Template)target).Elements.OfType<BasePort>().First(m => m.Identifier == TargetIdentifier);

            base.Rebind(Target.Origin);
        }
    }
}
