/*
 * Asks for an attribute update, carrying the new values as a list of strings, over the non-generic
 * Command.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Templatization.Commands
{
	[DataContract(Name="UpdateAttribute", Namespace="JaldeMex.ProcessExpert.Templatization.Commands")]
	public class UpdateAttribute : Command
	{
        #region Properties

        /// <summary>
        /// Null when unset; an empty list and a missing list are distinct on the wire.
        /// </summary>
        [DataMember(Name = "Values")]
        public List<string> Values { get; set; }

		#endregion
    }
}
