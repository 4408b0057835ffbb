using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea
{
    /// <summary>
    /// Designates the extension metadata for a viewModel factory extension.
    /// This extension indicate to Client that TWS.VJC supports template editor in inspector window.
    /// </summary>
    [ClientExtensionProvider(
         "InspectorGenieElementFactoryExtension",
         "Templatization",
         typeof(FacetEditorViewModel),
         "",
         "inspector.extension.templatization.object")]
    class InspectorGenieElementFactoryExtension : IExtensionProvider
    {
        #region IExtensionProvider Members

        public IClientExtension GetExtensionInstance()
        {
            // Each call returns a new inspector provider that maps GenieElement to the inspector
            // view model.
            return new InspectorVjcFacetEditorProvider();
        }

        #endregion     
    }
}
