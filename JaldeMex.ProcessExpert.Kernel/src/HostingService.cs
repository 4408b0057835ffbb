using System;
using System.Reflection;
using System.ServiceModel;
using JaldeMex.ProcessExpert.Branding;
using JaldeMex.ProcessExpert.CommunicationContracts.ServiceContract;
using JaldeMex.ProcessExpert.FoundationEssentials.Messaging;
using JaldeMex.ProcessExpert.FoundationServices;
using JaldeMex.ProcessExpert.FoundationUtils;

namespace JaldeMex.ProcessExpert.Kernel
{
    /// <summary>
    /// The kernel's own service, answering what a client asks before it logs on.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerCall, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class HostingService : IHostingService
    {
        public string GetServerProductName()
        {
            return BrandingResourceMapper.ProductName;
        }

        public string GetServerVersion()
        {
            return typeof(Handler).Assembly.GetName().Version.ToString();
        }

        /// <summary>
        /// The name of the program the server runs in.
        /// </summary>
        public string GetServerProcess()
        {
            return (Assembly.GetEntryAssembly() ?? typeof(Handler).Assembly).GetName().Name;
        }

        /// <summary>
        /// The server is busy until it has started.
        /// </summary>
        public bool IsServerBusy(ref string serverBusyMessage)
        {
            serverBusyMessage = Handler.State.ToString();
            return Handler.State != ServerStatus.Started;
        }

        /// <summary>
        /// Asks the licence manager whether the product runs on a trial licence on this machine.
        /// </summary>
        public Tuple<bool, string> IsServerUsingTrialLicense()
        {
            var licenseManager = PlatformServiceHub.Instance.LicenseManager;
            bool trial = licenseManager != null
                && licenseManager.IsTrialLicenseCheckedoutForFeature(BrandingResourceMapper.ProductName, this.GetServerVersion());
            return Tuple.Create(trial, Environment.MachineName);
        }

        /// <summary>
        /// The serial number of the root certificate the server's settings name as active.
        /// </summary>
        public string GetActiveRootCertificateSerialNumber()
        {
            var configuration = PlatformServiceHub.Instance.Configuration;
            return configuration == null ? null : configuration.GetParameterValue(GlobalConstants.Security, GlobalConstants.ActiveRootKey, null);
        }

        public DateTime GetServerEntityCertificateExpiryDate()
        {
            var certificate = SecurityHelper.GetEntityCertificateForRootCertificateSerialNumber(
                PlatformServiceHub.Instance.Configuration, this.GetActiveRootCertificateSerialNumber(), false);
            return certificate == null ? DateTime.MinValue : certificate.NotAfter;
        }
    }
}
