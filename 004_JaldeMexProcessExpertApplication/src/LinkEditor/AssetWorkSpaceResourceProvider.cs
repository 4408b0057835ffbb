/*
 * Registers a resource provider for the link editor's asset workspace frame. Each call creates a
 * default provider that loads a XAML resource dictionary from this assembly, using the relative
 * path given.
 */
namespace JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor
{
    using System.Windows;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;

    /// <summary>
    /// Supplies resources to the assetWorkSpaceStudio workspace.
    /// </summary>
    [ClientExtensionProvider("ApplicationLinkEditorResourceProvider", "Application", typeof(AssetWorkSpaceFrameViewModel))]
    public class AssetWorkSpaceResourceProvider : IExtensionProvider
    {
        /// <inheritdoc />
        public IClientExtension GetExtensionInstance()
        {
            return new DefaultResourceProvider(this.GetType().Assembly, @"Source\Editors\LinkEditor\Themes\ResDictionary.xaml");
        }
    }
}
