/*
 * Command, generic over XElement, that carries an XML catalog element, the same member Export has
 * under the same wire name, Catalog.
 */
using System.Runtime.Serialization;
using System.Xml.Linq;

using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Topology.Commands.ExportImport
{
	 [DataContract(Name = "ImportSynchronize", Namespace = "JaldeMex.ProcessExpert.Topology.Commands.ExportImport")]
    public class ImportSynchronize : Command<XElement>
    {
       private XElement _catalog;
        /// <summary>
        /// XElement implements IXmlSerializable, so the catalog is written as embedded XML rather
        /// than as an escaped string.
        /// </summary>
        [DataMember(Name = "Catalog")]
        public XElement Catalog
        {
            get { return _catalog; }
            set { _catalog = value; }
        }
    }
}
