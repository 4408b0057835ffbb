/*
 * Registers the same RulesTableEditorProvider as the facet editor factory, this time for
 * InterfaceEditorViewModel. The class relies entirely on ViewModelExtensionProvider.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea
{
    [ClientExtensionProviderAttribute("", "Templatization", typeof(InterfaceEditorViewModel))]
    public class RulesTableInterfaceEditorFactoryExtension : ViewModelExtensionProvider<RulesTableEditorProvider> 
    {
    }
}
