/*
 * Decides whether Project Explorer may open by asking the license manager whether a license
 * feature is available. The answer is wrapped in a CanOpenProjectExplorerResult that holds a
 * message, a details text and an allowed flag; both texts are empty when opening is allowed.
 */
using System.Globalization;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Branding;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Licensing;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationServices;


namespace JaldeMex.ProcessExpert.Project.Queries
{
    /// <summary>
    /// This query is used to check if a user has permission to open project explorer.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project.Queries")]
    public class CanOpenProjectExplorer : QueryInfo
    {
        /// <summary>
        /// Method to check if the user has permission open Project explorer
        /// </summary>
        /// <returns>Result of query execution.</returns>
        public override JaldeMex.ProcessExpert.FoundationEssentials.DataContracts.Result Execute()
        {
            ResultObject<CanOpenProjectExplorerResult> result = new ResultObject<CanOpenProjectExplorerResult>();

            // Default feature name and version for the availability check below; they are replaced
            // only when a trial license is checked out.
            string featureName = "EUS_APP_Size";
            string featureVersion = "04.70";

            // This trial check goes through PlatformServiceHub.Instance, while the availability
            // check below uses the service hub of the current execution context. When the trial
            // feature is checked out, availability is tested against the trial feature instead of
            // the default one.
            if (PlatformServiceHub.Instance.LicenseManager.IsTrialLicenseCheckedoutForFeature("EUS_APP_TRIAL_Size", "04.70")) 
            {
                featureName = "EUS_APP_TRIAL_Size";
                featureVersion = "04.70";
            }

            if (SvcExecutionContext.Current.ServiceHub.LicenseManager.IsLicenseAvailable(new LicenseDescriptionToCheckAvailability { FeatureName = featureName, FeatureVersion = featureVersion }))
            {
                result.Result = new CanOpenProjectExplorerResult(string.Empty, string.Empty, true);
            }
            else
            {
                // Refused: a fixed message, details formatted from a resource string with the
                // branded product name, and a false flag.
                result.Result = new CanOpenProjectExplorerResult("Unable to open Project Explorer. \nExisting count of application instances exceeds the limit allowed by the license.\nPlease see details in the About dialog box.", string.Format(CultureInfo.CurrentCulture, HDCSResources.CountMismatchDetails, BrandingResourceMapper.ProductName), false);
            }

            return result;
        }
    }
}
