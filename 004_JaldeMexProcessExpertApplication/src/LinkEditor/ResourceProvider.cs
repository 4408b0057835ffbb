/*
 * Registered through its attribute against LinksEditorContextFrameViewModel, it supplies a
 * resource provider for a XAML resource dictionary in this assembly.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.CanvasFoundation.UI;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor
{
    [ClientExtensionProvider("ApplicationLinkEditorResourceProvider", "Application", typeof(LinksEditorContextFrameViewModel))]
    public class ResourceProvider : IExtensionProvider
    {
        #region IExtensionProvider Members

        public IClientExtension GetExtensionInstance()
        {
            // Each call creates a new DefaultResourceProvider over this class's own assembly and
            // one relative resource path.
            return new DefaultResourceProvider(this.GetType().Assembly, new[] { "Source\\Editors\\LinkEditor\\Themes\\ResDictionary.xaml" });
        }
        #endregion
    }
}
