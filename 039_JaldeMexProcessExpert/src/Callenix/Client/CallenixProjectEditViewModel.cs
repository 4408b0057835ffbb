using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Vjc.Client.Source.Editors.PageEdit.ViewModels;

namespace JaldeMex.ProcessExpert.Vjc.Client
{
    /// <summary>
    /// Represents an exemple of implementation of a Project Edit view model.
    /// To use this view model to edit your content, one must override the WrapContainerViewModel.Execute and WrapContainerViewModel.ResetClosingStatus methods
    /// to define the behavior.
    /// </summary>
    public class VjcProjectEditViewModel : WrapContainerViewModel
    {
        protected override void ExecuteCommand()
        {
            // Checks the tool status for the wrapped view model's tool slot before anything runs;
            // what happens on a failing status is decided by the helper.
            ExecuteCommandHelper.CheckToolStatus(this, this.WrapViewModel.ToolSlotIdentity);
        }

        protected override Result Execute(CommandInfo command)
        {
            // Forwards the command unchanged to the base execution path and returns its result as
            // is.
            return CommandExecution(command);
        }

        /// <summary>
        /// Left empty, so nothing is reset when the closing status is reset.
        /// </summary>
        protected override void ResetClosingStatus()
        {

        }
    }
}
