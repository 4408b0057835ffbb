/*
 * Imports a file into the target folder through DomainRoot.Import.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Topology.Commands.ExportImport
{
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "To reduce the conflicts between namespace and type Import.")]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Commands.ExportImport")]
    public class Import : Command
    {
        [DataMember]
        public string ImportFile { get; set; }

        public override void Handle()
        {
            // Target is passed with as, so a target that is not a TopologyFolder arrives at
            // DomainRoot as null rather than failing here.
            DomainRoot.Import(ImportFile, Target as TopologyFolder);
        }
    } 
}
