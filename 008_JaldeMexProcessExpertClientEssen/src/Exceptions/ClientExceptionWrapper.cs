using System;
using JaldeMex.ProcessExpert.ExceptionHandler;

namespace JaldeMex.ProcessExpert.ClientEssentials.Exceptions
{
    /// <summary>Exception class which wraps all Client exceptions
    /// </summary>
    public class ClientExceptionWrapper : Exception
    {
        /// <summary>
        /// Every constructor that does not take a severity sets it to Error.
        /// </summary>
        public ExceptionSeverity ExceptionSeverity { get; set; }

        /// <summary>
        /// Initializes a new instance of ClientExceptionWrapper
        /// </summary>
        public ClientExceptionWrapper()
        {
            ExceptionSeverity = ExceptionSeverity.Error;
        }

        /// <summary>
        /// Initializes a new instance of <seealso cref="ClientExceptionWrapper"/> with custom message
        /// </summary>
        /// <param name="message">custom message</param>
        public ClientExceptionWrapper(string message)
            : base(message)
        {
            this.ExceptionSeverity = ExceptionSeverity.Error;
        }

        /// <summary>
        /// Initializes a new instance of <seealso cref="ClientExceptionWrapper"/> with the custom message and custom severity
        /// </summary>
        /// <param name="message">custom message</param>
        /// <param name="exceptionSeverity">exception severity</param>
        public ClientExceptionWrapper(string message, ExceptionSeverity exceptionSeverity)
            : base(message)
        {
            this.ExceptionSeverity = exceptionSeverity;
        }
    }
}
