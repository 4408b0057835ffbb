// A job the user or the server aborted: the transaction is rolled back and the client gets an
// AbortFault, which it shows as an abort rather than a failure.
using System;
using System.Runtime.Serialization;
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

namespace JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts")]
    public class AbortFault : ServerInternalFault
    {
    }
}
