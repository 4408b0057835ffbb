/*
 * Registers the interface editor's inspector factory: the attribute ties it to
 * InterfaceEditorViewModel in the "Templatization" group, and each call returns a new
 * InspectorInterfaceEditorProvider.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea
{
    [ClientEssentials.UIFramework.Extensions.ClientExtensionProvider("InspectorInterfaceEditorFactoryExtension", "Templatization", typeof(InterfaceEditorViewModel), "", "inspector.extension.templatization.object")]
    public class InspectorInterfaceEditorFactoryExtension : IExtensionProvider
    {
        public IClientExtension GetExtensionInstance()
        {
            return new InspectorInterfaceEditorProvider();
        }
    }
}
