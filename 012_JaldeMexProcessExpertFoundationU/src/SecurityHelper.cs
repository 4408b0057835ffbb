using System;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using JaldeMex.ProcessExpert.FoundationUtils.Configuration;

namespace JaldeMex.ProcessExpert.FoundationUtils
{
    /// <summary>
    /// Finds the certificates the program's secured communication relies on.
    /// </summary>
    public static partial class SecurityHelper
    {
        /// <summary>
        /// Returns the certificate with this serial number from the machine's store, or null.
        /// </summary>
        public static X509Certificate2 FetchCertificateBySerialNumber(StoreName storeName, string serialNumber)
        {
            if (string.IsNullOrEmpty(serialNumber))
            {
                return null;
            }
            var store = new X509Store(storeName, StoreLocation.LocalMachine);
            try
            {
                store.Open(OpenFlags.ReadOnly);
                var found = store.Certificates.Find(X509FindType.FindBySerialNumber, serialNumber, false);
                return found.Count > 0 ? found[0] : null;
            }
            finally
            {
                store.Close();
            }
        }

        /// <summary>
        /// Returns the machine's own certificate (Personal store) issued by the root certificate with
        /// this serial number, whose subject holds the configured "security/certificateSubjectName"
        /// when one is set; the one expiring last, or null. With validOnly, expired ones are skipped.
        /// </summary>
        public static X509Certificate2 GetEntityCertificateForRootCertificateSerialNumber(IConfiguration configuration, string rootSerialNumber, bool validOnly)
        {
            return GetEntityCertificateForRootCertificateSerialNumber(
                configuration == null ? null : configuration.GetParameterValue(GlobalConstants.Security, GlobalConstants.CertificateSubjectName, null), rootSerialNumber, validOnly);
        }

        /// <summary>
        /// As above, with the subject name given.
        /// </summary>
        public static X509Certificate2 GetEntityCertificateForRootCertificateSerialNumber(string subject, string rootSerialNumber, bool validOnly)
        {
            var root = FetchCertificateBySerialNumber(StoreName.Root, rootSerialNumber);
            if (root == null)
            {
                return null;
            }
            var store = new X509Store(StoreName.My, StoreLocation.LocalMachine);
            try
            {
                store.Open(OpenFlags.ReadOnly);
                return store.Certificates.Cast<X509Certificate2>()
                    .Where(c => c.Issuer == root.Subject && c.Thumbprint != root.Thumbprint)
                    .Where(c => string.IsNullOrEmpty(subject) || c.Subject.IndexOf(subject, StringComparison.OrdinalIgnoreCase) >= 0)
                    .Where(c => !validOnly || (c.NotBefore <= DateTime.Now && c.NotAfter >= DateTime.Now))
                    .OrderByDescending(c => c.NotAfter)
                    .FirstOrDefault();
            }
            finally
            {
                store.Close();
            }
        }
    }
}
