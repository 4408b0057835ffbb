using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using JaldeMex.ProcessExpert.FoundationUtils.Configuration;

namespace JaldeMex.ProcessExpert.FoundationUtils
{
    /// <summary>
    /// The server console's security: whether security alerts are watched for, and the
    /// certificates of the console's connection to a server running as a service.
    /// </summary>
    public static partial class SecurityHelper
    {
        /// <summary>
        /// Whether the "security" section's enabled parameter is 1.
        /// </summary>
        public static bool IsSecurityEnabled()
        {
            return new ConfigurationFile().GetParameterValueInt("security", "enabled", 0) == 1;
        }

        /// <summary>
        /// Watches the "security" section's alertFolder (by default SecurityAlerts under the common
        /// application data folder) for the alert files dropped into it.
        /// </summary>
        public static FileSystemWatcher GetFileSystemWatcher()
        {
            var folder = new ConfigurationFile().GetParameterValue("security", "alertFolder", Path.Combine(Folders.CommonApplicationData, "SecurityAlerts"));
            Directory.CreateDirectory(folder);
            return new FileSystemWatcher(folder) { EnableRaisingEvents = true };
        }

        /// <summary>
        /// The serial number of the machine's certificate for the subject, issued by the
        /// certificate of the issuer's serial number; null when there is none.
        /// </summary>
        public static string GetEntityCertificateSerialNumber(string subjectName, string issuerSerialNumber)
        {
            var issuer = FetchCertificateBySerialNumber(StoreName.Root, issuerSerialNumber);
            var store = new X509Store(StoreName.My, StoreLocation.LocalMachine);
            try
            {
                store.Open(OpenFlags.ReadOnly);
                return store.Certificates.Find(X509FindType.FindBySubjectName, subjectName ?? string.Empty, false).Cast<X509Certificate2>()
                    .FirstOrDefault(c => issuer != null && c.Issuer == issuer.Subject)?.SerialNumber;
            }
            finally
            {
                store.Close();
            }
        }

        /// <summary>
        /// The certificate of this serial number when it is valid today, else null.
        /// </summary>
        public static X509Certificate2 FetchValidCertificateBySerialNumber(StoreName storeName, string serialNumber)
        {
            var certificate = FetchCertificateBySerialNumber(storeName, serialNumber);
            return certificate != null && certificate.NotBefore <= DateTime.Now && certificate.NotAfter >= DateTime.Now ? certificate : null;
        }
    }
}
