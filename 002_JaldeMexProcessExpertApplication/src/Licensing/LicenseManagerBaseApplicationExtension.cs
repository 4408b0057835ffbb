/*
 * Implements the application-size license locally. It checks the feature out from the license
 * server once, reads the allowed instance count and the license category from vendor strings, and
 * then keeps a running instance count in memory. Instance reservations, returns, the server-start
 * seed and the restriction flag all arrive as application-specific checkout or check-in
 * descriptions, and none of them reaches the license server; any other description is passed to
 * the server. Polling rereads the maximum and then either triggers a shutdown or clears the
 * restriction.
 */
using System;
using System.Globalization;
using System.Linq;
using NLog;
using JaldeMex.ProcessExpert.FoundationEssentials.Enumerators;
using JaldeMex.ProcessExpert.FoundationEssentials.Licensing;
using JaldeMex.ProcessExpert.FoundationServices;

namespace JaldeMex.ProcessExpert.Application.Licensing
{
    public class LicenseManagerBaseApplicationExtension : ILicenseManagerExtension
    {
        /// <summary>
        /// Set only by Initialize; server checkouts and check-ins, vendor-string reading and
        /// shutdown all go through it, so Initialize must run first.
        /// </summary>
        IInternalLicenseManager licenseManager;
        protected IInternalLicenseManager LicenseManager { get; set; }
        /// <summary>
        /// Stays 0 until CheckMaxApplicationSize runs, so every positive instance checkout fails
        /// before the plain server checkout has loaded the limit.
        /// </summary>
        volatile int maximumInstanceLimit;
        /// <summary>
        /// Instances counted as in use; raised by the server-start seed and by granted checkouts,
        /// lowered by local check-ins.
        /// </summary>
        volatile int currentInstanceCount;
        /// <summary>
        /// Set by the restriction checkout; while it is set, polling does not trigger a shutdown,
        /// and polling clears it once the count is back within the limit.
        /// </summary>
        bool restrictToOpenProjectAndTopologyExplorer;
        LicenseCategory licenseCategory;
        string licenseCategoryDescription;

        public string FeatureName { get; set; }
        public string FeatureVersion { get; set; }

        public virtual void Initialize(IInternalLicenseManager internalLicenseManager)
        {
            licenseManager = internalLicenseManager;
        }

        public void CheckInFeature(CheckInFeatureDescription description)
        {
            var checkInDescription = description as CheckInApplicationFeatureDescription;
            if (checkInDescription != null)
            {
                // Only the local-count flag bypasses the server; an application check-in without
                // that flag falls through to the server check-in below.
                if (checkInDescription.InstanceCountCheckout)
                {
                    this.CheckInInstances(checkInDescription.InstanceCount);
                    return;
                }
            }

            licenseManager.CheckInFeatureToLicenseServer(this.FeatureName, this.FeatureVersion, Guid.Empty);
        }

        public bool IsLicenseAvailable(LicenseDescriptionToCheckAvailability description)
        {
            // The description is not consulted; for example 10 in use of 10 is available, and 11
            // of 10 is not.
            return currentInstanceCount <= this.maximumInstanceLimit;
        }

        public LicenseDetails FetchLicenseDetails()
        {
            return new ApplicationLicenseDetails(this.currentInstanceCount, this.maximumInstanceLimit)
                {
                    LicenseCategory = licenseCategory,
                    LicenseCategoryDescription = this.licenseCategoryDescription
                };
        }

