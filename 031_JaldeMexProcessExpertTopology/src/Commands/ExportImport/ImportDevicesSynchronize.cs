/*
 * Returns, as an XML element, the device conflicts DomainRoot reports for the named import file;
 * nothing is imported here.
 */
using System.Xml.Linq;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Topology.Commands.ExportImport
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Commands.ExportImport")]
    public class ImportDevicesSynchronize : Command<XElement>
    {
        [DataMember]
        public string File { get; set; }

        public override XElement Handle()
        {
            return DomainRoot.GetDeviceConflicts(File);
        }
    }
}
