// A job the user or the server aborted: the transaction is rolled back and the client gets an
// AbortFault (FaultContracts), which it shows as an abort rather than a failure.
using System;
using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;

namespace JaldeMex.ProcessExpert.FoundationEssentials.Exceptions
{
    public class AbortException : ServerException
    {
        public AbortException()
        {
        }

        public AbortException(string message)
            : base(message)
        {
        }

        public AbortException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        public override ServerInternalFault GenerateFault()
        {
            return new AbortFault { Message = this.Message };
        }
    }
}
