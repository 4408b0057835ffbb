/*
 * Associates a column with one IRuleable member held through a Reference wrapper, which is null
 * when no member is set, so Member then reads as null; externalization writes and reads the member
 * under "Member".
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Externalization;

namespace JaldeMex.ProcessExpert.Templatization
{
    [Persistible(Global = true), DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization")]
    public class Column : Entity
    {
        [Persistent, DataMember(Name = "Member")]
        Reference<IRuleable> member;

        [Persistent]
        public IRuleable Member
        {
            get { return member?.Value; }
            internal set
            {
                // The comparison uses unwrapped values, so assigning the same member again neither
                // replaces the wrapper nor raises OnModified, and assigning null drops the
                // wrapper.
                if (member?.Value != value)
                {
                    var oldValue = member?.Value;
                    member = value == null ? null : new Reference<IRuleable>(value);
                    OnModified("Member", value, oldValue);
                }
            }
        }

        internal Column() { }
        public virtual void Delete() => Evict();
        #region Externalization
        public override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.Write("Member", Member);
        }
        public override void Read(IReader reader)
        {
            base.Read(reader);
            Member = reader.Read<IRuleable>("Member");
        }
        #endregion
    }
}
