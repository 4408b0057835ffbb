/*
 * Exposes a Nested port member inside a Block and can expand it into exposed members for each
 * member of the nested target's port. Explode creates exposed copies of Elementary members and
 * recursively explodes Nested ones, then sets IsExploded. Implode deletes every member except the
 * "$IsConnected" property and clears the flag. Reading stores only the target's identifier, and
 * Rebind later resolves it against a port.
 */
using System.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Externalization;

namespace JaldeMex.ProcessExpert.Templatization
{
    [Persistible(Global = true), DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization")]
    public sealed class ExposedNested : ExposedPortMember, IExposed<Nested>, IExplodable, IBindable
    {
        [Persistent]
        bool exploded;
        [Persistent, DataMember(Name = "Target")]
        Reference<Nested> target;

        public override string Identifier => Target.Identifier;
        /// <summary>
        /// Direction is fixed at Inout; any attempt to set it throws.
        /// </summary>
        public override DirectionType Direction { get { return DirectionType.Inout; } internal set { throw new System.InvalidOperationException(); } }

        [DataMember, Persistent]
        public bool IsExploded
        {
            get { return exploded; }
            internal set
            {
                if (exploded != value)
                {
                    var oldValue = exploded;
                    exploded = value;
                    OnModified("IsExploded", value, oldValue);
                }
            }
        }

        [Persistent]
        public Nested Target
        {
            get { return target; }
            internal set
            {
                if (target != value)
                {
                    var oldValue = (Nested)target;
                    target = value;
                    OnModified("Target", value, oldValue);
                }
            }
        }

        public Port Origin => Target.Origin;

        [DataMember]
        public RoleType Role { get { return Target.Role; } internal set { value.Drain(); } }
        [DataMember]
        public Cardinality Cardinality { get { return Target.Cardinality; } internal set { value.Drain(); } }
        [DataMember]
        public Interface Interface { get { return Target.Interface; } internal set { value.Drain(); } }

        internal ExposedNested() { }

        public void Explode()
        {
            // The guard keeps a second Explode call from adding duplicate members.
            if (IsExploded) return;
            foreach (var member in Target.Target.Members)
            {
                var elementary = member as Elementary;
                // The cast to Block throws InvalidCastException when Owner is another type;
                // members that are neither Elementary nor Nested are skipped.
                if (elementary != null) ((Block)Owner).CreateMember(this, elementary.ToExposed);
                else
                {
                    var nested = member as Nested;
                    // Each nested child is exposed and exploded immediately, so the whole subtree
                    // below Target is expanded in one call.
                    if (nested != null) ((Block)Owner).CreateMember(this, nested.ToExposed).Explode();
                }
            }
            IsExploded = true;
        }
        public void Implode()
        {
            if (!IsExploded) return;
            // ToList snapshots the members so DeleteMember can change Members during the loop; the
            // "$IsConnected" property from SwitchIsConnected survives implosion.
            foreach (var member in Members.Where(m => m.Identifier != "$IsConnected").ToList()) DeleteMember(member);
            IsExploded = false;
        }

        /// <summary>
        /// Filled by Read and consumed by Rebind, so Rebind must run after Read for Target to be
        /// resolved.
        /// </summary>
        internal string TargetIdentifier { get; set; }
        internal override void Rebind(object target)
        {
            // First throws when the port has no Nested member with the stored identifier; the base
            // is then rebound to the resolved target's origin port.
            Target = ((Port)target).Members.OfType<Nested>().First(m => m.Identifier == TargetIdentifier);
            base.Rebind(Target.Origin);
        }

        #region Externalization
        public override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.Write("Exploded", IsExploded);
            // Only the target's identifier is written, matching what Read stores into
            // TargetIdentifier.
            writer.Write("Target", Target.Identifier);
        }
        public override void Read(IReader reader)
        {
            base.Read(reader);
            IsExploded = reader.Read<bool>("Exploded");
            TargetIdentifier = reader.Read<string>("Target");
        }
        #endregion
    }
}
