/*
 * Adds a menu entry to the device I/O command group that creates a ModbusTcp device under a
 * topology folder. Initialize wraps a CreateModbusTcpDevice aimed at the selected node's model.
 * Execute forwards that command to the folder view model's CreateDeviceIo, which relies on
 * Initialize having run first.
 */
namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer.Commands
{
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.CommonResources.Resources;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Services;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.Commands;
    using JaldeMex.ProcessExpert.Topology.Commands;
    using System.Windows.Controls;

    /// <summary>
    /// Command to create an ModbusTcp Device - wrapper.
    /// </summary>
    [CommandBinding(
                         typeof(ITopologyFolderViewModel),
                         CommandTriggers.Explorer,
                         CommandInvokingEnvironments.TopologyExplorer,
                         DisplayCategory = 1,
                         DisplayOrder = 1,
                          GroupType = typeof(DeviceIoCommandGroup))]
    public class CreateModbusTcpDeviceWrapper : CreateExplorerItem<CreateModbusTcpDevice>
    {
        /// <summary>
        /// Method Initialize.
        /// </summary>
        public override void Initialize()
        {
            // The node must be an ExplorerNodeViewModel here and an ITopologyFolderViewModel in
            // Execute; any other target makes a cast throw.
            this.InnerCommand = new CreateModbusTcpDevice { Target = ((ExplorerNodeViewModel)this.Target).Model };
            this.DisplayName = TextResources.ActionCreateModbusTcpDeviceIo;
            // The inner command and display name are assigned before this call, so they are in
            // place when the base runs.
            base.Initialize();
        }

        /// <summary>
        /// Execute the command.
        /// </summary>
        /// <returns>The execution result.</returns>
        public override Result Execute()
        {
            ((ITopologyFolderViewModel)this.Target).CreateDeviceIo(this.InnerCommand);
            // This always returns success once CreateDeviceIo returns; exceptions propagate
            // instead.
            return new Result() { IsSuccess = true };
        }
    }
}
