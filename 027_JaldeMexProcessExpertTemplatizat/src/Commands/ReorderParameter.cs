/*
 * Asks to reorder a parameter, carrying the parameter and a side flag, over the non-generic
 * Command.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Templatization.Commands
{
	[DataContract(Name="ReorderParameter", Namespace="JaldeMex.ProcessExpert.Templatization.Commands")]
	public class ReorderParameter : Command
	{
        #region Properties

        [DataMember(Name = "Source")]
        public Parameter Source { get; set; }

        /// <summary>
        /// A bool, so an omitted value on the wire reads as false.
        /// </summary>
        [DataMember(Name = "IsAfter")]
        public bool IsAfter { get; set; }

		#endregion
    }
}
