/*
 * Registers a factory for FacetEditorViewModel in the Templatization group that supplies
 * inspector-side facet editing, keyed by inspector.extension.templatization.object.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea
{
	[ClientExtensionProviderAttribute("InspectorFacetEditorFactoryExtension", "Templatization", typeof(FacetEditorViewModel), "", "inspector.extension.templatization.object")]
	public class InspectorFacetEditorFactoryExtension : IExtensionProvider
	{
		public IClientExtension GetExtensionInstance()
		{
			// Returns a new InspectorFacetEditorProvider on every call, so each requester gets its
			// own instance.
			return new InspectorFacetEditorProvider();
		}
	}
}
