/*
 * Base for commands that work on a server file locally: BeforeExecution downloads ServerFilepath
 * to a temp file, and AfterExecution deletes that file.
 */
using System.IO;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.VmEssentials.Commands;

namespace JaldeMex.ProcessExpert.Repository.VmCommands
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Repository.VmCommands")]
    public abstract class ImportFile : ToolCommandBase
    {
        [DataMember]
        public string ServerFilepath { get; set; }

        protected string LocalFilepath { get; set; }

        protected override void BeforeExecution()
        {
            base.BeforeExecution();
            // Base setup runs first, then the download, so LocalFilepath is set by the time the
            // derived Execute runs.
            LocalFilepath = Connector.DownloadFileToTemp(ServerFilepath);
        }

        protected override void AfterExecution(ToolCommandResultBase result)
        {
            // Deletes even after failure. File.Delete raises no error for a missing file but
            // throws for a null path.
            File.Delete(LocalFilepath);
            base.AfterExecution(result);
        }
    }
}
