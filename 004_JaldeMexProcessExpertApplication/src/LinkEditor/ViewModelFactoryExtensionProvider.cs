/*
 * Registers a view-model extension provider against LinksEditorContextFrameViewModel under the
 * "Application" key.
 */
using System.Diagnostics.CodeAnalysis;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.CanvasFoundation.UI;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor
{
    /// <summary>
    /// The class body is empty, so everything it provides comes from ViewModelExtensionProvider
    /// parameterized with ViewModelFactoryExtension.
    /// </summary>
    [ClientExtensionProvider("ApplicationLinkEditorViewModelProvider", "Application", typeof(LinksEditorContextFrameViewModel))]
    [SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses", Justification = "file will be initialized using MEF")]
    internal class ViewModelFactoryExtensionProvider : ViewModelExtensionProvider<ViewModelFactoryExtension>
    {
    }
}
