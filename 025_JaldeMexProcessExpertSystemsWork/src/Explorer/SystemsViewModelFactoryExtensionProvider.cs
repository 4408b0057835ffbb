using System.Diagnostics.CodeAnalysis;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;

namespace JaldeMex.ProcessExpert.SystemsWorkArea.Explorer
{
    /// <summary>
    /// Factory for creation of the view models.
    /// </summary>
    [SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses", Justification = "file will be initialized using MEF")]
    [ClientExtensionProvider("SystemsExplorerViewModelProvider", "Systems", typeof(ExplorerFrameViewModel))]
    class SystemsViewModelFactoryExtensionProvider : ViewModelExtensionProvider<ViewModelFactoryExtension>
    {
    }
}
