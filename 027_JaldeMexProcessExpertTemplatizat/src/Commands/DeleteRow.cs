/*
 * Asks to delete a row, carrying only the Table it belongs to; everything else comes from Command.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using JaldeMex.ProcessExpert.Models.CanonicalEntities.Enums;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Templatization.Commands
{
	[DataContract(Name="DeleteRow", Namespace="JaldeMex.ProcessExpert.Templatization.Commands")]
	public class DeleteRow : Command
	{
        #region Properties

        /// <summary>
        /// The table holding the row; null when unset or absent from the message.
        /// </summary>
        [DataMember(Name = "Table")]
        public Table Table { get; set; }

		#endregion
    }
}
