using System;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.ServiceCommunication
{
    /// <summary>
    /// A call to the server failed on its way (no connection, a faulted channel, an operation the
    /// server doesn't have); the WCF exception is the inner exception.
    /// </summary>
    [Serializable]
    public class CommunicationProcessingException : Exception
    {
        public CommunicationProcessingException()
        {
        }

        public CommunicationProcessingException(string message) : base(message)
        {
        }

        public CommunicationProcessingException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected CommunicationProcessingException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>
    /// The server can't be reached (not running, not listening, or too busy to accept the call).
    /// </summary>
    [Serializable]
    public class ServiceNotAvailableException : CommunicationProcessingException
    {
        public ServiceNotAvailableException()
        {
        }

        public ServiceNotAvailableException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected ServiceNotAvailableException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
