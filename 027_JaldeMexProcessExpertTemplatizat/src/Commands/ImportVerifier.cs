/*
 * Sends an XML catalog to be checked before import, over Command<ServerInternalFault>.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using System.Xml.Linq;
using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;

namespace JaldeMex.ProcessExpert.Templatization.Commands
{
	/// <summary>
	/// The type argument is a fault-contract type from the FaultContracts namespace, not a data
	/// type like the other import commands.
	/// </summary>
	[DataContract(Name="ImportVerifier", Namespace="JaldeMex.ProcessExpert.Templatization.Commands")]
	public class ImportVerifier : Command<ServerInternalFault>
	{
		#region Properties
        
		
		// Common accesssors
        [DataMember(Name="Catalog")]
        public XElement Catalog { get; set; }
        
		#endregion
    }
}
