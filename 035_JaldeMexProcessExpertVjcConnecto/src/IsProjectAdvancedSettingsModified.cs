using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.VmEssentials.Commands;
using JaldeMex.ProcessExpert.Vjc.Tools;

namespace JaldeMex.ProcessExpert.Vjc.Connector.VmCommands
{
     /// <summary>
    /// Check if the advanced settings are modified.
    /// </summary>
     [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Connector.VmCommands")]
    public class IsProjectAdvancedSettingsModified : ToolCommandBase
    {
        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <returns>
        /// Result of command execution.
        /// </returns>
        protected override ToolCommandResultBase Execute()
        {
            // Reports success whenever the editor can be queried; Modified carries the editor's
            // dirty flag.
            return new ModifiedResult
            {
                HasSucceeded = true,
                Modified = VjcSession.Installed.SetupEditor.IsDirty
            };
        }
    }
}
