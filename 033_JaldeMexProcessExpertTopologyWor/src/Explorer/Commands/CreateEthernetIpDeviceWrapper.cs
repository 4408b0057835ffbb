/*
 * Adds a menu entry to the device I/O command group that creates an EthernetIp device under a
 * topology folder in the explorer. Initialize builds a CreateEthernetIpDevice aimed at the
 * selected node's model. Execute then passes that inner command to the folder view model's
 * CreateDeviceIo, so Initialize must run before Execute.
 */
namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer.Commands
{
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.Commands;
    using JaldeMex.ProcessExpert.CommonResources.Resources;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Services;
    using JaldeMex.ProcessExpert.Topology;
    using JaldeMex.ProcessExpert.Topology.Commands;
    using JaldeMex.ProcessExpert.Topology.DataContracts;
    using System.Windows.Controls;

    /// <summary>
    /// Command to create an EthernetIp Device - wrapper.
    /// </summary>
    [CommandBinding(
                         typeof(ITopologyFolderViewModel),
                         CommandTriggers.Explorer,
                         CommandInvokingEnvironments.TopologyExplorer,
                         DisplayCategory = 1,
                         DisplayOrder = 2,
                         GroupType = typeof(DeviceIoCommandGroup))]
    public class CreateEthernetIpDeviceWrapper : CreateExplorerItem<CreateEthernetIpDevice>
    {
        /// <summary>
        /// Method Initialize.
        /// </summary>
        public override void Initialize()
        {
            // Here the target is cast to ExplorerNodeViewModel, and Execute casts it to
            // ITopologyFolderViewModel, so it must be both types or a cast throws
            // InvalidCastException.
            this.InnerCommand = new CreateEthernetIpDevice { Target = ((ExplorerNodeViewModel)this.Target).Model };
            this.DisplayName = TextResources.ActionCreateEthernetIpDeviceIo;

            // This runs last, so the base sees InnerCommand and DisplayName already set.
            base.Initialize();
        }

        /// <summary>
        /// Execute the command.
        /// </summary>
        /// <returns>The execution result.</returns>
        public override Result Execute()
        {
            ((ITopologyFolderViewModel)this.Target).CreateDeviceIo(this.InnerCommand);
            // Success is reported whenever CreateDeviceIo returns without throwing; what it did is
            // not checked.
            return new Result() { IsSuccess = true };
        }
    }
}
