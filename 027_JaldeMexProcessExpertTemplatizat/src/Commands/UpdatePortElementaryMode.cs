/*
 * Asks to switch a port elementary's mode, carrying the Port and a flag, over Command<Result>.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Templatization.Commands
{
	/// <summary>
	/// ToDirectMode is a bool, so an omitted value on the wire reads as false.
	/// </summary>
	[DataContract(Name="UpdatePortElementaryMode", Namespace="JaldeMex.ProcessExpert.Templatization.Commands")]
	public class UpdatePortElementaryMode : Command<Result>
	{
		#region Properties
        
		
		// Common accesssors
        [DataMember(Name = "Port")]
        public Port Port { get; set; }
        
		
		// Common accesssors
        [DataMember(Name="ToDirectMode")]
        public bool ToDirectMode { get; set; }
        
		#endregion
    }
}
