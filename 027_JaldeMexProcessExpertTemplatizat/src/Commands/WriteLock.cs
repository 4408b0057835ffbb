/*
 * Asks for a write lock, carrying a BaseTemplate in Temporal, over the non-generic Command.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Templatization.Commands
{
	/// <summary>
	/// Temporal is null when unset; it is the only payload beyond what Command declares.
	/// </summary>
	[DataContract(Name="WriteLock", Namespace="JaldeMex.ProcessExpert.Templatization.Commands")]
	public class WriteLock : Command
	{
		#region Properties
        
		
		// Common accesssors
        [DataMember(Name = "Temporal")]
        public BaseTemplate Temporal { get; set; }
        
		#endregion
    }
}
