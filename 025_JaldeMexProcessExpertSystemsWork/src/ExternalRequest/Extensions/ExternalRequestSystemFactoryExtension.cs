using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.ExternalReferences;
using JaldeMex.ProcessExpert.SystemsWorkArea.ExternalRequest.Providers;

namespace JaldeMex.ProcessExpert.SystemsWorkArea.ExternalRequest.Extensions
{
    /// <summary>
    /// Represents the extension provider to create view creator providers for system type
    /// </summary>
    [ClientExtensionProviderAttribute("ExternalRequestSystemFactoryExtension", "Templatization", typeof(ExternalReferencesViewModel))]
    public class ExternalRequestSystemFactoryExtension : IExtensionProvider
    {
        /// <summary>
        /// Gets the client extension instance created for the domain type.
        /// </summary>
        /// <returns></returns>
        public IClientExtension GetExtensionInstance()
        {
            // A new provider, and so a new mapping, is created on each call.
            return new ExternalReferenceSystemProvider();
        }
    }
}
