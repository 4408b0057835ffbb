using JaldeMex.ProcessExpert.Vjc.Templatization.Commands;
using JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.TemplatizationWorkArea;

namespace JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea
{
    /// <summary>
    /// The class that VJC uses to indicate to setup import conflict resolver.
    /// </summary>
    public class ImportConflictResolverProvider : ConflictResolverProvider
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ImportConflictResolverProvider"/> class.
        /// Indicate that VJC supports the import conflict resolver window.
        /// </summary>
        public ImportConflictResolverProvider()
        {
            // Creates the mapper to VJC UIExtensions's specific call.
            Mapper.Add(typeof(ContentCatalogConflict), typeof(ImportConflictResolverViewModel));
        }
    }
}
