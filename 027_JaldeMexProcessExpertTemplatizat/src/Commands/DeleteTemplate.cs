/*
 * Asks to delete a template, identifying its kind by string, over the non-generic Command.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Templatization.Commands
{
	[DataContract(Name="DeleteTemplate", Namespace="JaldeMex.ProcessExpert.Templatization.Commands")]
	public class DeleteTemplate : Command
	{
        #region Properties

        /// <summary>
        /// Same string shape as CreateTemplate's Type, so both contracts name a template kind the
        /// same way.
        /// </summary>
        [DataMember(Name="Type")]
        public String Type { get; set; }

		#endregion
    }
}
