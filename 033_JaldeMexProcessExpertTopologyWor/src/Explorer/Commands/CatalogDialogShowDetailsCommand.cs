namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer.Commands
{
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.TopologyWorkArea.Explorer.Catalog;
    using JaldeMex.ProcessExpert.TopologyWorkArea.Resources;

    /// <summary>
    /// This class implements the command to show details
    /// </summary>
    public class CatalogDialogShowDetailsCommand : StaticTargetCommand
    {
        /// <summary>
        /// Initializes command properties that are statically defined or anything that can be defined outside the context of a domain process.
        /// </summary>
        public override void Initialize()
        {
            // Target must be a CatalogDialogViewModel, or the cast throws.
            this.IconResourceKey = "IxDetailPane";
            // The checked state reflects ShowDetails at the time Initialize runs.
            this.IsChecked = ((CatalogDialogViewModel)this.Target).ShowDetails;
            this.AdditionalInfo = TopologyTextResources.MsgxSwitchDetails;
        }

        /// <summary>
        /// Executes the logic for a user command.
        /// </summary>
        /// <returns>
        /// Result of the execution of the Command.
        /// </returns>
        public override Result Execute()
        {
            ((CatalogDialogViewModel)this.Target).SwitchDetails();
            // Always reports success, whatever SwitchDetails did.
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
