/*
 * Exception raised when the root certificate is not found; its text always comes from a localized
 * resource, not from a constructor argument.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using JaldeMex.ProcessExpert.CommonResources.Resources;

namespace JaldeMex.ProcessExpert.ClientEssentials.Exceptions
{
    /// <summary>
    /// Defines the exception when the RootCertificate is not found
    /// </summary>
    [Serializable]
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors", Justification = "Other constructors are not required for this exception")]
    public class RootCertificateNotFoundException : ClientExceptionWrapper
    {
        public RootCertificateNotFoundException()
        {
        }

        public override string Message
        {
            // No message is passed to the base class, so this resource string is the only text;
            // severity stays Error as the base constructor sets it.
            get { return TextResources.RootCertificateNotFoundErrorMessage; }
        }
    }
}
