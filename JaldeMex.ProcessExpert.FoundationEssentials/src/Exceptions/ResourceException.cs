// No resource (a tool slot, say) could be had for the command asked.
using System;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.FoundationEssentials.Exceptions
{
    [Serializable]
    public class ResourceException : Exception
    {
        public ResourceException(string message)
            : base(message)
        {
        }

        protected ResourceException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
