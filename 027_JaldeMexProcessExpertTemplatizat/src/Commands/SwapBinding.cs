/*
 * Asks to swap a binding, carrying the Binding, over the non-generic Command.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Templatization.Commands
{
	[DataContract(Name="SwapBinding", Namespace="JaldeMex.ProcessExpert.Templatization.Commands")]
	public class SwapBinding : Command
	{
        #region Properties

        /// <summary>
        /// Null when unset or absent from the incoming message.
        /// </summary>
        [DataMember(Name="Binding")]
        public Binding Binding { get; set; }

		#endregion
    }
}
