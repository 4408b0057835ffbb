/*
 * Supplies the facet editor with its XAML resources: the attributed extension class returns a new
 * FacetEditorResourcesProvider on each call, and that provider loads a fixed list of relative
 * resource paths from its own assembly through DefaultResourceProvider.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using System.Windows;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea
{
    /// <summary>
    /// The attribute links this extension to FacetEditorViewModel under the given name and the
    /// "Global" group.
    /// </summary>
    [ClientExtensionProvider("FacetEditorResourcesExtensions", "Global", typeof(FacetEditorViewModel))]
    public class FacetEditorResourcesExtensions : IExtensionProvider
    {
        public IClientExtension GetExtensionInstance()
        {
            return new FacetEditorResourcesProvider();
        }
    }

    public class FacetEditorResourcesProvider : IResourceProvider
    {
        #region IClientExtension Members

        public IMetaExtension Metadata { get; set; }

        #endregion

        #region IResourceProvider Members

        public ResourceDictionary Resources()
        {
            // Matches the composite editor's list entry for entry, except that
            // Editor.Facet.Presentation.xaml takes the place of
            // Editor.Composite.Presentation.xaml; the order is handed to DefaultResourceProvider
            // unchanged.
            string[] resources =
            {
                //WorkArea Resources
                @"\Resources\Base\Presentation.xaml",
                @"\Resources\Controls\Domain.Controls.xaml",
                @"\Resources\Views\Domain\Domain.Tools.xaml",
                @"\Resources\Views\Editor\Tools\Editor.Inspector.xaml",
                @"\Resources\Views\Editor\Tools\Editor.Tools.xaml",
                @"\Resources\Views\Editor\Editor.Presentation.xaml",
                @"\Resources\Views\Editor\Tools\Editor.Template.Tools.xaml",     
                @"\Resources\Views\Editor\Editor.Template.Presentation.xaml",
                @"\Resources\Views\Editor\Editor.Facet.Presentation.xaml",
                @"\Resources\Views\Domain\Search.Presentation.xaml",
                @"\Resources\Views\Domain\Dialogs.Presentation.xaml"
            };
            return new DefaultResourceProvider(GetType().Assembly, resources).Resources();
        }

        #endregion
    }
}
