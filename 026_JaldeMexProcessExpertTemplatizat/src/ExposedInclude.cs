/*
 * Exposes an Include of a template, reading identifier, version, signature and origin through
 * Target. On write, the target is stored as a fragment composed from the owning template's
 * signature and the include's identifier. Reading reverses this by opening the owner by signature
 * and picking its first Include element with that identifier.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Externalization;

namespace JaldeMex.ProcessExpert.Templatization
{
    [Persistible(Global = true), DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization")]
    public sealed class ExposedInclude : Complex, ITemplate, IExposed<Include>
    {
        [Persistent, DataMember(Name = "Target")]
        Reference<Include> target;

        [DataMember]
        public Guid Signature { get { return Target.Signature; } internal set { value.Drain(); } }
        public override string Identifier => Target.Identifier;
        public Version Version => Target.Version;

        [Persistent]
        public Include Target
        {
            get { return target; }
            internal set
            {
                if (target != value)
                {
                    var oldValue = (Include)target;
                    target = value;
                    OnModified("Target", value, oldValue);
                }
            }
        }
        public Template Origin => Target.Origin;

        internal ExposedInclude() { }
        #region Externalization
        public override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.WriteFragment<BaseTemplate>("Target", Fragment<Template>.Compose(Target.Owner.Signature, Target.Identifier), Target.Owner);
        }
        public override void Read(IReader reader)
        {
            base.Read(reader);
            var fragment = reader.ReadFragment<Template>("Target");
            var owner = fragment.Open("Signature = ?", Guid.Parse(fragment.Signature));
            // First throws when the opened template has no Include with the stored identifier.
            Target = owner.Elements.OfType<Include>().First(t => t.Identifier == fragment.Data);
        }
        #endregion
    }
}
