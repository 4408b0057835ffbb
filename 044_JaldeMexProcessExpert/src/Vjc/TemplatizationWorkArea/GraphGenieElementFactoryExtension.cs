using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea
{
    /// <summary>
    /// Designates the extension metadata for a viewModel factory extension.
    /// This extension indicate to Client that TWS.VJC supports template editor in graphic window.
    /// </summary>
    [ClientExtensionProvider(
         "GraphGenieElementFactoryExtension",
         "Templatization",
         typeof(FacetEditorViewModel),
         "",
         "graph.extension.templatization.object")]
    class GraphGenieElementFactoryExtension : IExtensionProvider
    {
        #region IExtensionProvider Members

        public IClientExtension GetExtensionInstance()
        {
            // Each call creates a new provider instance.
            return new GraphVjcFacetEditorProvider();
        }

        #endregion     
    }
}
