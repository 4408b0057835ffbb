using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.ProjectWorkArea.Explorer.Commands;

namespace JaldeMex.ProcessExpert.Vjc.Client.Commands
{
    /// <summary>
    /// Command to refine the current container in the assignment editor.
    /// </summary>
    [CommandBinding(typeof(AssignmentEditor.ProjectContainerViewModel), CommandTriggers.Menu | CommandTriggers.Shortcut | CommandTriggers.DoubleClick, CommandInvokingEnvironments.AssignmentEditor, DisplayCategory = 1, DisplayOrder = 4)]
    [KeyInputGestureBinding(KeyData.F6)]
    public class OpenSupervisionRefinement : Refine
    {
    }
}
