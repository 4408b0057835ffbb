/*
 * Asks for a new base template, naming its kind by string, sent over Command<BaseTemplate>.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Templatization.Commands
{
	[DataContract(Name="CreateTemplate", Namespace="JaldeMex.ProcessExpert.Templatization.Commands")]
	public class CreateTemplate : Command<BaseTemplate>
	{
		#region Properties
        
		/// <summary>
		/// A plain string rather than an enum, so any value passes through serialization unchecked.
		/// </summary>
		[DataMember(Name="Type")]
        public string Type { get; set; }

        #endregion   
    }
}
