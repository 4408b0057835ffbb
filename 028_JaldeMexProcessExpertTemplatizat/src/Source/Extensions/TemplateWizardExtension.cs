/*
 * Registers, for TemplateWizardViewModel under the Global scope, an extension provider that
 * returns a new TemplateExplorerResourcesProvider on each request.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Source.Extensions
{
    [ClientExtensionProvider(@"TemplateExplorerResourcesExtensions", @"Global", typeof(TemplateWizardViewModel))]
    public class TemplateWizardExtension : IExtensionProvider
    {
        public IClientExtension GetExtensionInstance()
        {
            return new TemplateExplorerResourcesProvider();
        }
    }
}
