/*
 * Extends UpdateRuleableProperty with the Element it applies to, keeping the ruleable, property
 * name and value from that base.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Templatization.Commands
{
    [DataContract(Name="UpdateRuleableMemberProperty", Namespace="JaldeMex.ProcessExpert.Templatization.Commands")]
    public class UpdateRuleableMemberProperty : UpdateRuleableProperty
    {
        #region Properties

        /// <summary>
        /// Null when unset or absent from the message.
        /// </summary>
        [DataMember(Name = "Element")]
        public Element Element { get; set; }

        #endregion
    }
}
