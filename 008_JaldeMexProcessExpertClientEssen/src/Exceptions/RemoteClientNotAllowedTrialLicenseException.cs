using System;
using System.Diagnostics.CodeAnalysis;

namespace JaldeMex.ProcessExpert.ClientEssentials.Exceptions
{
    /// <summary>
    /// Class represents the exception when a remote client is not allowed to connect to Web Services due to a trial license expecting
    /// a remote App Controller
    /// </summary>
    [Serializable]
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors", Justification = "Other constructors are not required for this exception")]
    public class RemoteClientNotAllowedTrialLicenseException : ClientExceptionWrapper
    {
        /// <summary>
        /// Only the message constructor exists; severity is left at Error by the base class.
        /// </summary>
        public RemoteClientNotAllowedTrialLicenseException(string message)
            : base(message)
        {
        }
    }
}
