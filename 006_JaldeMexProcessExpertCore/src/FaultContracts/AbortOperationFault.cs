using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;

namespace JaldeMex.ProcessExpert.Core.FaultContracts
{
    //1834666 Abort Running Procedure
    [DataContract(Name = "AbortOperationFault", Namespace = "JaldeMex.ProcessExpert.Core.FaultContracts")]
    public class AbortOperationFault : ServerInternalFault
    {
    }
}
