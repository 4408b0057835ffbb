namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer.Commands
{
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Services;
    using JaldeMex.ProcessExpert.Topology.Commands;
    using JaldeMex.ProcessExpert.TopologyWorkArea.Resources;

    /// <summary>
    /// Command to create a physical connection - wrapper.
    /// </summary>
    public abstract class CreatePhysicalConnectionWrapperCommand : StaticTargetCommand, IWellKnownCommandHolder
    {
        /// <summary>
        /// Gets or sets the encapsulated command.
        /// </summary>
        /// <value>
        /// The inner command.
        /// </value>
        public UserCommand InnerCommand { get; set; }

        /// <summary>
        /// Execute the command.
        /// </summary>
        /// <returns>The execution result.</returns>
        public override Result Execute()
        {
            // Execute the encapsulated command
            ((IEthernetRootEntityViewModel)this.Target).CreatePhysicalConnection(this.InnerCommand);

            // The target must implement IEthernetRootEntityViewModel; each derived binding type is
            // expected to satisfy this cast.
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
            // Always enabled; any refusal has to come from the view model when the connection is
            // created.
            return true;
        }

        /// <summary>
        /// Initialize the command.
        /// </summary>
        public override void Initialize()
        {
            // Manage the display name
            this.DisplayName = TopologyTextResources.CreatePhysicalConnection;

           // The inner command wraps the model of the view model the menu was opened on.
           this.InnerCommand = new CreatePhysicalConnection { Target = ((IViewModel)this.Target).Model };
        }
    }
}
