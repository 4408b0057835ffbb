using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor;
using JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.ViewModels;
using Command = JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Command;

namespace JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.Commands.Editor
{
    /// <summary>
    /// Save command
    /// </summary>
    [CommandBinding(typeof(TemplatizerViewModel), SharedBehaviorGroup = "SaveVjcCommand", DisplayCategory = 50, DisplayOrder = 1)]
    public class VjcTemplatizerSaveCommand : Command
    {
        /// <summary>
        /// Target that the command execution will be directed at.
        /// </summary>
        public new TemplatizerViewModel Target
        {
            // Throws an InvalidCastException if the command is bound to a target of another type.
            get { return (TemplatizerViewModel)base.Target; }
        }

        /// <summary>
        /// Performs the logic needed to initialize the command instance.
        /// </summary>
        public override void Initialize()
        {
            this.IconResourceKey = "IxSave";
            // Keeps a display name set before initialization and falls back to "Save"; the tooltip
            // text always matches it.
            this.DisplayName = AdditionalInfo = this.DisplayName ?? "Save";
        }

        /// <summary>
        /// Executes this command.
        /// </summary>
        /// <returns>Result of command execution.</returns>
        public override Result Execute()
        {
            // Saving means adding the selected genie; the command returns no result, so callers
            // get null.
            this.Target.AddGenie();
            return null;
        }

        /// <summary>
        /// Determines if the command is in a state where it can be executed.
        /// </summary>
        /// <returns>true if command can be executed.</returns>
        public override bool CanExecute()
        {
            // Enabled only while a genie is selected in the detail collection.
            return Target.DetailCollectionViewModel.SelectedGenie != null;
        }
    }
}
