/*
 * Asks to fetch and lock a template, with one flag, over Command<GetTemplateResult>.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Templatization.Commands
{
	/// <summary>
	/// GetTemplateResult, declared below, is the type argument; Edit defaults to false when unset.
	/// </summary>
	[DataContract(Name="GetAndLockTemplate", Namespace="JaldeMex.ProcessExpert.Templatization.Commands")]
	public class GetAndLockTemplate : Command<GetTemplateResult>
	{
		#region Properties
        
		
		// Common accesssors
        [DataMember(Name = "Edit")]
        public bool Edit { get; set; }
        
		#endregion
    }
}
