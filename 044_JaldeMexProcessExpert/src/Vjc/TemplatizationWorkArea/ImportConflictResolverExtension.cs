using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;

namespace JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea
{
    /// <summary>
    /// Designates the extension metadata for a conflict resolver extension.
    /// This extension indicate to Client that TWS.VJC supports the import conflict resolver.
    /// </summary>
    [ClientExtensionProvider(
         "ImportConflictResolverExtension",
         "Templatization",
         typeof(ConflictResolver))]
    class ImportConflictResolverExtension : IExtensionProvider
    {
        #region IExtensionProvider Members

        public IClientExtension GetExtensionInstance()
        {
            // Each call creates a new resolver provider, which maps ContentCatalogConflict to its
            // view model.
            return new ImportConflictResolverProvider();
        }

        #endregion     
    }
}
