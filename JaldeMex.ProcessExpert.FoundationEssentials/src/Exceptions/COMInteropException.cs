// A call into a tool's COM interface failed.
using System;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.FoundationEssentials.Exceptions
{
    [Serializable]
    public class COMInteropException : Exception
    {
        public COMInteropException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Lets the [Serializable] exception be rebuilt from serialized data when it is
        /// deserialized.
        /// </summary>
        protected COMInteropException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
