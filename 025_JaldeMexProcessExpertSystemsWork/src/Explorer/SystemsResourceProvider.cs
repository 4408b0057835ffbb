/*
 * The attribute ties this provider to frames whose content is ExplorerFrameViewModel. Each
 * GetExtensionInstance call returns a new resource provider that loads the ResDictionary.xaml
 * theme dictionary from this assembly.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;

namespace JaldeMex.ProcessExpert.SystemsWorkArea.Explorer
{
    /// <summary>
    /// Assembly Controls resource dictionary entry class.
    /// </summary>
    [ClientExtensionProvider("SystemsResourceProvider", "Systems", typeof(ExplorerFrameViewModel))]
    public class SystemsResourceProvider : IExtensionProvider
    {
        #region IExtensionProvider Members

        public IClientExtension GetExtensionInstance()
        {
            return new DefaultResourceProvider(GetType().Assembly, @"Source\Explorer\Themes\ResDictionary.xaml");
        }

        #endregion
    }
}
