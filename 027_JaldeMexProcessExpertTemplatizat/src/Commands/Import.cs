/*
 * Asks for an import from a file given as a string, with a flag for the dashboard case, over the
 * non-generic Command.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Templatization.Commands
{
	/// <summary>
	/// Both members are optional on the wire: an absent ImportFile arrives null and an absent
	/// FromServerDashboard arrives false.
	/// </summary>
	[DataContract(Name="Import", Namespace="JaldeMex.ProcessExpert.Templatization.Commands")]
	public class Import : Command
	{
		#region Properties
        
		
		// Common accesssors
        [DataMember(Name = "ImportFile")]
        public string ImportFile { get; set; }
        
		
		// Common accesssors
        [DataMember(Name = "FromServerDashboard")]
        public bool FromServerDashboard { get; set; }

		#endregion
    }
}
