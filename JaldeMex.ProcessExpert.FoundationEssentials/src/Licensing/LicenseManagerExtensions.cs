using System;
using System.Collections.Generic;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;

namespace JaldeMex.ProcessExpert.FoundationEssentials.Licensing
{
    /// <summary>What a checkout granted.</summary>
    public class CheckoutResult : Result
    {
    }

    /// <summary>A feature the licence server holds, with its vendor string (PROD=..., PN=..., counts).</summary>
    public class FeatureInformation
    {
        public string FeatureName { get; set; }

        public string FeatureVersion { get; set; }

        public string VendorString { get; set; }
    }

    /// <summary>The warning of a licence that is about to expire; empty when none is.</summary>
    public class ExpiryWarning
    {
        public string Message { get; set; }

        public string Details { get; set; }
    }

    /// <summary>
    /// The licence manager as its extensions (server extensions of <see cref="ILicenseManager"/>)
    /// see it: the licence server's features, and what to call the features they manage.
    /// </summary>
    public interface IInternalLicenseManager
    {
        IDictionary<string, string> LicenseFeatureToNameMapping { get; }

        IDictionary<string, string> LicenseFeatureToShutdownComponentNameMapping { get; }

        bool CheckoutFeatureFromLicenseServer(string featureName, string featureVersion, Guid hostId);

        void CheckInFeatureToLicenseServer(string featureName, string featureVersion, Guid hostId);

        ExpiryWarning BuildExpiryWarning(string featureName, string featureVersion, Guid hostId);

        IList<FeatureInformation> GetFeatureInformationList();

        /// <summary>Stops the component using the feature, after the grace period (minutes).</summary>
        void TriggerShutdown(string featureName, int graceMinutes, string reason, Guid hostId);
    }

    /// <summary>A licence manager extension: the checkouts and check-ins of the features it manages.</summary>
    public interface ILicenseManagerExtension : IServerExtension
    {
        void Initialize(IInternalLicenseManager internalLicenseManager);

        CheckoutResult CheckoutFeature(CheckoutFeatureDescription description);

        void CheckInFeature(CheckInFeatureDescription description);

        bool IsLicenseAvailable(LicenseDescriptionToCheckAvailability description);

        LicenseDetails FetchLicenseDetails();

        void ValidateDataDuringPolling();
    }
}
