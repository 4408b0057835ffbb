using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.ProjectWorkArea.AssignmentEditor;
using JaldeMex.ProcessExpert.ProjectWorkArea.Explorer.Commands;

namespace JaldeMex.ProcessExpert.Vjc.Client.Commands
{
    /// <summary>
    /// Command that shows the properties of a page container in the assignment editor.
    /// </summary>
    [CommandBinding(typeof(AssignmentEditor.PageContainerViewModel), CommandTriggers.Menu, CommandInvokingEnvironments.AssignmentEditor, DisplayCategory = 103, DisplayOrder = 3)]
    public class PageContainerPropertiesCommand : OpenContainerProperties
    {
        /// <summary>
        /// Determines whether command can be executed or not.
        /// </summary>
        /// <returns>Returns true if command can be executed otherwise returns false</returns>
        public override bool CanExecute()
        {
            // Always enabled, overriding any condition the base properties command applies.
            return true;
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <returns>The result of the command execution</returns>
        public override Result Execute()
        {
            ((AssignmentEditor.PageContainerViewModel)Target).ShowContainerProperties();
            // A default Result is returned here, unlike the explorer commands, which set IsSuccess
            // explicitly.
            return new Result();
        }
    }
}
