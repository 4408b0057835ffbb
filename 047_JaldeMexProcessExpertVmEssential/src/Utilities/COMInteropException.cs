// Raised in mockup mode when a call into a tool's COM interface failed.
using System;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.VmEssentials.Utilities
{
    [Serializable]
    public class COMInteropException : Exception
    {
        public COMInteropException(string message)
            : base(message)
        {
        }

        protected COMInteropException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
