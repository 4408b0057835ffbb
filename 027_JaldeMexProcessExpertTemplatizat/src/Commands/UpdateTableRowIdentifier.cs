/*
 * Asks to change the identifier of one row in a table, giving the table, the row and the new
 * string.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using JaldeMex.ProcessExpert.Models.CanonicalEntities.Enums;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Templatization.Commands
{
	[DataContract(Name="UpdateTableRowIdentifier", Namespace="JaldeMex.ProcessExpert.Templatization.Commands")]
	public class UpdateTableRowIdentifier : Command
	{
        #region Properties

        /// <summary>
        /// Table and Row travel together, so the receiver gets both the row and the table that
        /// holds it.
        /// </summary>
        [DataMember(Name = "Table")]
        public Table Table { get; set; }

        [DataMember(Name = "Row")]
        public Row Row { get; set; }

        /// <summary>
        /// The new identifier; an omitted value arrives null.
        /// </summary>
        [DataMember(Name="Value")]
        public string Value { get; set; }

		#endregion
    }
}
