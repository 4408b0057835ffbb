namespace JaldeMex.ProcessExpert.Dashboard.DataExchangeManager
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Represent error while reading certificate
    /// </summary>
    [Serializable]
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors", Justification = "Other constructors are not required for this exception")]
    public class SecurityCertificateException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SecurityCertificateException"/> class.
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        public SecurityCertificateException(string message)
            : base(message)
        {
        }
    }
}
