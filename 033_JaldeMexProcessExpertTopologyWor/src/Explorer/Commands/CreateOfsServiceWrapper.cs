namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer.Commands
{
    using JaldeMex.ProcessExpert.Branding;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Services;
    using JaldeMex.ProcessExpert.Topology.Commands;
    using JaldeMex.ProcessExpert.TopologyWorkArea.Resources;

    /// <summary>
    /// Command to Create Ofs Service.
    /// </summary>
    [CommandBinding(
                         typeof(StationNodeViewModel),
                         CommandTriggers.Explorer,
                         CommandInvokingEnvironments.TopologyExplorer,
                         "TopologyExplorer",
                         false,
                         DisplayOrder = 2,
                         DisplayCategory = 2)]
    public class CreateOfsServiceWrapper : StaticTargetCommand, IWellKnownCommandHolder
    {
        /// <summary>
        ///  Gets or sets EncapsulatedCommand Property.
        /// </summary>
        public UserCommand InnerCommand { get; set; }

        /// <summary>
        /// Validate the command visibility.
        /// </summary>
        public override void ValidateVisibility()
        {
            // Shown only when the registered product name equals the OperatingSystem variant name
            // exactly, since string Equals is ordinal and case-sensitive.
            this.IsVisible = BrandingResourceMapper.RegisteredProduct.Equals(ProductVariant.OperatingSystem.ToString());
        }

        /// <summary>
        /// Determines whether this instance can execute the specified parameter.
        /// </summary>
        /// <returns>
        /// True if this instance can execute; otherwise, false.
        /// </returns>
        public override bool CanExecute()
        {
            // Get the reason for disabled if required.
            this.ReasonIfDisabled = this.InnerCommand.ReasonIfDisabled;

            // The disabled reason is copied before returning so the menu can explain why the item
            // is greyed out.
            return this.InnerCommand.IsEnabled;
        }

        /// <summary>
        /// Initialize the command.
        /// </summary>
        public override void Initialize()
        {
            this.DisplayName = TopologyTextResources.ActionCreateOfsService;
            // The service is created on the station's computer hardware model rather than on the
            // station node's own model.
            this.InnerCommand = new CreateOfsService { Target = ((StationNodeViewModel)this.Target).ComputerHardwareModelObj };
        }

        /// <summary>
        /// Execute the command.
        /// </summary>
        /// <returns>The execution result.</returns>
        public override Result Execute()
        {
            ((StationNodeViewModel)this.Target).CreateInnerContentItem(this.InnerCommand, TopologyTextResources.ActionCreateOfsService, "Topology");
            // Success is reported whatever the station view model does with the inner command.
            return new Result() { IsSuccess = true };
        }
    }
}
