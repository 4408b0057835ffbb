/*
 * A fault contract on ServerInternalFault that adds no members and is serialized under its own
 * name.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;

namespace JaldeMex.ProcessExpert.Core.FaultContracts
{
    [DataContract(Name = "IdentifierNotValidFault", Namespace = "JaldeMex.ProcessExpert.Core.FaultContracts")]
    public class IdentifierNotValidFault : ServerInternalFault
    {
    }
}
