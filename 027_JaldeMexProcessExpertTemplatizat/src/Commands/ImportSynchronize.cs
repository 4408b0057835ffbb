/*
 * Sends an XML catalog for import synchronization, over Command<List<XElement>>.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using System.Xml.Linq;

namespace JaldeMex.ProcessExpert.Templatization.Commands
{
	/// <summary>
	/// The list-of-XElement type argument pairs a single catalog element sent with a list of
	/// elements.
	/// </summary>
	[DataContract(Name="ImportSynchronize", Namespace="JaldeMex.ProcessExpert.Templatization.Commands")]
	public class ImportSynchronize : Command<List<XElement>>
	{
		#region Properties
        
		
		// Common accesssors
        [DataMember(Name="Catalog")]
        public XElement Catalog { get; set; }
        
		#endregion
    }
}
