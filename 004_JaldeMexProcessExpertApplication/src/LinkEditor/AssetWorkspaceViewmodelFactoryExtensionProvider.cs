using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor
{
    /// <summary>
    /// provides view model factory for the link editor.
    /// </summary>
    [ClientExtensionProvider("ApplicationLinkEditorViewModelProvider", "Application", typeof(AssetWorkSpaceFrameViewModel))]
    public class AssetWorkspaceViewmodelFactoryExtensionProvider : ViewModelExtensionProvider<ViewModelFactoryExtension>
    {
    }
}
