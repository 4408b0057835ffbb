/*
 * A ServerInternalFault subtype with no members of its own, so only its type and contract name set
 * it apart.
 */
namespace JaldeMex.ProcessExpert.Application.FaultContracts
{
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;
    
    [DataContract(Namespace="JaldeMex.ProcessExpert.Application.FaultContracts", Name="ApplicationSizeInstanceLimitReachedFault")]
    public class ApplicationSizeInstanceLimitReachedFault : ServerInternalFault
    { }
}
