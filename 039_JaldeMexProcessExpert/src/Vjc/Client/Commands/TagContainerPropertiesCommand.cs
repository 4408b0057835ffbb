using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.ProjectWorkArea.AssignmentEditor;
using JaldeMex.ProcessExpert.ProjectWorkArea.Explorer.Commands;

namespace JaldeMex.ProcessExpert.Vjc.Client.Commands
{
    /// <summary>
    /// Command that shows the properties of a tag container in the assignment editor.
    /// </summary>
    [CommandBinding(typeof(AssignmentEditor.TagContainerViewModel), CommandTriggers.Menu, CommandInvokingEnvironments.AssignmentEditor, DisplayCategory = 103, DisplayOrder = 3)]
    public class TagContainerPropertiesCommand : OpenContainerProperties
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
            ((AssignmentEditor.TagContainerViewModel)Target).ShowContainerProperties();
            // A default Result is returned here, unlike the explorer commands, which set IsSuccess
            // explicitly.
            return new Result();
        }
    }
}
