/*
 * Supplies the interface editor with its XAML resources: the attributed extension class returns a
 * new InterfaceEditorResourcesProvider on each call, which loads a fixed list of relative paths
 * from its own assembly through DefaultResourceProvider.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using System.Windows;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea
{
    /// <summary>
    /// The attribute links this extension to InterfaceEditorViewModel under the given name and the
    /// "Global" group.
    /// </summary>
    [ClientExtensionProvider("InterfaceEditorResourcesExtensions", "Global", typeof(InterfaceEditorViewModel))]
    public class InterfaceEditorResourcesExtensions : IExtensionProvider
    {
        public IClientExtension GetExtensionInstance()
        {
            return new InterfaceEditorResourcesProvider();
        }
    }

    public class InterfaceEditorResourcesProvider : IResourceProvider
    {
        #region IClientExtension Members

        public IMetaExtension Metadata { get; set; }

        #endregion

        #region IResourceProvider Members

        public ResourceDictionary Resources()
        {
            // Unlike the composite and facet lists, this one has no Editor.Template entries and
            // adds Editor.Interface.Presentation.xaml before the search and dialog dictionaries.
            string[] resources =
            {
                //WorkArea Resources
                @"\Resources\Base\Presentation.xaml",
                @"\Resources\Controls\Domain.Controls.xaml",
                @"\Resources\Views\Domain\Domain.Tools.xaml",
                @"\Resources\Views\Editor\Tools\Editor.Inspector.xaml",
                @"\Resources\Views\Editor\Tools\Editor.Tools.xaml",
                @"\Resources\Views\Editor\Editor.Presentation.xaml",
                @"\Resources\Views\Editor\Editor.Interface.Presentation.xaml",     
                @"\Resources\Views\Domain\Search.Presentation.xaml",
                @"\Resources\Views\Domain\Dialogs.Presentation.xaml"
            };
            return new DefaultResourceProvider(GetType().Assembly, resources).Resources();
        }

        #endregion
    }
}
