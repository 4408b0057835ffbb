using System.Diagnostics.CodeAnalysis;
using JaldeMex.ProcessExpert.ClientEssentials.Services;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.InstanceEditor
{
    /// <summary>
    /// Extension provider for ViewModel factory
    /// </summary>
    [SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses", Justification = "file will be initialized using MEF")]
    [ClientExtensionProvider("ApplicationInstanceEditorViewModelProvider", "Application", typeof(FrameViewModel))]
    internal class ViewModelFactoryExtensionProvider : ViewModelExtensionProvider<ViewModelFactoryExtension>
    {
    }
}
