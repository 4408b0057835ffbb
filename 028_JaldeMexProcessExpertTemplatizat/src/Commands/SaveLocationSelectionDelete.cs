/*
 * Menu command in the save dialog that removes the selected save locations. All of the work is
 * done by the target SaveLocationViewModel, and the command itself never refuses to run.
 */
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands
{
    using JaldeMex.ProcessExpert.CommonResources.Resources;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

    /// <summary>
    /// The save location selection delete.
    /// </summary>
    [CommandBinding(
        typeof(SaveLocationViewModel),
        CommandTriggers.Menu,
        CommandInvokingEnvironments.Save,
        SharedBehaviorGroup = "SaveLocationViewModel",
        DisplayCategory = 101,
        DisplayOrder = 2)]
    public class SaveLocationSelectionDelete : MultiCommand
    {
        /// <inheritdoc />
        public override void Initialize()
        {
            // The remove label, a tooltip about the selection, and the delete icon.
            this.DisplayName = TextResources.Remove;
            this.AdditionalInfo = Strings.LxLocationsxRemoveSelection;
            this.IconResourceKey = "IxDelete";
        }

        /// <summary>
        /// Can execute
        /// </summary>
        /// <returns>Returns if the access is allowed or not</returns>
        public override bool CanExecute()
        {
            // The command is enabled unconditionally; no selection or permission check happens
            // here.
            return true;
        }

        /// <inheritdoc />
        protected override void Handle()
        {
            ((SaveLocationViewModel)this.Target).RemoveSelectedLocations();
        }
    }
}
