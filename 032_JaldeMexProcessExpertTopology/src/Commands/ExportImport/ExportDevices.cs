/*
 * Command parameterised with Result that defines no data members; its contract name alone tells it
 * apart from Export.
 */
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Topology.Commands.ExportImport
{
    [DataContract(Name = "ExportDevices", Namespace = "JaldeMex.ProcessExpert.Topology.Commands.ExportImport")]
    public class ExportDevices : Command<Result>
    {
    }
}
