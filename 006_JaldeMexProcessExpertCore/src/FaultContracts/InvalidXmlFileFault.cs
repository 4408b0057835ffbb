/*
 * A fault contract derived from ServerInternalFault that adds no members of its own.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;

namespace JaldeMex.ProcessExpert.Core.FaultContracts
{
    [DataContract(Name = "InvalidXmlFileFault", Namespace = "JaldeMex.ProcessExpert.Core.FaultContracts")]
    public class InvalidXmlFileFault : ServerInternalFault
    {
    }
}
