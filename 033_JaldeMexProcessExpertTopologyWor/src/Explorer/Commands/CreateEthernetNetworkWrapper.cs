namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer.Commands
{
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.Topology;
    using JaldeMex.ProcessExpert.Topology.Commands;
    using JaldeMex.ProcessExpert.TopologyWorkArea.Resources;
    using JaldeMex.ProcessExpert.FoundationEssentials.Services;

    /// <summary>
    /// Command to create an Ethernet Network.
    /// </summary>
    [CommandBinding(
                         typeof(ITopologyFolderViewModel),
                         CommandTriggers.Explorer,
                         CommandInvokingEnvironments.TopologyExplorer,
                         "TopologyExplorer",
                         true,
                         DisplayOrder = 2,
                         DisplayCategory = 3)]
    public class CreateEthernetNetworkWrapper : StaticTargetCommand, IWellKnownCommandHolder
    {
        /// <summary>
        /// Execute the command.
        /// </summary>
        /// <returns>The execution result.</returns>
        public override Result Execute()
        {
            // Execute the encapsulated command
            ((ITopologyFolderViewModel)this.Target).CreateEthernetNetwork(this.InnerCommand);
            // Success is reported even if the folder view model declines to create the network.
            return new Result() { IsSuccess = true };
        }

        /// <summary>
        /// Determines whether this instance can execute the specified parameter.
        /// </summary>
        /// <returns>
        /// True if this instance can execute; otherwise, false.
        /// </returns>
        public override bool CanExecute()
        {
            // Enablement follows the inner command, which Initialize must have created first, or
            // this throws on a null reference.
            return this.InnerCommand.IsEnabled;
        }

        /// <summary>
        /// Initialize the command.
        /// </summary>
        public override void Initialize()
        {
            // Create the command
            this.InnerCommand = new CreateEthernetNetwork { Target = ((IViewModel)this.Target).Model };

            // Manage the display name
            this.DisplayName = TopologyTextResources.ActionCreateEthernetNetwork;
        }

        /// <summary>
        /// Gets or sets the encapsulated command.
        /// </summary>
        /// <value>
        /// The inner command.
        /// </value>
        public UserCommand InnerCommand { get; set; }
    }
}
