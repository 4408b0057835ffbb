/*
 * A wrap container view model whose command run queues the tool-slot release check on the
 * dispatcher, and whose Execute passes every command to the inherited CommandExecution.
 */
namespace JaldeMex.ProcessExpert.Vjc.Client.AssignmentEditor
{
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.Vjc.Client.Source.Editors.PageEdit.ViewModels;

    public class ProjectContainerEditViewModel : WrapContainerViewModel
    {
        protected override void ExecuteCommand()
        {
            // Returns at once; the query and the busy flags run later on the dispatcher.
            ExecuteCommandHelper.CheckToolStatus(this, WrapViewModel.ToolSlotIdentity);
        }

        protected override Result Execute(CommandInfo command)
        {
            return CommandExecution(command); 
        }

        protected override void ResetClosingStatus()
        {

        }
    }
}
