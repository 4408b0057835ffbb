/*
 * Fault contract derived from ServerInternalFault whose only addition is its own name in the
 * ExportImport contract namespace.
 */
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;

namespace JaldeMex.ProcessExpert.Topology.Commands.ExportImport
{
    [DataContract(Name = "ExportImportFault", Namespace = "JaldeMex.ProcessExpert.Topology.Commands.ExportImport")]
    public class ExportImportFault : ServerInternalFault
    {
    }
}
