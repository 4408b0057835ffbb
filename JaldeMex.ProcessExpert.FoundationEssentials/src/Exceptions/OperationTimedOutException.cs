// A request to the client (a feedback) that got no answer in time: the job fails and the client
// gets an OperationTimedOutFault (FaultContracts).
using System;
using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;

namespace JaldeMex.ProcessExpert.FoundationEssentials.Exceptions
{
    public class OperationTimedOutException : ServerException
    {
        public OperationTimedOutException()
        {
        }

        public OperationTimedOutException(string message)
            : base(message)
        {
        }

        public OperationTimedOutException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        public override ServerInternalFault GenerateFault()
        {
            return new OperationTimedOutFault { Message = this.Message };
        }
    }
}
