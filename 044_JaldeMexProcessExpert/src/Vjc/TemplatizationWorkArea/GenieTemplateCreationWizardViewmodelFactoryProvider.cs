using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.Wizard;

namespace JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea
{
    /// <summary>
    /// Creates the Viewmodel factory extension associated with a particular aggregate.
    /// </summary>
    [ClientExtensionProvider("TemplateCreationWizardViewmodelFactoryProvider",
                                 "Wizard",
                                 typeof(TemplateWizardViewModel))]
    public class GenieTemplateCreationWizardViewmodelFactoryProvider : ViewModelExtensionProvider<GenieTemplateCreationWizardViewmodelFactoryExtension>
    {
    }
}
