/*
 * Defines two fault contracts on ServerInternalFault: VerifySafetyPasswordsFault, which has no
 * fields of its own, and VerifySafetyPasswordFault, which adds an Operation string. Their wire
 * names differ only by the plural s, so a receiver must match the exact contract name.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;
using System.Runtime.Serialization;
namespace JaldeMex.ProcessExpert.Core.Exceptions
{
    [DataContract(Name = "VerifySafetyPasswordsFault", Namespace = "JaldeMex.ProcessExpert.Core.Exceptions")]
    public partial class VerifySafetyPasswordsFault : ServerInternalFault
    {
    }
    [DataContract(Name = "VerifySafetyPasswordFault", Namespace = "JaldeMex.ProcessExpert.Core.Exceptions")]
    public partial class VerifySafetyPasswordFault : ServerInternalFault
    {
        private string _operation;
        [DataMember(Name = "Operation")]
        public string Operation
        {
            get
            {
                return _operation;
            }
            set
            {
                _operation = value;
            }
        }
    }
}
