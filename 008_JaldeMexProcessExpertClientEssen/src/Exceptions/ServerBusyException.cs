using System;

namespace JaldeMex.ProcessExpert.ClientEssentials.Exceptions
{
    /// <summary>
    /// this Exception is for server busy exception
    /// </summary>
    public class ServerBusyException : Exception
    {
        /// <summary>
        /// Initializes a new instance of ServerBusyException
        /// </summary>
        /// <param name="message">message</param>
        public ServerBusyException(string message)
            : base(message)
        {
        }
    }
}
