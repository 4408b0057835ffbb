/*
 * Registers the interface editor's graph view model factory: the attribute ties it to
 * InterfaceEditorViewModel in the "Templatization" group, and each call returns a new
 * GraphInterfaceEditorObjectProvider.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea
{
    [ClientEssentials.UIFramework.Extensions.ClientExtensionProvider("GraphInterfaceEditorFactoryExtension", "Templatization", typeof(InterfaceEditorViewModel), "", "graph.extension.templatization.object")]
    public class GraphInterfaceEditorFactoryExtension : IExtensionProvider
    {
        public IClientExtension GetExtensionInstance()
        {
            return new GraphInterfaceEditorObjectProvider();
        }
    }
}
