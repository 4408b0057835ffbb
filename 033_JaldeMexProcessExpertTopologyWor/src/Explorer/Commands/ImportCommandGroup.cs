namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer.Commands
{
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.CommonResources.Resources;

    /// <summary>
    /// Class for ImportCommandGroup.
    /// </summary>
    [CommandBinding(
                     typeof(ITopologyFolderViewModel),
                     CommandTriggers.Explorer,
                     CommandInvokingEnvironments.TopologyExplorer,
                     DisplayCategory = 101,
                     DisplayOrder = 2)]
    public class ImportCommandGroup : CommandGroup
    {
        /// <summary>
        /// Execute the command.
        /// </summary>
        /// <returns>The execution result.</returns>
        public override bool CanExecute()
        {
            // Enabled only when something has been added to the group after PopulateGroup cleared
            // it.
            return base.InnerCommands.Count > 0;
        }

        /// <summary>
        /// Gets the inner commands.
        /// </summary>
        /// <returns>The inner command collection.</returns>
        public override void PopulateGroup()
        {
            // Clearing here leaves the group to be filled by commands whose GroupType names it,
            // such as ImportCommand.
            base.InnerCommands.Clear();
        }

        /// <summary>
        /// Execute the command.
        /// </summary>
        /// <returns>The execution result.</returns>
        public override Result Execute()
        {
            // The group itself does nothing when run; its inner commands do the work.
            return new Result() { IsSuccess = true };
        }

        /// <summary>
        /// Initialize the command.
        /// </summary>
        public override void Initialize()
        {
            this.IconResourceKey = "IxImport";
            this.DisplayName = TextResources.Import;
            // With Explode false the inner commands appear under a submenu rather than inline.
            this.Explode = false;
            this.IsEnabled = true;
            this.IsVisible = true;

            // The base initialization runs after the flags are set so they are in place before it
            // runs.
            base.Initialize();
        }
    }
}
