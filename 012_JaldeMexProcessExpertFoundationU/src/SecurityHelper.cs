using System;
using System.Security.Cryptography.X509Certificates;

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
    }
}
