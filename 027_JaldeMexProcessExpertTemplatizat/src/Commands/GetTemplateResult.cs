/*
 * Plain data contract, not a command, wrapping one BaseTemplate; GetAndLockTemplate uses it as its
 * type argument.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Templatization.Commands
{
	[DataContract(Name="GetTemplateResult", Namespace="JaldeMex.ProcessExpert.Templatization.Commands")]
	public class GetTemplateResult
	{
        #region Properties

        /// <summary>
        /// Null when unset or absent from the message.
        /// </summary>
        [DataMember(Name = "BaseTemplate")]
		public BaseTemplate BaseTemplate { get; set; }

		#endregion
    }
}
