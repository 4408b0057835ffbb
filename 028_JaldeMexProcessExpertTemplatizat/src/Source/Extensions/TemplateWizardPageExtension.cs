/*
 * Extension provider that returns a new TemplateWizardPageExtensionProvider on each call; unlike
 * its sibling, it carries no registration attribute.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Source.Extensions
{
    public class TemplateWizardPageExtension : IExtensionProvider
    {
        public IClientExtension GetExtensionInstance()
        {
            return new TemplateWizardPageExtensionProvider();
        }
    }
}
