using System;
using System.Diagnostics.CodeAnalysis;

namespace JaldeMex.ProcessExpert.ClientEssentials.Exceptions
{
    /// <summary>
    /// Defines the exception when a valid license is not found
    /// </summary>
    [Serializable]
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors", Justification = "Other constructors are not required for this exception")]
    public class ValidLicenseNotFoundException : Exception
    {
        /// <summary>
        /// Derives from Exception directly, not ClientExceptionWrapper, so it has no severity.
        /// </summary>
        public ValidLicenseNotFoundException(string message)
            : base(message)
        {
        }
    }
}
