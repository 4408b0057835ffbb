/*
 * Asks for an export, carrying a catalog as XML, over Command<string>.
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
	/// The string type argument sets it apart from the XElement-based import commands below.
	/// </summary>
	[DataContract(Name="Export", Namespace="JaldeMex.ProcessExpert.Templatization.Commands")]
	public class Export : Command<string>
	{
		#region Properties
        
		
		// Common accesssors
        [DataMember(Name = "Catalog")]
        public XElement Catalog { get; set; }
        
		#endregion
    }
}
