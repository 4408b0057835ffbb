/*
 * Adds no data members to ServerInternalFault, so the fault's own type is the only information it
 * carries.
 */
namespace JaldeMex.ProcessExpert.Application.FaultContracts
{
    using System.Runtime.Serialization;
    using FoundationEssentials.FaultContracts;

    [DataContract(Namespace = "JaldeMex.ProcessExpert.Application.FaultContracts")]
    public class ApplicationSizeInstanceLimitReachedFault : ServerInternalFault
    {       
    }
}
