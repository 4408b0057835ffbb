using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.VmEssentials.Commands;
using JaldeMex.ProcessExpert.Vjc.Tools;

namespace JaldeMex.ProcessExpert.Vjc.Connector.VmCommands
{
    /// <summary>
    /// Command to fetch the configuration and binary paths of the installed tool
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Connector.VmCommands")]
    public class GetCitectInformation : ToolCommandBase
    {
        /// <summary>
        /// Execute the command 
        /// </summary>
        /// <returns>TestCommand Result</returns>
        protected override ToolCommandResultBase Execute()
        {
            // Paths come from the registry values of the installed tool.
            return new CitectIniResult()
            {
                HasSucceeded = true,
                CitectConfigPath = VjcRegistry.DefaultIniPath,
                CitectBinPath = VjcRegistry.BinFolder,
            };
        }
    }
}
