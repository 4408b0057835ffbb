using System;
using System.Linq;
using System.Net.Security;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;

namespace JaldeMex.ProcessExpert.ServiceCommunication
{
    /// <summary>
    /// The secured stream between a client and a tool's machine: both sides hold certificates
    /// issued under the server's active root certificate.
    /// </summary>
    public static class SslStreamHelper
    {
        /// <summary>
        /// A certificate is accepted when its chain ends in the root with this serial number.
        /// </summary>
        public static bool ValidateCertificate(X509Certificate certificate, X509Chain chain, string rootSerialNumber)
        {
            if (certificate == null || chain == null || string.IsNullOrEmpty(rootSerialNumber))
            {
                return false;
            }

            return chain.ChainElements.Cast<X509ChainElement>()
                .Any(e => string.Equals(e.Certificate.SerialNumber, rootSerialNumber, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Authenticates the client side of the stream with its certificate.
        /// </summary>
        public static void AuthenticateAsClient(SslStream sslStream, string targetHost, X509Certificate certificate)
        {
            sslStream.AuthenticateAsClient(targetHost, new X509CertificateCollection { certificate }, SslProtocols.Tls12, false);
        }
    }
}
