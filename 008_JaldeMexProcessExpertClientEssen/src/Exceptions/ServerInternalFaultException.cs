using System;
using System.Diagnostics.CodeAnalysis;
using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;

namespace JaldeMex.ProcessExpert.ClientEssentials.Exceptions
{
    /// <summary>
    /// Base class for all faults that originate on the server.  This base class facilitates 
    /// catching all server faults.
    /// </summary>
    [Serializable]
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors", Justification = "This exception does not require other constructors")]
    public class ServerInternalFaultException : Exception
    {
        public ServerInternalFaultException()
        {          
        }

        /// <summary>
        /// Reads fault.Message, so a null fault throws in this constructor.
        /// </summary>
        public ServerInternalFaultException(ServerInternalFault fault) : base(fault.Message)
        {
            this.Fault = fault;
        }

        public ServerInternalFault Fault { get; protected set; }
    }
}
