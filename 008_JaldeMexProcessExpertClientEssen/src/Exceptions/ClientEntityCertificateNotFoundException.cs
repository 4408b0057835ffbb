using JaldeMex.ProcessExpert.ExceptionHandler;

namespace JaldeMex.ProcessExpert.ClientEssentials.Exceptions
{
    /// <summary>
    /// Defines the exception when the an entity certificate not found
    /// </summary>
    public class ClientEntityCertificateNotFoundException : ClientExceptionWrapper
    {
        /// <summary>
        /// Sets the severity explicitly instead of defaulting to Error.
        /// </summary>
        public ClientEntityCertificateNotFoundException(string message, ExceptionSeverity exceptionSeverity)
            : base(message, exceptionSeverity)
        {
        }
    }
}
