/*
 * Gives read access to the application-size license details, and returns a deleted system's
 * application instances to the license within the current invocation.
 */
using JaldeMex.ProcessExpert.FoundationServices;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using NLog;
using JaldeMex.ProcessExpert.FoundationEssentials.Messaging;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Systems;

namespace JaldeMex.ProcessExpert.Application.Licensing
{
    public static class LicenseDetailsHelper
    {
        /// <summary>
        /// Fetches fresh details on every read; the cast throws if the license manager returns a
        /// different LicenseDetails type.
        /// </summary>
        public static ApplicationLicenseDetails ApplicationLicenseDetails
        {
            get
            {
                var featureNameAndVersion = Domain.GetAppSizeLicenseFeatureNameAndVersion();
                return (ApplicationLicenseDetails)SvcExecutionContext.Current.ServiceHub.LicenseManager.GetLicenseDetails(featureNameAndVersion[0], featureNameAndVersion[1]);
            }
        }
        
        [SubscribeAttribute(Message = typeof(BeforeSystemDeletion), Source = typeof(object))]
        [SuppressMessage(
            "Microsoft.Usage", 
            "CA1801:ReviewUnusedParameters", 
            MessageId = "source", 
            Justification = "source not required but added becaue of structure of event subscriber")]
        public static void ReleaseApplicationSizeOnSystemDeletion(object source, BeforeSystemDeletion notification)
        {
            var oldNameSpace = SvcExecutionContext.Current.DataProvider.Database;
            SvcExecutionContext.Current.DataProvider.Database = notification.SystemNamespace;
            var count = SvcExecutionContext.Current.DataProvider.All<ApplicationInstance>().Count();
            ApplicationSizeLicenseTransactionManager.Release(count);
            ApplicationSizeLicenseTransactionManager.Commit(-count);
            SvcExecutionContext.Current.DataProvider.Database = oldNameSpace;
        }
    }
}
