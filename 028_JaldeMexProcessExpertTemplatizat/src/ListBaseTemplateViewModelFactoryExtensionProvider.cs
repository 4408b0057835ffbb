/*
 * Registers ListBaseTemplatesObjectProvider as the view model factory for ListBaseTemplates in the
 * "Templatization" group; the class has no body, so all behavior comes from
 * ViewModelExtensionProvider with that type argument.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.TemplatizationWorkArea;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.Utilities;
using JaldeMex.ProcessExpert.Utilities.Extensions;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea
{
    [ClientExtensionProvider("ListBaseTemplateViewModelFactoryExtensionProvider", "Templatization", typeof(ListBaseTemplates))]
    public class ListBaseTemplateViewModelFactoryExtensionProvider : ViewModelExtensionProvider<ListBaseTemplatesObjectProvider>
    {
    }
}
