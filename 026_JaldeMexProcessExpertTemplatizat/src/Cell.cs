/*
 * Persists a single RuleType value as an entity, raising OnModified only when the value changes
 * and writing and reading it under the key "Value"; Delete evicts the entity.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Externalization;

namespace JaldeMex.ProcessExpert.Templatization
{
    [Persistible(Global = true), DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization")]
    public class Cell : Entity
    {
        [Persistent]
        RuleType value;

        [Persistent, DataMember]
        public RuleType Value
        {
            get { return value; }
            internal set
            {
                if (this.value != value)
                {
                    var oldValue = this.value;
                    this.value = value;
                    OnModified("Value", value, oldValue);
                }
            }
        }

        protected internal Cell() { }
        public virtual void Delete() => Evict();
        #region Externalization
        public override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.Write("Value", Value);
        }
        public override void Read(IReader reader)
        {
            base.Read(reader);
            // Reading goes through the setter, so a loaded value that differs from the current one
            // raises OnModified.
            Value = reader.Read<RuleType>("Value");
        }
        #endregion
    }
}
