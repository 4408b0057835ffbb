// A job's step that waited longer than it may (for a client's answer, for a lock): the job's
// callers catch it to end what they were doing.
using System;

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
    }
}
