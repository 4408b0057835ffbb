/*
 * Asks to delete a nested item, carrying the nested instance and a Port, over the non-generic
 * Command.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Templatization.Commands
{
	[DataContract(Name="DeleteNested", Namespace="JaldeMex.ProcessExpert.Templatization.Commands")]
	public class DeleteNested : Command
	{
        #region Properties

        /// <summary>
        /// Null when unset or absent from the incoming message.
        /// </summary>
        [DataMember(Name = "Port")]
        public Port Port { get; set; }

        /// <summary>
        /// The nested item to remove, sent with the port above.
        /// </summary>
        [DataMember(Name = "Nested")]
        public Nested Nested { get; set; }

		#endregion
    }
}
