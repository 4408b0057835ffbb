using JaldeMex.ProcessExpert.FoundationUtils.Configuration;

namespace JaldeMex.ProcessExpert.FoundationServices.CertificateValidator
{
    /// <summary>
    /// The server's certificate as the configuration names it: the serial number of the issuing
    /// certificate the server's and console's certificates are checked against.
    /// </summary>
    public sealed class CertificateManager
    {
        public static CertificateManager Instance { get; } = new CertificateManager();

        private CertificateManager()
        {
        }

        public string ServerCertificateSerialNumber
        {
            get { return new ConfigurationFile().GetParameterValue("security", "serverCertificateSerialNumber", string.Empty); }
        }
    }
}
