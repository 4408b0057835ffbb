/*
 * Serializable server exception for an XML file. GenerateFault converts it into an
 * InvalidXmlFileFault that carries only the message, so any inner exception passed to the second
 * constructor is not copied into the fault.
 */
using JaldeMex.ProcessExpert.Core.FaultContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;
using System;
using System.Diagnostics.CodeAnalysis;

namespace JaldeMex.ProcessExpert.Core.Exceptions
{
    [Serializable]
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors", Justification = "Other constructor overloads are not required")]
    public class InvalidXmlFileException : ServerException
    {
        public InvalidXmlFileException(string message)
            : base(message)
        {

        }

        public InvalidXmlFileException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Builds a new fault object on every call rather than reusing one.
        /// </summary>
        public override ServerInternalFault GenerateFault()
        {
            return new InvalidXmlFileFault()
            {
                Message = this.Message
            };
        }
    }
}
