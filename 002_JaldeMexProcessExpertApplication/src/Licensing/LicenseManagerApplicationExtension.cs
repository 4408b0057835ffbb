/*
 * Configures the application-size license extension and registers a shared provider for it.
 * Initialize sets the feature's name and version, maps the feature to a display name and a
 * shutdown component name, and then calls the base to store the manager.
 */
using System.ComponentModel.Composition;
using JaldeMex.ProcessExpert.FoundationEssentials.Licensing;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;

namespace JaldeMex.ProcessExpert.Application.Licensing
{
    public class LicenseManagerApplicationExtension : LicenseManagerBaseApplicationExtension
    {
        #region overridden methods
        public override void Initialize(IInternalLicenseManager internalLicenseManager)
        {
            this.FeatureName = "EUS_APP_Size";
            // The base filters parse this as a number, so only license features with version 4.7
            // or higher count.
            this.FeatureVersion = "04.70";
            internalLicenseManager.LicenseFeatureToNameMapping.Add("EUS_APP_Size", "Application Size");
            internalLicenseManager.LicenseFeatureToShutdownComponentNameMapping.Add("EUS_APP_Size", "System Server");
            // Must run, because the base stores the manager that checkouts, check-ins and polling
            // call.
            base.Initialize(internalLicenseManager);
        }
        #endregion
    }

    [ServerExtensionProvider("LicenseManagerApplicationExtensionProvider", "Application", null, typeof(ILicenseManager))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class LicenseManagerApplicationExtensionProvider : IServerExtensionProvider
    {
        #region IServerExtensionProvider Members
        /// <summary>
        /// Returns a new extension on each call; Shared only keeps the provider itself single.
        /// </summary>
        public IServerExtension GetExtension()
        {
            return new LicenseManagerApplicationExtension();
        }
        #endregion
    }
}
