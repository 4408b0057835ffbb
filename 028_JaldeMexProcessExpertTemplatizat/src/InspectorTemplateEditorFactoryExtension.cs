/*
 * Registers a factory for TemplateEditorViewModel in the Templatization group. It uses the same
 * final attribute key as the inspector facet editor factory but a different target view model.
 */
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea
{
	[ClientExtensionProviderAttribute("InspectorTemplateEditorFactoryExtension", "Templatization", typeof(TemplateEditorViewModel), "", "inspector.extension.templatization.object")]
	public class InspectorTemplateEditorFactoryExtension : IExtensionProvider
	{
		public IClientExtension GetExtensionInstance()
		{
			// A new InspectorTemplateEditorProvider is created per call rather than reused.
			return new InspectorTemplateEditorProvider();
		}
	}
}
