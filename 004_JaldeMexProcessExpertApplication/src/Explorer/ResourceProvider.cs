/*
 * Registers, for the Application frame view model, an extension provider that supplies the
 * explorer theme resource dictionary from this assembly.
 */
using System.ComponentModel.Composition;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer
{
    [ClientExtensionProvider("ApplicationExplorerResourceProvider", "Application", typeof(FrameViewModel))]
    public class ResourceProvider : IExtensionProvider
    {
        /// <summary>
        /// Builds a new resource provider on each call.
        /// </summary>
        public IClientExtension GetExtensionInstance()
        {
            return new DefaultResourceProvider(GetType().Assembly, @"Source\Explorer\Themes\ResDictionary.xaml");
        }
    }
}
