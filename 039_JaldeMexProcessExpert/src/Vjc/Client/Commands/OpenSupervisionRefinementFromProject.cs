using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.ProjectWorkArea.Explorer.Commands;

namespace JaldeMex.ProcessExpert.Vjc.Client.Commands
{
    /// <summary>
    /// Command to refine the current container in solution explorer.
    /// </summary>
    [CommandBinding(typeof(VjcProjectViewModel), CommandTriggers.Menu, CommandInvokingEnvironments.ProjectExplorer, DisplayCategory = 1, DisplayOrder = 4)]
    public class OpenSupervisionRefinementFromProject : Refine
    {
    }
}
