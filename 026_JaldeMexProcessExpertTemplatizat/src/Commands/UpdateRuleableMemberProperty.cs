using System.Globalization;
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Data;

namespace JaldeMex.ProcessExpert.Templatization.Commands
{
    /// <summary>
    /// Update ruleable property on member.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
    public class UpdateRuleableMemberProperty : UpdateRuleableProperty
    {
        /// <summary>
        /// Gets or sets the element to update.
        /// </summary>
        [DataMember]
        public Element Element { get; set; }

        /// <summary>
        /// Handle the command. Update the property of the base template.
        /// </summary>
        public override void Handle()
        {
            // The runtime type name of the element is put into the method name. For example, a
            // Parameter element with Property "Name" invokes UpdateParameterRuleableName. A null
            // Element throws.
            FoundationUtils.Helper.Invoke(
                Aggregate,
                string.Format(
                    CultureInfo.InvariantCulture,
                    "Update{0}{1}{2}",
                    this.Element.GetType().Name,
                    nameof(Ruleable),
                    Property),
                this.Element,
                Ruleable,
                Value);
        }
    }
}
