/*
 * Carries a server job's failure as an exception that turns itself into a fault for the client.
 * GenerateFault is the conversion point: the base class builds a ServerInternalFault holding only
 * the message. Each subclass overrides it to build its own fault subtype. A caller that catches
 * ServerException and calls GenerateFault therefore gets the most specific fault without testing
 * the exception's type.
 */
using System;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;

namespace JaldeMex.ProcessExpert.FoundationEssentials.Exceptions
{
    /// <summary>
    /// A failure of a server job that the client is told about through the fault it generates.
    /// </summary>
    public class ServerException : Exception
    {
        public ServerException()
        {
        }

        public ServerException(string message)
            : base(message)
        {
        }

        public ServerException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        public virtual ServerInternalFault GenerateFault()
        {
            return new ServerInternalFault { Message = this.Message };
        }
    }

    /// <summary>An object the job needs is locked by someone else.</summary>
    public class ConcurrentUsageException : ServerException
    {
        /// <summary>
        /// With null lock details the generic text becomes the message and LockDetails stays null;
        /// otherwise the message is taken from the details.
        /// </summary>
        public ConcurrentUsageException(LockDetails lockDetails)
            : base(lockDetails == null ? "The object is locked by another user." : lockDetails.Message)
        {
            this.LockDetails = lockDetails;
        }

        /// <summary>
        /// Leaves LockDetails null, so the fault built from this exception carries none.
        /// </summary>
        public ConcurrentUsageException(string message)
            : base(message)
        {
        }

        public LockDetails LockDetails { get; private set; }

        public override ServerInternalFault GenerateFault()
        {
            return new ConcurrentUsageFault { Message = this.Message, LockDetails = this.LockDetails };
        }
    }

    /// <summary>The job was given data it cannot accept.</summary>
    public class DataValidationException : ServerException
    {
        public DataValidationException(string message)
            : base(message)
        {
        }

        public DataValidationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        public override ServerInternalFault GenerateFault()
        {
            // Only the message reaches the fault; an inner exception is not passed on.
            return new DataValidationFault { Message = this.Message };
        }
    }
}
