using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;

namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer
{
    /// <summary>
    /// A resource provider extension for the Topological Explorer
    /// </summary>
    [ClientExtensionProvider("TopologicalExplorerResourceProvider", "Topology", typeof(FrameViewModel))]
    public class ResourceProvider : IExtensionProvider
    {
        /// <summary>
        /// Gets the extension instance.
        /// </summary>
        public IClientExtension GetExtensionInstance()
        {
            // The path is resolved against this assembly, so the dictionary must be embedded under
            // that relative location.
            return new DefaultResourceProvider(GetType().Assembly, @"Source\Explorer\Themes\ResDictionary.xaml");
        }
    }
}
