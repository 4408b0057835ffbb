/*
 * Supplies the template explorer with its XAML resources: the attributed extension class returns a
 * new TemplateExplorerResourcesProvider on each call, which loads a fixed list of relative paths
 * from its own assembly through DefaultResourceProvider.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using System.Windows;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea
{
    /// <summary>
    /// The attribute links this extension to TemplateExplorer under the given name and the "Global"
    /// group.
    /// </summary>
    [ClientExtensionProvider("TemplateExplorerResourcesExtensions", "Global", typeof(TemplateExplorer))]
    public class TemplateExplorerResourcesExtensions : IExtensionProvider
    {
        public IClientExtension GetExtensionInstance()
        {
            return new TemplateExplorerResourcesProvider();
        }
    }

    public class TemplateExplorerResourcesProvider : IResourceProvider
    {
        #region IClientExtension Members

        public IMetaExtension Metadata { get; set; }

        #endregion

        #region IResourceProvider Members

        public ResourceDictionary Resources()
        {
            // Shares the base, control, domain tools, search and dialog dictionaries with the
            // editor lists but replaces the editor entries with the two Explorer dictionaries.
            string[] resources =
            {
                @"\Resources\Base\Presentation.xaml",
                @"\Resources\Controls\Domain.Controls.xaml",
                @"\Resources\Views\Domain\Domain.Tools.xaml",
                @"\Resources\Views\Explorer\Tools\Explorer.Tools.xaml",
                @"\Resources\Views\Explorer\Explorer.Presentation.xaml",
                @"\Resources\Views\Domain\Search.Presentation.xaml",
                @"\Resources\Views\Domain\Dialogs.Presentation.xaml"
            };
            return new ClientEssentials.UIFramework.DefaultResourceProvider(GetType().Assembly, resources).Resources();
        }

        #endregion
    }
}
