/*
 * Exports the topology described by an XML catalog and returns the export as a string; the work is
 * done by DomainRoot.Export, and this command only carries the catalog.
 */
using System.Diagnostics.CodeAnalysis;
using System.Xml.Linq;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Topology.Commands.ExportImport
{
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "To reduce the conflicts between namespace and Type Export.")]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Commands.ExportImport")]
    public class Export : Command<string>
    {
        [DataMember]
        public XElement Catalog { get; set; }

        public override string Handle()
        {
            return DomainRoot.Export(Catalog);
        }
    }
}
