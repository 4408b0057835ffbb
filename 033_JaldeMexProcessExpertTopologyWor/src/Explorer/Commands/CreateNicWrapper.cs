/*
 * Adds a "create NIC" entry to a station node's explorer menu. Initialize only sets the display
 * name and then defers to the base; it does not assign InnerCommand. Execute hands InnerCommand,
 * the same display text and the "Topology" string to the station node's CreateInnerContentItem.
 */
namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer.Commands
{
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.Commands;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.Topology.Commands;
    using JaldeMex.ProcessExpert.Topology.DataContracts;
    using JaldeMex.ProcessExpert.TopologyWorkArea.Resources;

    /// <summary>
    /// Command to create a Nic - wrapper.
    /// </summary>
    [CommandBinding(
                         typeof(StationNodeViewModel),
                         CommandTriggers.Explorer,
                         CommandInvokingEnvironments.TopologyExplorer,
                         "TopologyExplorer",
                         false,
                         DisplayOrder = 1,
                         DisplayCategory = 2)]
    public class CreateNicWrapper : CreateExplorerItem<CreateNic>
    {
        /// <summary>
        /// Method Initialize.
        /// </summary>
        public override void Initialize()
        {
            // This is set before base.Initialize so the base runs with the name already present.
            this.DisplayName = TopologyTextResources.ActionCreateNic;

            base.Initialize();
        }

        /// <summary>
        /// Execute the command.
        /// </summary>
        /// <returns>The execution result.</returns>
        public override Result Execute()
        {
            ((StationNodeViewModel)this.Target).CreateInnerContentItem(this.InnerCommand, TopologyTextResources.ActionCreateNic, "Topology");
            // Success is returned whenever CreateInnerContentItem completes without an exception.
            return new Result() { IsSuccess = true };
        }
    }
}
