/*
 * Fault type for export and import errors, adding no members to the server internal fault.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;

namespace JaldeMex.ProcessExpert.Topology.Commands.ExportImport
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Commands.ExportImport")]
    public class ExportImportFault : ServerInternalFault {}
}
