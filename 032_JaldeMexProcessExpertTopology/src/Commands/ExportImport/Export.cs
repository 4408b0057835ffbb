/*
 * Command, generic over string, whose only data member is an XML catalog element.
 */
using System.Runtime.Serialization;
using System.Xml.Linq;

using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Topology.Commands.ExportImport
{
    [DataContract(Name = "Export", Namespace = "JaldeMex.ProcessExpert.Topology.Commands.ExportImport")]
    public class Export : Command<string>
    {
		private XElement _catalog;
		/// <summary>
		/// XElement implements IXmlSerializable, so the catalog is written as embedded XML and
		/// keeps its structure on the wire.
		/// </summary>
		[DataMember(Name = "Catalog")]
		public XElement Catalog
		{
			get { return _catalog; }
			set { _catalog = value; }
		}

    }
}
