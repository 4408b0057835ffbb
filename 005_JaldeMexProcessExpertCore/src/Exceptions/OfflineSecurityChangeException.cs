/*
 * Declares both a fault contract and the exception it comes from. OfflineSecurityChangeFault adds
 * nothing to ServerInternalFault, and OfflineSecurityChangeException.GenerateFault returns one
 * with the exception's message copied in. Only a message constructor exists.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;

namespace JaldeMex.ProcessExpert.Core.Exceptions
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Core.Exceptions")]
    public class OfflineSecurityChangeFault : ServerInternalFault
    {

    }

    public class OfflineSecurityChangeException : ServerException
    {
        public OfflineSecurityChangeException(string message): base(message)
        {
        }

        public override ServerInternalFault GenerateFault()
        {
            return new OfflineSecurityChangeFault()
            {
                Message = this.Message
            };
        }
    }
}
