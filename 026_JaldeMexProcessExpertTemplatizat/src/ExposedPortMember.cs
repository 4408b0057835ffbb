/*
 * Base for exposed port members, giving each a Direction and an optional boolean output property
 * named "$IsConnected". SwitchIsConnected deletes that property when present and otherwise inserts
 * a new visible one at index 0 with the same Owner.
 */
using System.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Data.Attribute;

namespace JaldeMex.ProcessExpert.Templatization
{
    [Persistible(Global = true), DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization")]
    public abstract class ExposedPortMember : Complex
    {
        [DataMember]
        public abstract DirectionType Direction { get; internal set; }

        /// <summary>
        /// Null when the property is absent; the identifier must match "$IsConnected" exactly.
        /// </summary>
        public Property Connected => Members.OfType<Property>().FirstOrDefault(m => m.Identifier == "$IsConnected");

        internal ExposedPortMember() { }

        public void SwitchIsConnected()
        {
            if (Connected != null) DeleteMember(Connected);
            else Members.Insert(0, new Property
            {
                Owner = Owner,
                Complex = this,
                Direction = DirectionType.Output,
                Type = CanonicalType.Boolean,
                Identifier = "$IsConnected",
                IsHidden = false
            });
        }
    }
}
