namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer.Commands
{
    using JaldeMex.ProcessExpert.TopologyWorkArea;
    using JaldeMex.ProcessExpert.CommonResources.Resources;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

    /// <summary>
    /// Class for DeviceIoCommandGroup.
    /// </summary>
    [CommandBinding(
                     typeof(ITopologyFolderViewModel),
                     CommandTriggers.Explorer,
                     CommandInvokingEnvironments.TopologyExplorer,
                     DisplayCategory = 4,
                     DisplayOrder = 3)]
    public class DeviceIoCommandGroup : CommandGroup 
    {
        /// <summary>
        /// Execute the command.
        /// </summary>
        /// <returns>The execution result.</returns>
        public override bool CanExecute()
        {
            // Enabled only when a device creation command such as the Modbus TCP or EthernetIp
            // wrapper has joined the group.
            return base.InnerCommands.Count > 0;
        }

        /// <summary>
        /// Gets the inner commands.
        /// </summary>
        /// <returns>The inner command collection.</returns>
        public override void PopulateGroup()
        {
            // Members are added after this clear by commands declaring this group as their
            // GroupType.
            base.InnerCommands.Clear();
        }

        /// <summary>
        /// Execute the command.
        /// </summary>
        /// <returns>The execution result.</returns>
        public override Result Execute()
        {           
            return new Result() { IsSuccess = true };
        }

        /// <summary>
        /// Initialize the command.
        /// </summary>
        public override void Initialize()
        {
            // Manage the display name
            this.DisplayName = TextResources.ActionCreateDeviceIo;
            // The device commands appear under a submenu labelled with the display name.
            this.Explode = false;
            this.IsEnabled = true;
            this.IsVisible = true;
            base.Initialize();
        }
    }
}
