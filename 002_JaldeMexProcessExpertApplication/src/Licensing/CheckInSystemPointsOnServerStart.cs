/*
 * At server initialization, seeds the application-size license with the number of application
 * instances already stored across all systems. The seed uses the server-start checkout, which adds
 * the count without any limit check, so stored instances are counted even above the maximum. If
 * the seeded count then exceeds the licensed maximum, a RestrictToOpenProjectAndTopologyExplorer
 * checkout follows. That checkout only sets a flag in the extension, and the flag stops the
 * polling check from triggering a shutdown.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using JaldeMex.ProcessExpert.FoundationEssentials.Licensing;
using JaldeMex.ProcessExpert.FoundationEssentials.Messaging;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.Systems;

namespace JaldeMex.ProcessExpert.Application.Licensing
{
    public static class CheckInSystemPointsOnServerStart
    {
        [SubscribeAttribute(Source = typeof(object), Message = typeof(ServerStatusNotification))]
        [SuppressMessage(
            "Microsoft.Usage",
            "CA1801:ReviewUnusedParameters",
            MessageId = "serviceHub",
            Justification = "service hub not required but added becaue of structure of event subscriber")]
        public static void SetContextInformationForServer(object serviceHub, ServerStatusNotification notification)
        {
            // Other server statuses are ignored, so the seed happens only on the Initialized
            // notification.
            if (notification.Status == ServerStatus.Initialized)
            {
                var featureNameAndVersion = Domain.GetAppSizeLicenseFeatureNameAndVersion();
                var checkoutDescription = new CheckoutApplicationFeatureDescription
                {
                    FeatureName = featureNameAndVersion[0], 
                    FeatureVersion = featureNameAndVersion[1], 
                    HostId = Guid.Empty, 
                    InstanceCount = GetAllApplicationInstancesCount(), 
                    ExecutionType = CheckoutType.InstanceCheckoutOnServerStart
                };

                SvcExecutionContext.Current.ServiceHub.LicenseManager.CheckoutFeature(checkoutDescription);

                var response = SvcExecutionContext.Current.ServiceHub.LicenseManager.GetLicenseDetails(
                    featureNameAndVersion[0], 
                    featureNameAndVersion[1]);

                // A direct cast throws if GetLicenseDetails returns a different LicenseDetails
                // type; null passes through and is handled by the check below.
                var appSizeLicenseDetails = (ApplicationLicenseDetails)response;
                // Example: 12 stored instances against a maximum of 10 gives 12 > 10, so the
                // restriction checkout follows; at exactly 10 it does not.
                if (appSizeLicenseDetails != null && appSizeLicenseDetails.CurrentInstanceCount > appSizeLicenseDetails.MaximumInstanceCount)
                {
                    var description = new CheckoutApplicationFeatureDescription
                    {
                        FeatureName = featureNameAndVersion[0], 
                        FeatureVersion = featureNameAndVersion[1], 
                        ExecutionType = CheckoutType.RestrictToOpenProjectAndTopologyExplorer
                    };

                    SvcExecutionContext.Current.ServiceHub.LicenseManager.CheckoutFeature(description);
                }
            }
        }

        /// <summary>
        /// Sums instance counts by pointing the data provider at each system's namespace in turn
        /// before querying ApplicationInstance; each query depends on that database switch.
        /// </summary>
        private static int GetAllApplicationInstancesCount()
        {
            IEnumerable<PeSystem> allSystems = SvcExecutionContext.Current.DataProvider.All<PeSystem>();
            var instanceCount = 0;
            foreach (var system in allSystems)
            {
                SvcExecutionContext.Current.DataProvider.Database = system.Namespace;
                IEnumerable<ApplicationInstance> applicationInstances = SvcExecutionContext.Current.DataProvider.All<ApplicationInstance>();
                instanceCount +=  applicationInstances.Count();
            }

            return instanceCount;
        }
    }
}
