/*
 * Data-contract fault that adds no members, so configuration failures are told apart by type
 * alone.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;

namespace JaldeMex.ProcessExpert.Topology
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology")]
    public class ConfigurationFault : ServerInternalFault
    {
    }
}
