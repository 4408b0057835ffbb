/*
 * Registers, under the same application extension point as the non-trial provider, a provider that
 * builds LicenseManagerApplicationTrialExtension. PartCreationPolicy Shared keeps one provider per
 * container, while GetExtension creates a new extension on every call.
 */
using System.ComponentModel.Composition;
using NLog;
using JaldeMex.ProcessExpert.FoundationEssentials.Licensing;
using JaldeMex.ProcessExpert.FoundationEssentials.Messaging;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;

namespace JaldeMex.ProcessExpert.Application.Licensing
{
    [ServerExtensionProvider("LicenseManagerApplicationTrialExtensionProvider", "Application", null, typeof(ILicenseManager))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class LicenseManagerApplicationTrialExtensionProvider : IServerExtensionProvider
    {
        #region IServerExtensionProvider Members

        public IServerExtension GetExtension()
        {
            return new LicenseManagerApplicationTrialExtension();
        }

        #endregion
    }
}
