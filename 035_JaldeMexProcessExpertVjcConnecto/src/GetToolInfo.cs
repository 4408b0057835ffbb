/*
 * Reports the installed tool's system project names, its system project version and its
 * configuration's binary version in a successful ToolInfo.
 */
namespace JaldeMex.ProcessExpert.Vjc.Connector.VmCommands
{
    using VmEssentials.Commands;
    using Vjc.Tools;
    using System.Linq;

    /// <summary>
    /// GetToolInfo command
    /// </summary>
    public class GetToolInfo : ToolCommandBase
    {
        /// <summary>
        /// Executes this instance.
        /// </summary>
        /// <returns>ToolCommandResultBase</returns>
        protected override ToolCommandResultBase Execute()
        {
            var vjcSession = VjcSession.Installed;

            // Only projects flagged IsSystem contribute their names, in the order Projects
            // enumerates them; an empty list results when none is flagged.
            var result =
                new ToolInfo(vjcSession.Projects.Where(p => p.IsSystem).Select(p => p.Name).ToList())
                {
                    VjcProjectVersion = vjcSession.SystemProjectVersion,
                    BinaryVersion = vjcSession.Configuration!.Version,
                    HasSucceeded = true
                };

            return result;
        }
    }
}