        /// <summary>
        /// Only the InstanceCountCheckout case sets IsSuccess; the other application cases just
        /// update state and return the result as created.
        /// </summary>
        public CheckoutResult CheckoutFeature(CheckoutFeatureDescription description)
        {
            var result = new CheckoutResult();
            var checkoutDescription = description as CheckoutApplicationFeatureDescription;
            if (checkoutDescription != null)
            {
                switch (checkoutDescription.ExecutionType)
                {
                    case CheckoutType.InstanceCheckoutOnServerStart:
                        // Added without comparing to the limit, so existing instances are counted
                        // even when they exceed the maximum.
                        currentInstanceCount += checkoutDescription.InstanceCount;
                        LicenseLog.Licenselogger.Log(LogLevel.Info, string.Format(CultureInfo.InvariantCulture, "intial count from db is set to {0}", currentInstanceCount));
                        break;
                    case CheckoutType.InstanceCountCheckout:
                        if (this.CheckoutInstances(checkoutDescription.InstanceCount))
                        {
                            result.IsSuccess = true;
                        }
                        break;
                    case CheckoutType.RestrictToOpenProjectAndTopologyExplorer:
                        this.restrictToOpenProjectAndTopologyExplorer = true;
                        LicenseLog.Licenselogger.Log(LogLevel.Info, string.Format(CultureInfo.InvariantCulture, "project and topology explorer is restricted"));
                        break;
                }
            }
            else
            {
                // A non-application description checks the feature out from the server and then
                // loads the category and the maximum, so this path must run before instance
                // checkouts can succeed.
                licenseManager.CheckoutFeatureFromLicenseServer(this.FeatureName, this.FeatureVersion, Guid.Empty);
                var expiryDateInformation = licenseManager.BuildExpiryWarning(
                    this.FeatureName,
                    this.FeatureVersion,
                    Guid.Empty);

                if (!string.IsNullOrWhiteSpace(expiryDateInformation.Message))
                {
                    // The expiry warning is skipped when no platform logger is present.
                    if (PlatformServiceHub.Instance.Logger != null)
                    {
                        PlatformServiceHub.Instance.Logger.Log(
                            LogLevel.Warn, 
                            CultureInfo.InvariantCulture, 
                            string.Format(
                                CultureInfo.InvariantCulture, 
                                "{0}\n{1}", 
                                expiryDateInformation.Message, 
                                expiryDateInformation.Details));
                }
                }

                this.GetProdNameFromVendorString();
                this.CheckMaxApplicationSize();
            }

            return result;
        }

        /// <summary>
        /// Scans every license feature with this name and a version at least this extension's,
        /// comparing versions as invariant-culture doubles, so "04.70" becomes 4.7 and a
        /// non-numeric version throws. Features are processed in list order, and a later match
        /// overwrites an earlier category; if nothing matches, the category is left as it was.
        /// </summary>
        private void GetProdNameFromVendorString()
        {
            var featureNameAndVersion = this.licenseManager.GetFeatureInformationList()
                              .Where(x => x.FeatureName == this.FeatureName
                                            && Double.Parse(x.FeatureVersion, CultureInfo.InvariantCulture) >= Double.Parse(this.FeatureVersion, CultureInfo.InvariantCulture)).ToList();
            foreach (var item in featureNameAndVersion)
            {
                // Vendor strings are space-separated key=value tokens. The first token starting
                // with PROD in any case is used, and the segment after its first '=' is the
                // product name; a PROD token without '=' throws. For example, PROD=ABC_TRIAL gives
                // ABC_TRIAL and the Evaluation category.
                var parameters = item.VendorString.Split(' ');
                var prodName = parameters.FirstOrDefault(x => x.StartsWith("PROD", StringComparison.OrdinalIgnoreCase));
                if (prodName != null)
                {
                    var name = prodName.Split('=')[1];
                    if (name.EndsWith("TRIAL"))
                    {
                        licenseCategory = LicenseCategory.Evaluation;
                        this.licenseCategoryDescription = "Evaluation License";
                    }
                    else if (name.EndsWith("SALES"))
                    {
                        licenseCategory = LicenseCategory.Demonstration;
                        this.licenseCategoryDescription = "Demonstration License";
                    }
                    else if (name.EndsWith("ASC") || name.Equals("SWPE_ENG_ALL") || name.Equals("ESXPE_SP_DEV") || name.Equals("ESXPE_SP_SCE_DEV"))
                    {
                        licenseCategory = LicenseCategory.Development;
                        this.licenseCategoryDescription = "Development License";
                    }
                }
                
                // Checked after the PROD name, so a matching PN value overrides the category set
                // above; the length check skips a PN token without '='.
                var prodNumber = parameters.FirstOrDefault(x => x.StartsWith("PN", StringComparison.OrdinalIgnoreCase));
                if (prodNumber != null)
                {
                    var name = prodNumber.Split('=');
                    if (name.Count() > 1 && name[1].Equals("EUSBALCZZGXEZZ"))
                    {
                        licenseCategory = LicenseCategory.Development;
                        this.licenseCategoryDescription = "Development License";
                    }
                }
            }
        }

