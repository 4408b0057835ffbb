/*
 * Provides the export/import extension for the executable area, with the attribute naming it and
 * linking it to ExportImportBroker.
 */
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;
using JaldeMex.ProcessExpert.Project;

namespace JaldeMex.ProcessExpert.Executable
{
    [ServerExtensionProviderAttribute("ExecutableExportImportExtensionProvider", "Executable", "Platform", typeof(ExportImportBroker))]
    public class ExecutableExportImportExtensionProvider : IServerExtensionProvider
    {
        public IServerExtension GetExtension()
        {
            // Each call builds a new extension, so callers never share one instance.
            return new ExecutableExportImportExtension();
        }
    }
}
