/*
 * Imports devices from a file into the target folder through DomainRoot.ImportDevices.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Topology.Commands.ExportImport
{
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "To reduce the conflicts between namespace and type Import.")]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Commands.ExportImport")]
    public class ImportDevices : Command
    {
        [DataMember]
        public string ImportFile { get; set; }

        public override void Handle()
        {
            // A target that is not a folder becomes null through as, and that null goes on to the
            // import call.
            DomainRoot.ImportDevices(ImportFile, Target as TopologyFolder);
        }
    }
}
