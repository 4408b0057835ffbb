/*
 * Asks to set one named property of a ruleable to a value; UpdateRuleableMemberProperty derives
 * from it.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Templatization.Commands
{
	[DataContract(Name="UpdateRuleableProperty", Namespace="JaldeMex.ProcessExpert.Templatization.Commands")]
	public class UpdateRuleableProperty : Command
	{
        #region Properties

        /// <summary>
        /// Typed as an interface, so the serializer must resolve the runtime type put here.
        /// </summary>
        [DataMember(Name = "Ruleable")]
		public IRuleable Ruleable { get; set; }

        [DataMember(Name = "Property")]
        public string Property { get; set; }

        /// <summary>
        /// Typed as object, so any value assigned must be of a type the serializer can resolve.
        /// </summary>
        [DataMember(Name = "Value")]
        public object Value { get; set; }

		#endregion
    }
}
