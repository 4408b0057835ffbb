/*
 * Adds an entry to a topology folder's explorer menu that creates a station node. Initialize sets
 * the display name and defers to the base. Execute casts the target to ITopologyFolderViewModel
 * and passes InnerCommand to its CreateStationNode.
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
    /// Command to create a Station Node - wrapper.
    /// </summary>
    [CommandBinding(
                         typeof(ITopologyFolderViewModel),
                         CommandTriggers.Explorer,
                         CommandInvokingEnvironments.TopologyExplorer,
                         "TopologyExplorer",
                         true,
                         DisplayOrder = 2,
                         DisplayCategory = 3)]
    public class CreateStationNodeWrapper : CreateExplorerItem<CreateStationNode>
    {
        /// <summary>
        /// Method Initialize.
        /// </summary>
        public override void Initialize()
        {
            this.DisplayName = TopologyTextResources.ActionCreateStationNode;
            // InnerCommand is not assigned in this class, so Execute uses whatever the base
            // Initialize leaves in it.
            base.Initialize();
        }

        /// <summary>
        /// Execute the command.
        /// </summary>
        /// <returns>The execution result.</returns>
        public override Result Execute()
        {
            ((ITopologyFolderViewModel)this.Target).CreateStationNode(this.InnerCommand);
            // Success is reported whenever CreateStationNode returns; its outcome is not examined.
            return new Result() { IsSuccess = true };
        }
    }
}