        /// <summary>
        /// Sets the limit to the largest PSXAPP_InstanceCount value among matching features.
        /// UNLIMITED in any case becomes int.MaxValue, and values that fail to parse are skipped.
        /// For example, features with 25 and 40 give 40; if no feature carries the token, the limit
        /// becomes 0.
        /// </summary>
        private void CheckMaxApplicationSize()
        {
            var featureNameAndVersion = this.licenseManager.GetFeatureInformationList()
                                .Where(x => x.FeatureName == this.FeatureName
                                    && double.Parse(x.FeatureVersion, CultureInfo.InvariantCulture) >= double.Parse(this.FeatureVersion, CultureInfo.InvariantCulture)).ToList();
            int max = 0;
            foreach (var feature in featureNameAndVersion)
            {
                var strValStart = feature.VendorString.Split(' ').FirstOrDefault(x => x.StartsWith("PSXAPP_InstanceCount", StringComparison.OrdinalIgnoreCase));
                if (strValStart != null)
                {
                    int val;
                    var result = true;
                    string strVal = strValStart.Split('=')[1];
                    if (string.Compare(strVal, "UNLIMITED", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        val = int.MaxValue;
                    }
                    else
                    {
                        result = int.TryParse(strVal, out val);
                    }

                    if (result && val > max)
                    {
                        max = val;
                    }
                }
            }

            this.maximumInstanceLimit = max;
            LicenseLog.Licenselogger.Log(LogLevel.Info, string.Format(CultureInfo.InvariantCulture, "Maximum Instance Limit is Set to : {0}", this.maximumInstanceLimit));
        }

        /// <summary>
        /// Example with a maximum of 10: a count of 12 triggers a shutdown unless the restriction
        /// flag is set, and a count of 9 clears a set flag, so a later overflow does shut down.
        /// </summary>
        public void ValidateDataDuringPolling()
        {
            // Rereads the maximum first, so a changed license takes effect at the next poll.
            this.CheckMaxApplicationSize();
            if (currentInstanceCount > this.maximumInstanceLimit)
            {
                if (!this.restrictToOpenProjectAndTopologyExplorer)
                {
                    licenseManager.TriggerShutdown(this.FeatureName, 0, "Existing count of Application Instances are more than maximum allowed instances limit.\n Please refer About Dialog for more details", Guid.Empty);
                }
            }
            else if (this.restrictToOpenProjectAndTopologyExplorer)
            {
                LicenseLog.Licenselogger.Log(LogLevel.Info, string.Format(CultureInfo.InvariantCulture, "project and topology explorer is allowed to open"));
                this.restrictToOpenProjectAndTopologyExplorer = false;
            }
        }

        private bool CheckoutInstances(int count)
        {
            bool result;
            // All-or-nothing: with 8 in use and a limit of 10, a request for 2 succeeds and leaves
            // 10, while a request for 3 fails and leaves 8.
            if (currentInstanceCount + count <= this.maximumInstanceLimit)
            {
                currentInstanceCount += count;
                result = true;
            }
            else
            {
                result = false;
            }

            LicenseLog.Licenselogger.Log(LogLevel.Info, string.Format(CultureInfo.InvariantCulture, "current instance count : {0} Maximum instance count {1}", currentInstanceCount, this.maximumInstanceLimit));
            return result;
        }

        private void CheckInInstances(int count)
        {
            // A return larger than the current count, or any return while the count is 0, is
            // ignored entirely rather than clamped; for example, 2 in use and a return of 5 leaves
            // 2.
            if (currentInstanceCount > 0 && (count <= currentInstanceCount))
            {
                currentInstanceCount -= count;
                LicenseLog.Licenselogger.Log(LogLevel.Info, string.Format(CultureInfo.InvariantCulture, "current instance count : {0} Maximum instance count {1}", currentInstanceCount, this.maximumInstanceLimit));
            }
        }
    }
}
