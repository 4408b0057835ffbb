using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;
using System.Runtime.Serialization;
namespace JaldeMex.ProcessExpert.Core.Exceptions
{
    [DataContract(Name = "OfflineSecurityChangeFault", Namespace = "JaldeMex.ProcessExpert.Core.Exceptions")]
    public partial class OfflineSecurityChangeFault : ServerInternalFault
    {
    }
}
