using System;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.FoundationEssentials.Licensing
{
    /// <summary>A feature (name and version) asked of the licence server.</summary>
    public class LicenseDescription
    {
        public string FeatureName { get; set; }

        public string FeatureVersion { get; set; }

        public Guid HostId { get; set; }
    }

    public class CheckoutFeatureDescription : LicenseDescription
    {
    }

    public class CheckInFeatureDescription : LicenseDescription
    {
    }

    public class LicenseDescriptionToCheckAvailability : LicenseDescription
    {
    }

    /// <summary>What the licence server grants for a feature.</summary>
    public class LicenseDetails
    {
    }

    public interface ILicenseManager
    {
        Result CheckoutFeature(LicenseDescription description);

        void CheckInFeature(LicenseDescription description);

        bool IsLicenseAvailable(LicenseDescription description);

        LicenseDetails GetLicenseDetails(string featureName, string featureVersion);

        bool IsTrialLicenseCheckedoutForFeature(string featureName, string featureVersion);
    }

    /// <summary>
    /// Stands in for the licence server, which cannot be reached here: it always refuses. No feature
    /// is checked out, none is available, no trial is granted and no details are given.
    /// </summary>
    public class LicenseManager : ILicenseManager
    {
        public const string Refusal = "No licence server is available: the feature is not licensed.";

        public Result CheckoutFeature(LicenseDescription description)
        {
            return new Result { IsSuccess = false, ReasonForFailure = Refusal };
        }

        public void CheckInFeature(LicenseDescription description)
        {
        }

        public bool IsLicenseAvailable(LicenseDescription description)
        {
            return false;
        }

        public LicenseDetails GetLicenseDetails(string featureName, string featureVersion)
        {
            return null;
        }

        public bool IsTrialLicenseCheckedoutForFeature(string featureName, string featureVersion)
        {
            return false;
        }
    }
}
