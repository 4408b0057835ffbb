/*
 * Registers an extension for TemplateWizardViewModel that supplies this assembly's
 * VjcTemplatizationResources.xaml through a DefaultResourceProvider.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;

namespace JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.Source.Extensions
{
    [ClientExtensionProvider("TemplateCreationWizardViewmodelFactoryProvider", "Wizard", typeof(TemplateWizardViewModel))]
    public class WizardExtension : IExtensionProvider
    {
        #region IExtensionProvider Members

        public IClientExtension GetExtensionInstance()
        {
            // A new provider is created on each call.
            return new DefaultResourceProvider(this.GetType().Assembly, @"\Resources\Base\VjcTemplatizationResources.xaml");
        }

        #endregion
    }
}
