namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer.Commands
{
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.CommonResources.Resources;

    /// <summary>
    /// Class for ExportCommandGroup.
    /// </summary>
    [CommandBinding(
                     typeof(IMultiExport),
                     CommandTriggers.Explorer,
                     CommandInvokingEnvironments.TopologyExplorer,
                     DisplayCategory = 101,
                     DisplayOrder = 1)]
    public class ExportCommandGroup : CommandGroup
    {
        /// <summary>
        /// Execute the command.
        /// </summary>
        /// <returns>The execution result.</returns>
        public override bool CanExecute()
        {
            // Enabled only when at least one command, such as ExportDevicesCommand, has joined the
            // group.
            return base.InnerCommands.Count > 0;
        }

        /// <summary>
        /// Gets the inner commands.
        /// </summary>
        /// <returns>The inner command collection.</returns>
        public override void PopulateGroup()
        {
            // The group starts empty on every populate so no command is listed twice.
            base.InnerCommands.Clear();
        }

        /// <summary>
        /// Execute the command.
        /// </summary>
        /// <returns>The execution result.</returns>
        public override Result Execute()
        {
            // Running the group itself has no effect.
            return new Result() { IsSuccess = true };
        }

        /// <summary>
        /// Initialize the command.
        /// </summary>
        public override void Initialize()
        {
            this.IconResourceKey = "IxExport";
            this.DisplayName = TextResources.Export;
            // Kept as a submenu rather than spread into the parent menu.
            this.Explode = false;
            this.IsEnabled = true;
            this.IsVisible = true;

            base.Initialize();
        }
    }
}
