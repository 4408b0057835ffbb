/*
 * Base for commands that produce a local file and send it to the server. After execution a
 * successful ExportResult gets the server path of the uploaded temp copy, and the local file is
 * deleted in every case.
 */
using System.IO;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.VmEssentials.Commands;

namespace JaldeMex.ProcessExpert.Repository.VmCommands
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Repository.VmCommands")]
    public abstract class ExportFile : ToolCommandBase
    {
        protected string LocalFilepath { get; set; }

        protected override ToolCommandResultBase DefaultResult
        {
            // The fallback result is a failure, so AfterExecution uploads nothing for it.
            get { return new ExportResult { HasSucceeded = false }; }
        }

        protected override void AfterExecution(ToolCommandResultBase result)
        {
            var exportResult = result as ExportResult;
            // File.Exists is false for a null path, so an unset LocalFilepath skips both the
            // upload and the delete.
            if ((exportResult != default(ExportResult)) && (exportResult.HasSucceeded) && (File.Exists(LocalFilepath)))
            {
                exportResult.ServerFilepath = Connector.UploadFileToTemp(LocalFilepath);
            }
            // Runs whether or not the upload happened, so no local file outlives the command.
            if (File.Exists(LocalFilepath))
            {
                File.Delete(LocalFilepath);
            }
            base.AfterExecution(result);
        }
    }
}
