namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer.Commands
{
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.TopologyWorkArea.Explorer.Catalog;
    using JaldeMex.ProcessExpert.TopologyWorkArea.Explorer.Import;
    using JaldeMex.ProcessExpert.TopologyWorkArea.Resources;
    
    /// <summary>
    /// This class implements the command to show conflicts
    /// </summary>
    public class CatalogDialogShowConflictsCommand : StaticTargetCommand
    {
        /// <summary>
        /// Initializes command properties that are statically defined or anything that can be defined outside the context of a domain process.
        /// </summary>
        public override void Initialize()
        {
            // Target must be both an ImportViewModel and a CatalogDialogViewModel, or the casts
            // throw. The icon and text name the view that a click switches to, not the current
            // one.
            this.IconResourceKey = ((ImportViewModel)this.Target).IsConflictView ? "TwsEquipment" : "TwsShowConflicts";
            // The checked state follows ShowDetails, not IsConflictView.
            this.IsChecked = ((CatalogDialogViewModel)this.Target).ShowDetails;
            this.AdditionalInfo = ((ImportViewModel)this.Target).IsConflictView ? TopologyTextResources.MsgxShowAllEquipments : TopologyTextResources.MsgxShowConflicts;
        }

        /// <summary>
        /// Executes the logic for a user command.
        /// </summary>
        /// <returns>
        /// Result of the execution of the Command.
        /// </returns>
        public override Result Execute()
        {
            ((CatalogDialogViewModel)this.Target).SwitchConflicts();
            // Always reports success, whatever SwitchConflicts did.
            return new Result() { IsSuccess = true };
        }

        /// <summary>
        /// Executes logic to determine whether this command can be executed in the current state or for the current user.
        /// </summary>
        /// <returns>
        /// True if this command can be executed; otherwise, false.
        /// </returns>
        public override bool CanExecute()
        {
            // Always enabled.
            return true;
        }
    }
}
