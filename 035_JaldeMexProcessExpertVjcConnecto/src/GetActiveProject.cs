using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.VmEssentials.Commands;
using JaldeMex.ProcessExpert.Vjc.Tools;

namespace JaldeMex.ProcessExpert.Vjc.Connector.VmCommands
{
    /// <summary>
    /// Command to fetch the name of the active project
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Connector.VmCommands")]
    public class GetActiveProject : ToolCommandBase
    {
        /// <summary>
        /// Execute the command 
        /// </summary>
        /// <returns>TestCommand Result</returns>
        protected override ToolCommandResultBase Execute()
        {
            // The project name comes straight from the session, with no check for an empty value.
            var activeProject = VjcSession.Installed.GetActiveProject();

            return new GetActiveProjectResult() { HasSucceeded = true,
                                                  ActiveProjectName = activeProject };
        }
    }

    /// <summary>
    /// Result of GetActiveProject command
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Connector.VmCommands")]
    public class GetActiveProjectResult : ToolCommandResultBase
    {
        /// <summary>
        /// Name of the active project found.
        /// </summary>
        [DataMember]
        public string ActiveProjectName { get; set; }
    }
}
