/*
 * Asks to reorder a column in a table, carrying the table, the column and a side flag.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Templatization.Commands
{
	[DataContract(Name="ReorderColumn", Namespace="JaldeMex.ProcessExpert.Templatization.Commands")]
	public class ReorderColumn : Command
	{
        #region Properties

        /// <summary>
        /// The table that contains the column.
        /// </summary>
        [DataMember(Name = "Table")]
        public Table Table { get; set; }

        [DataMember(Name = "Source")]
        public Column Source { get; set; }

        /// <summary>
        /// Defaults to false when unset or absent from the message.
        /// </summary>
        [DataMember(Name = "IsAfter")]
        public bool IsAfter { get; set; }

		#endregion
    }
}
