/*
 * Reports whether the topology explorer may be opened by checking the license for a single
 * feature. The platform license manager is asked first whether a trial license is checked out, and
 * if so the trial feature is checked instead of the standard one. The execution context's license
 * manager then decides availability. The outcome travels inside the CanOpenTopologyExplorerResult
 * rather than as an exception.
 */
using System.Globalization;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Branding;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Licensing;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationServices;
using JaldeMex.ProcessExpert.Topology.Transient;

namespace JaldeMex.ProcessExpert.Topology.Queries
{
    /// <summary>
    /// Launch the topology explorer only in case the license is available
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Queries")]
    public class CanOpenTopologyExplorer : QueryInfo
    {
        /// <summary>
        /// Launch the topology explorer only in case the license is available.
        /// </summary>
        /// <returns></returns>
        public override Result Execute()
        {
            var topologyExplorerResult = new ResultObject<CanOpenTopologyExplorerResult>();

            string feature = "EUS_APP_Size";
            string version = "04.70";
            // A checked-out trial license takes precedence: only the feature name changes, and the
            // version stays the same.
            if (PlatformServiceHub.Instance.LicenseManager.IsTrialLicenseCheckedoutForFeature("EUS_APP_TRIAL_Size", "04.70"))
            {
               feature = "EUS_APP_TRIAL_Size";
               version = "04.70";
            }
            if(SvcExecutionContext.Current.ServiceHub.LicenseManager.IsLicenseAvailable(new LicenseDescriptionToCheckAvailability { FeatureName = feature, FeatureVersion = version }))
            {
                topologyExplorerResult.Result = new CanOpenTopologyExplorerResult(string.Empty, string.Empty, true);
            }
            else
            {
                // When the license is unavailable, the result holds a fixed message, a detail
                // string formatted with the product name in the current culture, and false.
                topologyExplorerResult.Result = new CanOpenTopologyExplorerResult(
                        "Unable to open Topology Explorer. \nExisting count of application instances exceeds the limit allowed by the license.\nPlease see details in the About dialog box.",
                        string.Format(CultureInfo.CurrentCulture, HDCSResources.CountMismatchDetails, BrandingResourceMapper.ProductName),
                        false);
            }
            return topologyExplorerResult;
        }
    }
}
