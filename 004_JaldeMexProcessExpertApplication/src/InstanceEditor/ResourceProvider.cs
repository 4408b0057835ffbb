/*
 * Registers an extension provider for the Application FrameViewModel that supplies the instance
 * editor's XAML resource dictionary, loaded from this assembly by DefaultResourceProvider.
 */
namespace JaldeMex.ProcessExpert.ApplicationWorkArea.InstanceEditor
{
    using ClientEssentials.UIFramework;
    using ClientEssentials.UIFramework.Extensions;

    [ClientExtensionProviderAttribute("ApplicationInstanceEditorResourceProvider", "Application", typeof(FrameViewModel))]
    public class ResourceProvider : IExtensionProvider
    {
        public IClientExtension GetExtensionInstance()
        {
            return new DefaultResourceProvider(GetType().Assembly, @"Source\Editors\InstanceEditor\Themes\ResDictionary.xaml");
        }
    }
}
