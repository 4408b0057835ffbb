/*
 * Asks for a base template's state to change to a given StateType, over the non-generic Command.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Templatization.Commands
{
	[DataContract(Name="UpdateBaseTemplateState", Namespace="JaldeMex.ProcessExpert.Templatization.Commands")]
	public class UpdateBaseTemplateState : Command
	{
        #region Properties

        /// <summary>
        /// Holds the target state, of the same type as SaveTemplate's NewState and OldState.
        /// </summary>
        [DataMember(Name = "State")]
        public StateType State { get; set; }

		#endregion
    }
}
