/*
 * Returns, as an XML element, the conflicts DomainRoot reports for an import catalog; it only
 * reads them and imports nothing.
 */
using System.Xml.Linq;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Topology.Commands.ExportImport
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Commands.ExportImport")]
    public class ImportSynchronize : Command<XElement>
    {
        [DataMember]
        public XElement Catalog { get; set; }

        public override XElement Handle()
        {
            return DomainRoot.Conflicts(Catalog);
        }
    }
}
