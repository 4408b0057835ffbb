/*
 * Registers GraphTemplateExplorerObjectProvider as the view model factory for TemplateExplorer in
 * the "Templatization" group; the empty class takes all behavior from ViewModelExtensionProvider
 * with that type argument.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.Utilities;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea
{
    [ClientExtensionProvider("TemplateExplorerViewModelFactoryProvider", "Templatization", typeof(TemplateExplorer))]
    public class TemplateExplorerViewModelFactoryExtensionProvider : ClientEssentials.UIFramework.ViewModelExtensionProvider<GraphTemplateExplorerObjectProvider>
    {
    }
}
