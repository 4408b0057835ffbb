/*
 * Registers a view-model extension provider for PageEditViewModel under the "Projects" key. The
 * empty class takes all its behaviour from the generic base typed on
 * PageEditViewModelFactoryExtension, and MEF creates it.
 */
namespace JaldeMex.ProcessExpert.Vjc.Client.PageEdit.Providers
{
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.SelectionContext;
    using System.Diagnostics.CodeAnalysis;

    [ClientExtensionProvider("PageEditFactoryExtensionProvider", "Projects", typeof(PageEditViewModel))]
    [SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses", Justification = "file will be initialized using MEF")]
    internal class PageEditFactoryExtensionProvider : 
        ViewModelExtensionProvider<PageEditViewModelFactoryExtension>
    {
    }
}
