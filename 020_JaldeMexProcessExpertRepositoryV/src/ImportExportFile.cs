/*
 * Downloads a server file like ImportFile, and after a successful run uploads that same local path
 * back to a server temp location before the inherited cleanup deletes it.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.VmEssentials.Commands;

namespace JaldeMex.ProcessExpert.Repository.VmCommands
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Repository.VmCommands")]
    public abstract class ImportExportFile : ImportFile
    {
        protected override ToolCommandResultBase DefaultResult
        {
            // Fallback result is a failure, so no upload happens for it.
            get { return new ExportResult { HasSucceeded = false }; }
        }

        protected override void AfterExecution(ToolCommandResultBase result)
        {
            var exportResult = result as ExportResult;
            // Must run before base.AfterExecution, because ImportFile deletes LocalFilepath there.
            // Here only a non-empty path is checked, not whether the file exists.
            if ((exportResult != default(ExportResult)) && (exportResult.HasSucceeded) && !string.IsNullOrEmpty(LocalFilepath))
            {
                exportResult.ServerFilepath = Connector.UploadFileToTemp(LocalFilepath);
            }
            base.AfterExecution(result);
        }
    }
}
