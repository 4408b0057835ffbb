/*
 * Sends an XML catalog plus an auto-deferred flag for a template update, over the non-generic
 * Command.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using System.Xml.Linq;

namespace JaldeMex.ProcessExpert.Templatization.Commands
{
	/// <summary>
	/// Same members and wire names as UpdateFolderTemplates, but with no result type argument.
	/// </summary>
	[DataContract(Name="UpdateTemplate", Namespace="JaldeMex.ProcessExpert.Templatization.Commands")]
	public class UpdateTemplate : Command
	{
		#region Properties
        
		
		// Common accesssors
        [DataMember(Name = "Catalog")]
        public XElement Catalog { get; set; }
        
		
		// Common accesssors
        [DataMember(Name = "isAutoDeferred")]
        public bool isAutoDeferred { get; set; }

		#endregion
    }
}
