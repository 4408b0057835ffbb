// A resource could not be used for the command asked (another user holds it, say).
using System;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.FoundationEssentials.Exceptions
{
    [Serializable]
    public class ResourceExecuteException : Exception
    {
        public ResourceExecuteException(string message)
            : base(message)
        {
        }

        protected ResourceExecuteException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
