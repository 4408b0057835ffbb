/*
 * Exports devices through DomainRoot.ExportDevices and returns its Result unchanged; the command
 * carries no data of its own, so nothing needs to be set before it runs.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Topology.Commands.ExportImport
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Commands.ExportImport")]
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "To reduce the conflicts between namespace and Type Export.")]
    public class ExportDevices : Command<Result>
    {
        public override Result Handle()
        {
            return DomainRoot.ExportDevices();
        }
    }
}
