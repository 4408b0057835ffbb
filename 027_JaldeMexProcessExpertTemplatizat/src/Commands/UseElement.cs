/*
 * Asks for an element to be used at a given Position, over the non-generic Command.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Templatization.Commands
{
	/// <summary>
	/// The same Position type as CreateInclude's Position member.
	/// </summary>
	[DataContract(Name="UseElement", Namespace="JaldeMex.ProcessExpert.Templatization.Commands")]
	public class UseElement : Command
	{
		#region Properties
        
		
		// Common accesssors
        [DataMember(Name="Position")]
        public Position Position { get; set; }
        
		#endregion
    }
}
