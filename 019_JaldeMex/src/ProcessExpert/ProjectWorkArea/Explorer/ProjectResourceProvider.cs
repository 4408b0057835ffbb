/*
 * Registers an extension for the Project explorer view model that supplies this assembly's XAML
 * resource dictionary at the given relative path, creating a new provider on each request.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;


namespace JaldeMex.ProcessExpert.ProjectWorkArea.Explorer
{
    [ClientExtensionProvider("ProjectResourceProvider", "Project", typeof(ProjectExplorerViewModel))]
    public class ProjectResourceProvider : IExtensionProvider
    {
        public IClientExtension GetExtensionInstance()
        {
            return new DefaultResourceProvider(GetType().Assembly, @"Source\Explorer\Themes\MainResDictionary.xaml");
        }
    }
}
