/*
 * Supplies the Templatization area with an extension tied to ExternalReferencesViewModel, as
 * declared in the ClientExtensionProvider attribute. Its one method hands out the topology
 * external reference provider.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.ExternalReferences;
using JaldeMex.ProcessExpert.TopologyWorkArea.ExternalRequest.Providers;

namespace JaldeMex.ProcessExpert.TopologyWorkArea.ExternalRequest.Extensions
{
    /// <summary>
    /// Definition of the ExternalRequestTopologyFactoryExtension.
    /// </summary>
    [ClientExtensionProvider("ExternalRequestTopologyFactoryExtension", "Templatization", typeof(ExternalReferencesViewModel))]
    public class ExternalRequestTopologyFactoryExtension : IExtensionProvider
    {
        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <returns>ExternalReferenceTopologyProvider instance</returns>
        public IClientExtension GetExtensionInstance()
        {
            // A new provider is built on every call, and its constructor maps TopologyInstance to
            // ExternalReferenceTopologyCreator.
            return new ExternalReferenceTopologyProvider();
        }
    }
}
