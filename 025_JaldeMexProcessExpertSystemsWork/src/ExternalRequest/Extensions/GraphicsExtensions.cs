using System.Reflection;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;

namespace JaldeMex.ProcessExpert.SystemsWorkArea.ExternalRequest.Extensions
{
    /// <summary>
    /// Graphics extensions for templatization graphics
    /// This will load resource dictionary for access by any extensions depending on graphics.
    /// </summary>
    [ClientExtensionProviderAttribute("GraphicsSystemExtensions", "Templatization", typeof(GraphicDesign))]
    public class GraphicsExtensions : IExtensionProvider
    {
       /// <summary>
       /// Creates the client extension that will be loaded
       /// </summary>
       /// <returns></returns>
        public IClientExtension GetExtensionInstance()
        {
            // Loads the resource dictionary from this assembly so the design key used by system
            // items can be resolved.
            return new DefaultResourceProvider(GetType().Assembly, new string[] { "Resources\\Presentation.xaml" });
        }
    }
}
