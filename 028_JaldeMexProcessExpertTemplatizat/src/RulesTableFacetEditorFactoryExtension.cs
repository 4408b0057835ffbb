/*
 * Registers RulesTableEditorProvider as a Templatization extension for FacetEditorViewModel. All
 * creation logic comes from the generic ViewModelExtensionProvider base.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea
{
    [ClientExtensionProviderAttribute("", "Templatization", typeof(FacetEditorViewModel))]
    public class RulesTableFacetEditorFactoryExtension : ViewModelExtensionProvider<RulesTableEditorProvider>
    { }
}
