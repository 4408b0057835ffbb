/*
 * Defines what licensing is asked and answers, and a manager that answers every request
 * negatively. Callers describe a feature with a LicenseDescription, or one of its subtypes, which
 * add no fields and only tell the kind of request apart. They read the outcome from a Result, a
 * bool or LicenseDetails. The manager holds no state besides its two name maps, which start empty
 * and can only be filled through their getters. Refusals and shutdowns are written to the shared
 * "License" log.
 */
using System;
using System.Collections.Generic;
using JaldeMex.ProcessExpert.FoundationEssentials.Enumerators;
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
        public LicenseCategory LicenseCategory { get; set; }

        public string LicenseCategoryDescription { get; set; }
    }

    public interface ILicenseManager
    {
        Result CheckoutFeature(LicenseDescription description);

        void CheckInFeature(LicenseDescription description);

        bool IsLicenseAvailable(LicenseDescription description);

        LicenseDetails GetLicenseDetails(string featureName, string featureVersion);

        bool IsTrialLicenseCheckedoutForFeature(string featureName, string featureVersion);
    }

    /// <summary>The licensing log.</summary>
    public static class LicenseLog
    {
        /// <summary>
        /// One static logger named "License", so NLog's configuration can route licensing messages
        /// by that name.
        /// </summary>
        public static readonly NLog.Logger Licenselogger = NLog.LogManager.GetLogger("License");
    }

    /// <summary>
    /// Stands in for the licence server, which cannot be reached here: it always refuses. No feature
    /// is checked out, none is available, no trial is granted, the server lists no feature and no
    /// details are given. A shutdown asked for a feature is logged.
    /// </summary>
    public class LicenseManager : ILicenseManager, IInternalLicenseManager
    {
        public const string Refusal = "No licence server is available: the feature is not licensed.";

        /// <summary>
        /// Get-only: the dictionary itself cannot be replaced, only its entries changed.
        /// </summary>
        public IDictionary<string, string> LicenseFeatureToNameMapping { get; } = new Dictionary<string, string>();

        public IDictionary<string, string> LicenseFeatureToShutdownComponentNameMapping { get; } = new Dictionary<string, string>();

        public Result CheckoutFeature(LicenseDescription description)
        {
            // Failure is reported in the result, not by an exception, with ReasonForFailure
            // holding Refusal.
            return new CheckoutResult { IsSuccess = false, ReasonForFailure = Refusal };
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
            // Null, not an empty details object, so a caller must check before reading
            // LicenseCategory.
            return null;
        }

        public bool IsTrialLicenseCheckedoutForFeature(string featureName, string featureVersion)
        {
            return false;
        }

        public bool CheckoutFeatureFromLicenseServer(string featureName, string featureVersion, Guid hostId)
        {
            // Logs the feature, the version and Refusal at Warn level on every call.
            LicenseLog.Licenselogger.Warn("{0} {1}: {2}", featureName, featureVersion, Refusal);
            return false;
        }

        public void CheckInFeatureToLicenseServer(string featureName, string featureVersion, Guid hostId)
        {
        }

        public ExpiryWarning BuildExpiryWarning(string featureName, string featureVersion, Guid hostId)
        {
            // Empty strings rather than null, so Message and Details can be read without a null
            // check.
            return new ExpiryWarning { Message = string.Empty, Details = string.Empty };
        }

        public IList<FeatureInformation> GetFeatureInformationList()
        {
            // A new list on each call, so a caller may change it without affecting others.
            return new List<FeatureInformation>();
        }

        public void TriggerShutdown(string featureName, int graceMinutes, string reason, Guid hostId)
        {
            string component;
            // A null feature name is looked up as the empty string because a Dictionary throws on
            // a null key; a miss leaves component null.
            this.LicenseFeatureToShutdownComponentNameMapping.TryGetValue(featureName ?? string.Empty, out component);
            // Falls back to the feature name when no component is mapped. With "X" mapped to
            // "Engine", ("X", 5, "expired") logs "Engine stops in 5 minutes: expired"; unmapped,
            // it logs "X stops in 5 minutes: expired".
            LicenseLog.Licenselogger.Error("{0} stops in {1} minutes: {2}", component ?? featureName, graceMinutes, reason);
        }
    }
}
